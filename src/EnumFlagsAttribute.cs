using UnityEngine;

namespace game
{
    /// <summary>
    /// Marks an enum field whose values combine as flags.
    /// </summary>
    public class EnumFlagsAttribute : PropertyAttribute
    {
    }
}
