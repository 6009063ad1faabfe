/*
 * The five enemy kinds, numbered 0 to 4 in the order listed.
 */
namespace game
{
    public enum E_ENEMY_TYPES
    {
        ENEMY_SKELETON,
        ENEMY_WITCH,
        ENEMY_GOBLIN,
        ENEMY_SUCCUB,
        ENEMY_GREEN_BOSS
    }
}
