/*
 * Game state values, listed from Init through InGame and Paused to Ended.
 */
namespace IOGame
{
    public enum IOGameState
    {
        Init,
        InGame,
        Paused,
        Ended
    }
}
