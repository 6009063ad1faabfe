/*
 * Plain data holder that pairs an award name with a profile name, a count starting at zero and a
 * single-level flag.
 */
using UnityEngine;

namespace game
{
    class SingleAward
    {
        public SingleAward(string _name, string _prof_name, bool _is_single = false)
        {
            name = _name;
            profile_name = _prof_name;
            count = 0;
            single_level = _is_single;
        }
        public string name;
        public string profile_name;
        public int count;
        public bool single_level;
    }
}
