using UnityEngine;

// Under header component - one submission in game, for setting mission
[System.Serializable]
public class SubMission {	// start-finish component
	public GameRegime regime;
	public float timerAmount;

	public Transform positionStartPlayer;	// внутренний враппер для перемешщения внутри триггера обратно когда захотим
	public Transform positionStartBot;
	public Transform positionFinish;  // with type Transform;  it sets the direction to where player should be turned off
	public TransformDirection[] waypoints;

	[Header("AT START")]
	public GameObject[] startObjectsToActivate;
	public GameObject[] startObjectsToDeactivate;
	[Header("AT FINISH")]
	public GameObject[] finishObjectsToActivate;
	public GameObject[] finishObjectsToDeactivate;

	/// <summary>
	/// Matches FinishReached's default missionKey.
	/// </summary>
	public string key = "Reach Finish";
	/// <summary>
	/// Matches FinishReached's default missionKey. FinishReached broadcasts a progress of 1 per
	/// completion, so 1 means one arrival.
	/// </summary>
	public int progressToFinish = 1;
}
