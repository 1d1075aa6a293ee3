/*
 * A serializable record of one campaign level: name, number, availability, attempts, best score (0
 * meaning none yet) and two save-slot strings that stay empty when unused.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
    public int attempts;

    public string lvlName;

    public int lvlNumber;

    public bool lvlAvailable;

    public int myLvlScore;

    #region Pref Memory
    public string myPrefMemListOneJson;
    public string myPrefMemListTwoJson;
    #endregion
}
