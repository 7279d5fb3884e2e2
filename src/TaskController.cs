/*
 * Moves a navigation marker along the current mission's bot waypoints and keeps an arrow turned
 * toward it. A SUBMISSION_WAS_SET event activates the marker, places it on the first waypoint or
 * on the finish, and starts a per-frame coroutine. When the arrow comes near the marker, the
 * marker jumps to the next waypoint. Winning or losing stops the coroutine and hides everything,
 * but the listeners stay registered until OnDestroy, so the next submission can reactivate the
 * marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SphereCollider))]
public class TaskController : MonoBehaviour {
	public string tagToDeactivate = "Player";
	public int radiusToNextWP = 100;
	public Transform arrow;
	public Transform target;

	private int currentMission;
	private Vector3 startPosition;
	private Transform finishPosition;
	private List<Transform> checkpoints;
	private int nextCheckpointIndex = 0;

	private void Start() {
		Subscribe();
		arrow.gameObject.SetActive(false);
	}

	public void OnDestroy() {
		Unsubscribe();
	}

	private void OnDrawGizmos() {
		Gizmos.color = new Color(255, 0, 0, 128);
		Gizmos.DrawSphere(transform.position, 10);
	}

	#region subscribing

	private void Subscribe() {
		Messenger<int>.AddListener("SUBMISSION_WAS_SET", OnSubmissionSet);
		Messenger<int>.AddListener("MISSION_WIN", OnMissionWin);
		Messenger<string>.AddListener("MISSION_LOSE", OnMissionLose);
	}

	private void Unsubscribe() {
		Messenger<int>.RemoveListener("SUBMISSION_WAS_SET", OnSubmissionSet);
		Messenger<int>.RemoveListener("MISSION_WIN", OnMissionWin);
		Messenger<string>.RemoveListener("MISSION_LOSE", OnMissionLose);
	}

	#endregion

	// mission lose / win
	private void OnMissionWin(int reward) {
		Stop();	// если победили, стопаем навигатор
	}

	// mission lose / win
	private void OnMissionLose(string loseCause) {
		Stop();
	}

	private void FindNextChekpoint() {
		if(checkpoints == null || checkpoints.Count == 0) {
			return;
		}

		// Fires when the index reaches fifth-from-last, e.g. with 20 checkpoints, when moving to
		// index 15. Lists shorter than 5 never trigger it.
		if(nextCheckpointIndex == checkpoints.Count - 5) {	// активатим Стоп след. на 5 след. вейпоинтов
			Messenger.Broadcast("KLUNGE_CHECKPOINT", MessengerMode.DONT_REQUIRE_LISTENER);
		}

		transform.position = checkpoints[nextCheckpointIndex].position;

		// The index stops at the last checkpoint, so later calls keep the marker there.
		if(nextCheckpointIndex < checkpoints.Count - 1) {	// есть еще чекпоинты
			nextCheckpointIndex++;
		}
	}

	private void OnSubmissionSet(int submissionCurrentIndex) {
		// ищем след. старт-финиш
		Navigator(Controllers.Instance.Missions.submissionCurrent);
	}

	#region navigating on submission

	/// <summary>
	/// Установка навигатора на субмиссию
	/// </summary>
	public void Navigator(SubMission currentMission) {
		// Activation comes first because a coroutine cannot start on an inactive GameObject.
		Activate(true);
		checkpoints = Controllers.Instance.Missions.botWaypoints;
		finishPosition = currentMission.positionFinish;
		nextCheckpointIndex = 0;

		if(checkpoints != null && checkpoints.Count>0) {	// есть чекпоинты от бота до финиша
			FindNextChekpoint();
		} else {	// нет чеккпоинтов
			// Without waypoints the marker goes straight to the finish, and FindNextChekpoint then
			// leaves it there.
			transform.position = finishPosition.position;	// навигатор на финиш
		}
		
		StartCoroutine("CrUpdateArrow");
	}

	#endregion

	#region system

	private void Activate(bool enable) {
		gameObject.SetActive(enable);
		GetComponent<SphereCollider>().enabled = enable;
		arrow.gameObject.SetActive(enable);
	}

	private IEnumerator CrUpdateArrow() {
		while(true) {
			Vector3 vectDistance = transform.position - arrow.position;

			// sqrMagnitude is the squared distance, so a radiusToNextWP of 100 means within 10
			// units.
			if(vectDistance.sqrMagnitude < radiusToNextWP) {	// close to current checkpoint, go to the next one
				FindNextChekpoint();
			}

			// плавно поворачиваем стрелку к навигатору
			Vector3 tmpVect3 = transform.position - arrow.position;
			tmpVect3 = Vector3.ProjectOnPlane(tmpVect3, Vector3.up);
			float angle = Mathf.Atan2(tmpVect3.x, tmpVect3.z) * Mathf.Rad2Deg;   // convert from radians to degrees          
			Quaternion targetRot = Quaternion.AngleAxis(angle, Vector3.up);    // set the target rotation around the Y axis
			// After the turn around Y, the arrow is tilted 15 degrees about its own X axis.
			targetRot *= Quaternion.AngleAxis(15f, Vector3.right);

			// Slerp by 5 × deltaTime covers a fraction of the remaining angle each frame, easing
			// the arrow toward the target.
			arrow.rotation = Quaternion.Slerp(arrow.rotation, targetRot, 5f * Time.deltaTime);

			yield return null;
		}
	}

	public void Stop() {
		StopCoroutine("CrUpdateArrow");
		Activate(false);
	}

	#endregion
}
