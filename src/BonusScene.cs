using System.Collections.Generic;

namespace game
{
    /// <summary>
    /// The bonus scene is offered once the profile's full_game_total passes
    /// point_levels[current_point_level].
    /// </summary>
    public static class BonusScene
    {
        public static List<int> point_levels = new List<int> { 10000, 30000, 60000, 100000 };
    }
}
