using Pelnovel.Managers;

/// <summary>
/// Values shared by the salon's scripts across scenes.
/// </summary>
public static class Global
{
    /// <summary>
    /// The only money the game keeps is the saved game cash, so that is what the coin counters show.
    /// </summary>
    public static int Coin
    {
        get { return GameConstants.GAME_CASH; }
    }

    /// <summary>
    /// True while the scissors are cutting.
    /// </summary>
    public static bool cut;

    /// <summary>
    /// The tools play their sounds only while this is on.
    /// </summary>
    public static bool soundOn = true;
}
