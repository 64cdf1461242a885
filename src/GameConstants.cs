using UnityEngine;

/// <summary>
/// Today's enemy kills, kept in PlayerPrefs "DailyChiefs"; GameController sets it to 0 on a new day.
/// </summary>
public static class GameConstants
{
    public static int getDailyChiefs()
    {
        return PlayerPrefs.GetInt("DailyChiefs");
    }
    public static void addDailyChief()
    {
        PlayerPrefs.SetInt("DailyChiefs", getDailyChiefs() + 1);
    }
}
