/// <summary>
/// Obstacle that adds nothing to ObstacleBase; all of its behaviour comes from the base class.
/// </summary>
public class CommonObs : ObstacleBase
{
}
