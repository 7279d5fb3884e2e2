// Stand-in for the RCC vehicle physics asset: the settings' steering flags, the camera's mode
// switch and the cars' tuning and state as the game's scripts set and read them. Nothing drives:
// the host moves the cars.
using System.Collections.Generic;
using UnityEngine;

public class RCC_Settings
{
    private static RCC_Settings instance;

    public static RCC_Settings Instance
    {
        get { return instance ?? (instance = new RCC_Settings()); }
    }

    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}

public class RCC_Camera : MonoBehaviour
{
    public int cameraMode;

    public void ChangeCamera()
    {
        cameraMode = (cameraMode + 1) % 4;
        Debug.Log("Camera mode " + cameraMode);
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public float maxspeed;
    public float engineTorque;
    public float brakeTorque;
    public float steerAngle;
    public float highspeedsteerAngle;
    public float NoS = 100;
    public float NoSConsumption;
    public float NoSMultiplier;
    public int totalGears;
    public float gearShiftingDelay;
    public bool steeringHelper;
    public float steerHelperStrength;
    public bool useTurbo;

    /// <summary>
    /// Kilometres an hour, from the rigidbody's velocity.
    /// </summary>
    public float speed
    {
        get { return GetComponent<Rigidbody>().velocity.magnitude * 3.6f; }
    }
}

public class RCC_AICarController : MonoBehaviour
{
    public float nextWaypointPassRadius;
}

public class RCC_AIWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
}
