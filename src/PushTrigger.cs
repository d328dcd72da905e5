/*
 * Pushes rigidbodies inside this trigger along pushDirection, scaled by deltaTime; Acceleration
 * mode ignores their mass.
 */
using UnityEngine;

public class PushTrigger : MonoBehaviour 
{
	public Vector3 pushDirection = Vector3.down;
	public float pushForce = 500f;

	
	private void OnTriggerStay(Collider iCollider)
	{
		if(iCollider.rigidbody != null)
		{
			iCollider.rigidbody.AddForce(Time.deltaTime * pushForce * pushDirection, ForceMode.Acceleration);
		}
	}
}
