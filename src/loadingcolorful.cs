/*
 * Fills a loading image by speed per second while the target scene loads in the background, and
 * lets that scene activate only after the fill is complete.
 */
using UnityEngine;
using System.Collections;

public class loadingcolorful : MonoBehaviour {

	private RectTransform rectComponent;
	private UnityEngine.UI.Image imageComp;
	public float speed;
	public string levelToLoad;
	private AsyncOperation async;

	void Start () {
		rectComponent = GetComponent<RectTransform> ();

		imageComp = rectComponent.GetComponent<UnityEngine.UI.Image>();

		imageComp.fillAmount = 0f;
		StartCoroutine(iSceneActivate());
	}

	void Update(){		
		// Image clamps fillAmount to 1, so the fill reaches exactly 1 and the else branch then
		// releases activation.
		if (imageComp.fillAmount != 1f) {		
			imageComp.fillAmount = imageComp.fillAmount + (Time.deltaTime * speed);
		} else if (async != null) {
			async.allowSceneActivation = true;
		}


	}

	IEnumerator iSceneActivate() {

		yield return new WaitForSeconds(0.1f);
		async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelToLoad);
		// Holding activation keeps the loaded scene from replacing this one until Update releases
		// it.
		async.allowSceneActivation = false;
	}
}
