/*
 * Spawns a snow particle effect where a fast enough rigidbody enters this trigger.
 */
using UnityEngine;

public class RussiaImpactSnow : MonoBehaviour {

	public GameObject snowPSPrefab ;
	
	//Launcher velocity to trigger
	public float velocityToTrigger = 5f ;
	
	protected void OnTriggerEnter(Collider iCollider)
	{
		if(iCollider.rigidbody != null)
		{
			// The squared comparison avoids a square root: the default 5 needs sqrMagnitude of at
			// least 25.
			if(iCollider.rigidbody.velocity.sqrMagnitude >= velocityToTrigger * velocityToTrigger)
			{
				Vector3 instantiatingPosition = Vector3.zero ;
				instantiatingPosition.x = iCollider.transform.position.x ;
				// Just under the top of this collider; x follows the entering object.
				instantiatingPosition.y = this.collider.bounds.center.y + this.collider.bounds.size.y / 2 - 0.1f;
				instantiatingPosition.z = this.transform.position.z + 0.2f ;
				
				Instantiate(snowPSPrefab, instantiatingPosition, Quaternion.identity) ;
			}
		}
	}
}
