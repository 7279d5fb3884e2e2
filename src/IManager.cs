/// <summary>
/// A manager on the Managers object, started once by Managers in its start-up order.
/// </summary>
public interface IManager
{
    void Initialize();
}
