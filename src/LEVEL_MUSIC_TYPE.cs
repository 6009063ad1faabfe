/*
 * A single music kind, NORMAL, which as value 0 is also the default.
 */
namespace game
{
    public enum LEVEL_MUSIC_TYPE
    {
        NORMAL
    }
}
