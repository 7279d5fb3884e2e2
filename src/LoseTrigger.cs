/*
 * Broadcasts LOSE_TRIGGER_IS_REACHED whenever a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class LoseTrigger : MonoBehaviour {
	
	private void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
			Messenger.Broadcast("LOSE_TRIGGER_IS_REACHED", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
