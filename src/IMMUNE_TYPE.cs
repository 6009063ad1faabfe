namespace game
{
    /// <summary>
    /// NONE takes normal hits; ONLY_ALTAR_SPELL dies only by an altar spell.
    /// </summary>
    public enum IMMUNE_TYPE
    {
        NONE,
        ONLY_ALTAR_SPELL
    }
}
