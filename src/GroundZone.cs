using UnityEngine;

/// <summary>
/// Ground that the player's car meets: mud splats the screen, and each ground tells its type.
/// </summary>
public class GroundZone : MonoBehaviour
{
    public GroundType ground;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !other.isTrigger)
        {
            if (ground == GroundType.Mud)
            {
                Messenger.Broadcast("SPLAT_MUD", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            Messenger<GroundType>.Broadcast("WHEEL_IN_TRIGGER", ground, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
