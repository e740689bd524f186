/// <summary>
/// Obstacle whose per-frame update does nothing; setup is left entirely to ObstacleBase.
/// </summary>
public class FallDownObs : ObstacleBase
{
    public override void InitData(int id)
    {
        base.InitData(id);
    }

    public override void OnUpdate(float deltaTime)
    {
    }
}
