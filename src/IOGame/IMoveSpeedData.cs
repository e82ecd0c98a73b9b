/*
 * Read-only contract exposing a current move speed alongside minimum and maximum values.
 */
namespace IOGame
{
    public interface IMoveSpeedData
    {
        float MoveSpeed { get; }
        
        float MaxMoveSpeed { get; }
        
        float MinMoveSpeed { get; }
    }
    
}
