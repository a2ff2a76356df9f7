/*
 * Switches on the assigned explosion object when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class explosioneFFECT : MonoBehaviour
{
	public GameObject expolsion1;


	void OnTriggerEnter (Collider other) {

		// Tag is read from the first Collider on the entering object or its children.
		if ( other.gameObject.GetComponentInChildren<Collider> ().tag.Equals ("Player")) {

			print ("Its working");
			expolsion1.SetActive(true);

		}
	}
}
