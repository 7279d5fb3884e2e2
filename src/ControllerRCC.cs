/*
 * Puts car characteristics onto RCC cars and holds cars still through the countdown. Initialize
 * must run before the countdown finishes; otherwise the cars frozen by StopRigidbodies are never
 * released. OnDestroy removes the listener again. The held list is the only state, and it is
 * shared between StopRigidbodies and the countdown handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerRCC : MonoBehaviour, IController
{
    /// <summary>
    /// Starts empty, so a countdown that finishes before any StopRigidbodies call releases nothing.
    /// </summary>
    private List<Rigidbody> rigidbodiesHeld = new List<Rigidbody>();

    public void Initialize()
    {
        Messenger<bool>.AddListener("COUNTDOWN_FINISHED", OnCountdownFinished);
    }

    private void OnDestroy()
    {
        Messenger<bool>.RemoveListener("COUNTDOWN_FINISHED", OnCountdownFinished);
    }

    /// <summary>
    /// Each characteristic's value (its min) goes onto the RCC car.
    /// </summary>
    public void ApllyCharacteristic(RCC_CarControllerV3 car, CarCharacteristics characteristic)
    {
        // collisionForce is not set on the car here; CrashDetector compares it against impact
        // speed instead.
        car.maxspeed = characteristic.maximumSpeed.min;
        car.engineTorque = characteristic.maximumEngineTorque.min;
        car.brakeTorque = characteristic.maximumBrakeTorque.min;
        car.steerAngle = characteristic.steerXAngle.min;
        car.highspeedsteerAngle = characteristic.XSpeed.min;
        car.NoSConsumption = characteristic.nosConsumption.min;
        car.NoSMultiplier = characteristic.nosMultiplier.min;
        car.totalGears = characteristic.gearsCount;
        car.gearShiftingDelay = characteristic.gearShiftingDelay;
        car.steeringHelper = characteristic.steeringHelper;
        car.steerHelperStrength = characteristic.steeringHelperStrength;
        car.useTurbo = characteristic.useTurbo;
    }

    /// <summary>
    /// Holds the cars still until the countdown has finished.
    /// </summary>
    public void StopRigidbodies(List<Rigidbody> rigidbodies)
    {
        // Keeps the caller's list itself and replaces any earlier one, so only these cars are
        // released at the countdown.
        rigidbodiesHeld = rigidbodies;
        foreach (Rigidbody item in rigidbodies)
        {
            // Clearing velocity before going kinematic means the car starts from rest when it is
            // released.
            item.velocity = Vector3.zero;
            item.isKinematic = true;
        }
    }

    private void OnCountdownFinished(bool finished)
    {
        // A false COUNTDOWN_FINISHED leaves the cars held.
        if (!finished)
        {
            return;
        }
        foreach (Rigidbody item in rigidbodiesHeld)
        {
            item.isKinematic = false;
        }
    }
}
