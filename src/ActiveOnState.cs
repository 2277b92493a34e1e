using UnityEngine;

/// <summary>
/// activa o desactiva los game objects segun el estado del juego
/// </summary>
public class ActiveOnState : MonoBehaviour
{
	[SerializeField]
	private GameObject gamObj;
	[SerializeField]
	private string stateToBeActive;

	void ManageStateChange( string state )
	{
		// Active only while the state name matches exactly; every other state hides it.
		gamObj.SetActive( stateToBeActive == state );
	}

	void Awake()
	{
		// Subscribing in Awake means the handler still runs while this object is inactive, so it
		// can re-enable itself.
		Subscribe();
	}

	void OnDestroy()
	{
		UnSubscribe();
	}

	void Subscribe()
	{
		StateTransition.OnStateChange += ManageStateChange;
	}

	void UnSubscribe()
	{
		StateTransition.OnStateChange -= ManageStateChange;
	}
}
