namespace game
{
    /// <summary>
    /// Cartoon scenes between levels: a won level's config may name one (next_cartoon), shown
    /// once; the profile remembers it as "level&lt;n&gt;_cartoon".
    /// </summary>
    public static class CartoonController
    {
        /// <summary>
        /// The cartoon scene to play now, or string.Empty. From the map no level config is loaded,
        /// so none is due there.
        /// </summary>
        public static string showCartoonScene(int level, bool from_map)
        {
            if (from_map || CLevelConfig.Instance.next_cartoon == string.Empty)
                return string.Empty;
            string key = "level" + level + "_cartoon";
            if (CProfileManager.getProperty(key) != 0)
                return string.Empty;
            CProfileManager.setProperty(key, 1);
            CProfileManager.saveProfile();
            return CLevelConfig.Instance.next_cartoon;
        }
    }
}
