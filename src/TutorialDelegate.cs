namespace game
{
    /// <summary>
    /// Called when the tutorial panel is clicked.
    /// </summary>
    public delegate void TutorialDelegate();
}
