namespace Elnonex.Vallelor.Energetics
{
    /// <summary>
    /// How hard a finished workout felt, from easiest to hardest.
    /// </summary>
    public enum DifficultyChoice
    {
        WayTooEasy,
        TooEasy,
        JustRight,
        TooHard,
        WayTooHard
    }
}
