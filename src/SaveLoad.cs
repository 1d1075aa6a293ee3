/*
 * Keeps the user's data alive across scenes and writes it to BuildMe.dat under
 * Application.persistentDataPath. Other scripts read and change the values through its properties,
 * which only touch memory. The file is written by SaveData, which runs when the app quits or
 * pauses. SaveData copies every field into a SaveController and serializes it with
 * BinaryFormatter, and LoadData reverses this. When there is no file, the default values set at
 * the fields are kept.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

/*
RULES:
 Only use this to save user data. DO NOT USE THIS TO STORE STATIC GAME DATA
*/
public class SaveLoad : MonoBehaviour {
    /// <summary>
    /// Set by the first SaveLoad to wake; any later copy destroys itself.
    /// </summary>
    public static SaveLoad sl;

    //Settings
    private bool lowQuality;
    /// <summary>
    /// These defaults are used only when no save file exists yet.
    /// </summary>
    private bool mediumQuality = true;
    private bool highQuality;

    string mySavePath ="/BuildMe.dat";

    // for listing the regular levels
    private List<Level> myLevelList;

    //Power stuff
    private int powerPauze = 5;
    private int powerTryOut = 5;
    private int powerFreeze = 5;
    private int timecapsuleCount = 5;
    private bool musicOn = true;
    private DateTime dateSinceLastAd;

    /// <summary>
    /// DateTime.Now is read when the object is created, so with no save file the next ad and the
    /// next daily count as due at once.
    /// </summary>
    private DateTime dateNextAd = DateTime.Now;
    private DateTime dateSinceLastDaily;

    private DateTime dateNextDaily = DateTime.Now;
    bool first = true;
    bool second = true;

    private void Awake() {

        // LoadData runs before the singleton check, so a second copy also reads the file before it
        // is destroyed.
        LoadData();
        if (sl == null) {
            DontDestroyOnLoad(gameObject);
            sl = this;
        } else {
            Destroy(gameObject);
        }
    }

    // save data when needed
    public void SaveData() {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any file that is already there, so each save rewrites the whole
        // file.
        FileStream file = File.Create(Application.persistentDataPath + mySavePath);
        SaveController data = new SaveController();
        data.PowerPauze = powerPauze;
        data.PowerTryOut = powerTryOut;
        data.LowQuality = lowQuality;
        data.MediumQuality = mediumQuality;
        data.HighQuality = highQuality;
        data.PowerFreeze = powerFreeze;
        data.MyLevelList = myLevelList;
        data.TimeCapsuleCount = timecapsuleCount;
        data.MusicOn = musicOn;
        data.DateNextAd = dateNextAd;
        data.DateSinceLastAd = dateSinceLastAd;
        data.DateNextDaily = dateNextDaily;
        data.DateSinceLastDaily = dateSinceLastDaily;
        data.First = first;
        data.Second = second;

        bf.Serialize(file, data);
        file.Close();
    }

    //Loads out data
    public void LoadData() {
        // With no file, nothing changes and the defaults stay.
        if (File.Exists(Application.persistentDataPath + mySavePath)) {
            BinaryFormatter bf = new BinaryFormatter();
            SaveController data;
            // The using block closes the stream even if Deserialize throws.
            using (FileStream file = File.Open(Application.persistentDataPath + mySavePath, FileMode.Open)) {
                data = (SaveController)bf.Deserialize(file);
            }

            powerPauze = data.PowerPauze;
            powerTryOut = data.PowerTryOut;
            lowQuality = data.LowQuality;
            mediumQuality = data.MediumQuality;
            highQuality = data.HighQuality;
            powerFreeze = data.PowerFreeze;
            myLevelList = data.MyLevelList;
            timecapsuleCount = data.TimeCapsuleCount;
            musicOn = data.MusicOn;
            dateNextAd = data.DateNextAd;
            dateSinceLastAd = data.DateSinceLastAd;
            dateSinceLastDaily = data.DateSinceLastDaily;
            dateNextDaily = data.DateNextDaily;
            first = data.First;
            second = data.Second;
        }
    }

    private void OnApplicationQuit() {
        SaveData();
    }

    /// <summary>
    /// The pause argument is not used, so the data is saved both when the app pauses and when it
    /// comes back.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        SaveData();
    }

    public int PowerPauze {
        get { return powerPauze; }
        set { powerPauze = value; }
    }
    public int PowerTryOut {
        get { return powerTryOut; }
        set { powerTryOut = value; }
    }
    public bool LowQuality {
        get { return lowQuality; }
        set { lowQuality = value; }
    }
    public bool MediumQuality {
        get { return mediumQuality; }
        set { mediumQuality = value; }
    }
    public bool HighQuality {
        get { return highQuality; }
        set { highQuality = value; }
    }
    public List<Level> MyLevelList {
        get { return myLevelList; }
        set { myLevelList = value; }
    }

    public int PowerFreeze { get => powerFreeze; set => powerFreeze = value; }
    public int TimeCapsuleCount { get => timecapsuleCount; set => timecapsuleCount = value; }
    public bool MusicOn { get => musicOn; set => musicOn = value; } 
    public DateTime DateSinceLastAd { get => dateSinceLastAd; set => dateSinceLastAd = value; }
    public DateTime DateNextAd { get => dateNextAd; set => dateNextAd = value; }
    public DateTime DateSinceLastDaily { get => dateSinceLastDaily; set => dateSinceLastDaily = value; }
    public DateTime DateNextDaily { get => dateNextDaily; set => dateNextDaily = value; }

    /// <summary>
    /// These add to the value in memory only, and a negative amount subtracts; nothing reaches the
    /// file until SaveData runs.
    /// </summary>
    public void IncreaseFreeze(int amount) {
        powerFreeze += amount;
    }
    public void IncreaseTimeCapsule(int amount) {
        timecapsuleCount += amount;
    }
    public void IncreasePauze(int amount) {
        powerPauze += amount;
    }
    public void IncreaseTryOuts(int amount) {
        // This goes through the PowerTryOut setter, which has the same effect as adding to the
        // field directly.
        PowerTryOut = powerTryOut + amount;
    }

    public bool First { get => first; set => first = value; }
    public bool Second { get => second; set => second = value; }
}

// data class
[System.Serializable]
class SaveController {
    private int powerPauze;
    private int powerTryOut;
    private int powerFreeze;
    private int timecapsuleCount;

    private bool lowQuality;
    private bool mediumQuality;
    private bool highQuality;
    private bool musicOn;

    // for the saving of the levelselect items
    private List<Level> myLevelList;
    private DateTime dateSinceLastAd;
    private DateTime dateNextAd;

    private DateTime dateSinceLastDaily;
    private DateTime dateNextDaily;
    private bool first;
    private bool second;

    public int PowerPauze {
        get { return powerPauze; }
        set { powerPauze = value; }
    }
    public int PowerTryOut {
        get { return powerTryOut; }
        set { powerTryOut = value; }
    }
    public bool LowQuality {
        get { return lowQuality; }
        set { lowQuality = value; }
    }
    public bool MediumQuality {
        get { return mediumQuality; }
        set { mediumQuality = value; }
    }
    public bool HighQuality {
        get { return highQuality; }
        set { highQuality = value; }
    }
    public List<Level> MyLevelList {
        get { return myLevelList; }
        set { myLevelList = value; }
    }

    public int PowerFreeze { get => powerFreeze; set => powerFreeze = value; }

    public int TimeCapsuleCount { get => timecapsuleCount; set => timecapsuleCount = value; }

    public bool MusicOn { get => musicOn; set => musicOn = value; }

    public DateTime DateSinceLastAd { get => dateSinceLastAd; set => dateSinceLastAd = value; }
    public DateTime DateNextAd { get => dateNextAd; set => dateNextAd = value; }
    public DateTime DateSinceLastDaily { get => dateSinceLastDaily; set => dateSinceLastDaily = value; }
    public DateTime DateNextDaily { get => dateNextDaily; set => dateNextDaily = value; }

    public bool First { get => first; set => first = value; }
    public bool Second { get => second; set => second = value; }
}
