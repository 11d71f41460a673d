namespace UI
{
    /// <summary>
    /// The scenes that hold a LevelManager. Cutscene1 is chapter one, which starts with movement locked.
    /// </summary>
    public enum LevelsEnum
    {
        Cutscene1,
        Chapter2,
        Chapter3,
        Chapter4,
        FatherBattle
    }
}
