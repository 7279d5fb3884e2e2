/*
 * Reports progress under missionKey when the player's solid collider reaches this trigger. With
 * stopPlayer set, it reports instead while that collider stays inside nearly still. A non-trigger
 * Bot collider entering loses the mission.
 */
using UnityEngine;

public class FinishReached : MonoBehaviour {

	public bool stopPlayer;

	public string missionKey = "Reach Finish";

	private void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player") && !other.isTrigger && !stopPlayer) {
			Messenger<string, int>.Broadcast("ACTION_DONE", missionKey, 1, MessengerMode.DONT_REQUIRE_LISTENER);
		}

		if(other.CompareTag("Bot") && !other.isTrigger) {
			Controllers.Instance.Missions.MissionLose("loseCauseRival");
		}
	}

	private void OnTriggerStay(Collider other) {
		if(stopPlayer && other.CompareTag("Player") && !other.isTrigger && Controllers.Instance.Player.CalculateVelocity()<0.5f) {
			Messenger<string, int>.Broadcast("ACTION_DONE", missionKey, 1, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
