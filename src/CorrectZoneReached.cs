/*
 * Sends ReachCorrectZone to a Player-tagged collider, with true when it enters this trigger and
 * false when it leaves.
 */
using UnityEngine;

public class CorrectZoneReached : MonoBehaviour {

	private void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
			other.SendMessage("ReachCorrectZone", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnTriggerExit(Collider other) {
		if(other.CompareTag("Player")) {
			other.SendMessage("ReachCorrectZone", false, SendMessageOptions.DontRequireReceiver);
		}
	}
}
