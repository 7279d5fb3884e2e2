using UnityEngine;

/// <summary>
/// On a car: the player's car crashes when it hits something harder than its collision force
/// (the Strength upgrade).
/// </summary>
public class CrashDetector : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (CompareTag("Player") && collision.relativeVelocity.magnitude > Managers.Instance.Player.CalculateCarCharacteristic().collisionForce.min)
        {
            Messenger.Broadcast("PLAYER_CRASHED", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
