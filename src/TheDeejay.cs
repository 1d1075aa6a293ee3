using UnityEngine;

public class TheDeejay : MonoBehaviour {
    private LevelManager lm;
    public static TheDeejay dj;
    private SaveLoad sl;
	
    private bool musicOn;
    private int currentLvl;
    private AudioSource myAudioSc;

    // You have to add the clips that you decide to play to this.
    public AudioClip musicDistrictOne;
    public AudioClip musicDistrictTwo;
    public AudioClip musicDistrictThree;
    public AudioClip musicDistrictFour;

    public bool MusicOn { get => musicOn; set => musicOn = value; }

    void Awake () {
        dj = this;
        lm = LevelManager.lm;
        sl = SaveLoad.sl;
        myAudioSc = GetComponent<AudioSource>();
	}
	
	void Start () {
        GetSettings();
	}


    private void GetSettings() {
        // Call music from savefile
        musicOn = sl.MusicOn;
        currentLvl = lm.CurrentLevel.lvlNumber;

        SetPlayList();

        if (musicOn) {
            BlastMusic();
        }

    }


    /// <summary>
    /// Put playclips in here if you have different music for different districts
    /// </summary>
    private void SetPlayList() {
        // From here you can put the different clips in there
        if (currentLvl < 12) {
            myAudioSc.clip = musicDistrictOne;
        } else if (currentLvl < 24) {
            myAudioSc.clip = musicDistrictTwo;
        } else if (currentLvl < 36) {
            myAudioSc.clip = musicDistrictThree;
        } else if (currentLvl < 48) {
            myAudioSc.clip = musicDistrictFour;
        }
    }
 

    private void BlastMusic() {
        myAudioSc.Play();
    }

    /// <summary>
    /// Use this function on the options script toggle.
    /// </summary>
    public bool ToggleMusic() {
        if (musicOn) {
            musicOn = false;
            sl.MusicOn = false;
            myAudioSc.Stop();
        } else {
            musicOn = true;
            sl.MusicOn = true;
            myAudioSc.Play();
        }
        return musicOn;
    }

}
