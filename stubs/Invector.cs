// Stand-in for the Invector third-person controller asset: the fields of the player, its input and its camera that the game uses.
using UnityEngine;

namespace Invector.CharacterController
{
	public class vThirdPersonMotor : MonoBehaviour
	{
		public float currentHealth = 100, maxHealth = 100;
	}

	public class vThirdPersonController : vThirdPersonMotor
	{
	}

	public class GenericInput
	{
		public bool useInput = true;
	}

	public class vShooterMeleeInput : MonoBehaviour
	{
		public GenericInput horizontalInput = new GenericInput(), verticallInput = new GenericInput();
	}

	public class vThirdPersonCamera : MonoBehaviour
	{
		public Transform target;
	}
}

namespace Invector.EventSystems
{
	class EventSystem
	{
	}
}
