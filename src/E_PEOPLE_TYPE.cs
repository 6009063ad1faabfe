/*
 * The five people kinds, numbered 0 to 4 in the order listed.
 */
namespace game
{
    public enum E_PEOPLE_TYPE
    {
        E_WORKER,
        E_PEON,
        E_HERO,
        E_WIFE,
        E_MERCENARY
    }
}
