namespace weldatix.qmaze
{
    /// <summary>
    /// Idel before a round starts, Game while the ball rolls, GameEnd once the finish is reached.
    /// </summary>
    public enum enGameStatus
    {
        Idel,
        Game,
        GameEnd
    }
}
