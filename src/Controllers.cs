/*
 * A scene singleton that holds the four game controllers. It initializes them in a fixed order
 * (Player, Missions, GUI, RCC) and then sets the game state to GamePlayMain.
 */
using System.Collections.Generic;
using UnityEngine;

public class Controllers : MonoBehaviour
{
    public static Controllers Instance;

    public ControllerPlayer Player;
    public ControllerMission Missions;
    public ControllerGUIGame GUI;
    public ControllerRCC RCC;

    private List<IController> startUpSequence;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            StartUp();
        }
        else if (Instance != this)
        {
            // Only this duplicate component is destroyed; its GameObject stays.
            Destroy(this);
        }
    }

    private void StartUp()
    {
        startUpSequence = new List<IController>();
        startUpSequence.Add(Player);
        startUpSequence.Add(Missions);
        startUpSequence.Add(GUI);
        startUpSequence.Add(RCC);
        foreach (IController item in startUpSequence)
        {
            item.Initialize();
        }
        Managers.Instance.Game.SetGameState(GameStates.GamePlayMain);
    }

}
