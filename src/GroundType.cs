/// <summary>
/// The kinds of ground a GroundZone reports; only Mud also splats the screen.
/// </summary>
public enum GroundType
{
    Mud,
    Water
}
