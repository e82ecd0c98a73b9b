/*
 * Lists the two collectable kinds; Multiply is 0 and Add is 1.
 */
namespace IOGame
{
    public enum IOCollectableType
    {
        Multiply,
        Add
    }
}
