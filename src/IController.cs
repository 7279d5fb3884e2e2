/// <summary>
/// A controller of the Game scene, started once by Controllers in its start-up order.
/// </summary>
public interface IController
{
    void Initialize();
}
