using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;

public class HUDController : MonoBehaviour {

	public Image healthSlider;
	vThirdPersonMotor cntrl;


	void Awake ()
	{
		// Takes the first vThirdPersonMotor found in the scene.
		cntrl = FindObjectOfType (typeof(vThirdPersonMotor)) as vThirdPersonMotor;

	}

	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
		// Eases toward the health fraction at a rate scaled by frame time.
		healthSlider.fillAmount = Mathf.Lerp (healthSlider.fillAmount,cntrl.currentHealth / cntrl.maxHealth,
			1f * Time.deltaTime);
	}
}
