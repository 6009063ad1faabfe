namespace game
{
    /// <summary>
    /// Stored in the profile as "difficulty"; EASY is the relax mode without medal timers.
    /// </summary>
    public enum DIFFICULTY_NAMES
    {
        EASY,
        NORMAL
    }
}
