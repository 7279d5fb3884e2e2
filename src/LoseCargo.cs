/*
 * Broadcasts LOSE_TRIGGER_IS_REACHED whenever a Cargo-tagged collider leaves this trigger.
 */
using UnityEngine;

public class LoseCargo : MonoBehaviour {

	private void OnTriggerExit(Collider other) {
		if(other.CompareTag("Cargo")) {
			Messenger.Broadcast("LOSE_TRIGGER_IS_REACHED", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
