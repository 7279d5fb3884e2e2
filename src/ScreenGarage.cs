/*
 * Steps through cars in garage order, sorted by ascending orderInGarage, in response to next and
 * previous messages, sets the player's car and broadcasts the car shown and whether neighbours
 * exist. Listeners are added in Awake and removed in OnDestroy, so they stay active while the
 * object is disabled; the data refreshes on each enable.
 */
using System;
using System.Linq;
using UnityEngine;

public class ScreenGarage : MonoBehaviour
{
    private void Awake()
    {
        Messenger.AddListener("SHOW_NEXT_CAR_CLICKED", OnShowNextCar);
        Messenger.AddListener("SHOW_PREVIOUS_CAR_CLICKED", OnShowPreviousCar);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("SHOW_NEXT_CAR_CLICKED", OnShowNextCar);
        Messenger.RemoveListener("SHOW_PREVIOUS_CAR_CLICKED", OnShowPreviousCar);
    }

    private void OnEnable()
    {
        UpdateData();
    }

    /// <summary>
    /// Tells the GUI the car in view, the player's car, and whether a next and a previous car
    /// exist in garage order.
    /// </summary>
    public void UpdateData()
    {
        string[] cars = GarageOrder();
        // If the player's car is not in the list, IndexOf gives -1. In that case previous is false
        // and next is true for any non-empty list.
        int index = Array.IndexOf(cars, Managers.Instance.Player.car);
        Messenger<string>.Broadcast("GARAGE_CAR_VIEWED", Managers.Instance.Player.car, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<bool>.Broadcast("GARAGE_NEXT_CAR", index < cars.Length - 1, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<bool>.Broadcast("GARAGE_PREVIOUS_CAR", index > 0, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private string[] GarageOrder()
    {
        return Managers.Instance.Data.carsSettingsInitial.carsInitialSettings.OrderBy(x => x.orderInGarage).Select(x => x.model).ToArray();
    }

    private void OnShowNextCar()
    {
        Show(1);
    }

    private void OnShowPreviousCar()
    {
        Show(-1);
    }

    private void Show(int step)
    {
        string[] cars = GarageOrder();
        // The new index is in range only when the last broadcast reported a neighbour in that
        // direction; at either end it falls outside the array.
        Managers.Instance.Player.SetCar(cars[Array.IndexOf(cars, Managers.Instance.Player.car) + step]);
        UpdateData();
    }
}
