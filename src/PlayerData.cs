/// <summary>
/// Progress shown by the menu: per location the current, finished and last level, and the score,
/// game mode and chosen location.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int[] LevelsCurrent;
    public int[] LevelsEnded;
    public int[] LevelsMax;
    public int Score;
    public int GAMEMODE;
    public int Location;
}
