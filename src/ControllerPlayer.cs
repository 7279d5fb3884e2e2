using System;
using UnityEngine;

public class ControllerPlayer : MonoBehaviour, IController
{
    public GameObject[] vehicles;

    public GameObject player { get; private set; }

    public void Initialize()
    {
    }

    /// <summary>
    /// The player car's nitro left goes to the gauge every frame.
    /// </summary>
    private void Update()
    {
        if (player != null)
        {
            Messenger<float>.Broadcast("REST_OF_NITRO_CHANGED", player.GetComponent<RCC_CarControllerV3>().NoS, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// The vehicle prefab named after the model; null where there is none.
    /// </summary>
    public GameObject FindVehicle(string model)
    {
        return Array.Find(vehicles, x => x.name == model);
    }

    public void SetPlayer(GameObject newPlayer)
    {
        player = newPlayer;
    }

    public float CalculateVelocity()
    {
        return player.GetComponent<RCC_CarControllerV3>().speed;
    }

    public void ControlPlayer(bool enable)
    {
        player.GetComponent<RCC_CarControllerV3>().canControl = enable;
    }
}
