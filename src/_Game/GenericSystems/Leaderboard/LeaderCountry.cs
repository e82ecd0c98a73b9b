/*
 * Fixed set of eight countries; Turkey is the default zero value.
 */
namespace _Game.GenericSystems.Leaderboard
{
    public enum LeaderCountry
    {
        Turkey,
        Japan,
        USA,
        Canada,
        China,
        France,
        Israel,
        Korea
    }
}
