/*
 * Records the local position, local rotation and Rigidbody2D kinematic flag in Awake, and restores
 * them on each OnLevelReset.
 */
using UnityEngine;


//RESETEA ALGUNAS COSAS CUANDO SE HACE UN RESET DEL NIVEL
public class ResetPosOnLevelReset : MonoBehaviour
{
	private Vector3 originalPos;
	private Quaternion originalRot;

	private Rigidbody2D myRb;
	private bool rbKinematic;

	[ SerializeField ]
	private bool checkpointManaged;


	void Awake()
	{
		originalPos = transform.localPosition;
		originalRot = transform.localRotation;
		myRb = gameObject.GetComponent< Rigidbody2D >();

		if( myRb )
		{
			rbKinematic = myRb.isKinematic;
		}

		Subscribe();
	}

	void OnDestroy()
	{
		UnSubscribe();
	}

	void Subscribe()
	{
		GameManager.OnLevelReset += ResetThing;
	}

	void UnSubscribe()
	{
		GameManager.OnLevelReset -= ResetThing;
	}

	void ResetThing()
	{
		if( myRb != null )
		{
			// The body is made kinematic while its velocities are zeroed, then given back its
			// original kinematic flag.
			myRb.isKinematic = true;
			myRb.velocity = Vector2.zero;
			myRb.angularVelocity = 0;
			myRb.isKinematic = rbKinematic;
		}
		transform.localPosition = originalPos;
		transform.localRotation = originalRot;

		// Only x moves to the checkpoint's world x; y and z keep the restored values. This still
		// sees the checkpoint because GameManager clears it after raising OnLevelReset.
		if( checkpointManaged && Checkpoint.currentCheckpoint != null)
		{
			Vector3 newPos = transform.position;
			newPos.x = Checkpoint.currentCheckpoint.transform.position.x;
			transform.position = newPos;
		}
	}
}
