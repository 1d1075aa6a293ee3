/*
 * An editor panel that turns UI button presses into calls on MovePrefab's current piece: flip,
 * hold-to-rotate, resize, deactivate and set cannon power. It switches between a power and a
 * powerless variant of the edit view, keeping the open or closed state across the swap, and
 * toggles a second view inside it. A try-again event clears its open flags, and it drops its
 * subscriptions when the level ends or it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditPanel : MonoBehaviour
{
    public static EditPanel ep;
    PowerManager pm;
    private void Awake()
    {
        ep = this;
        // Read again in Start, after every Awake has run, so the value finally held does not
        // depend on wake order.
        pm = PowerManager.powerM;
    }

    public Text powerTxt;
    public Slider powerSlider;

    public Text tryOutText;

    /// <summary>
    /// Holds whichever variant is current; it starts as the powerless one.
    /// </summary>
    GameObject editView;
    int turnAmount = 8;

    public GameObject ShowEditBtn;

    public GameObject editViewPowerless, editViewPower;

    bool showPanelBool;

    public GameObject secondViewEdit;
    bool showSecondView;

    MovePrefab mp;
    private void Start()
    {
        Subscribe();
        pm = PowerManager.powerM;
        mp = MovePrefab.mp;
        editView = editViewPowerless;
    }
    #region UI BTNS
    public void FlipCurrent()
    {
        mp.FlipMe();
    }
    public void ShowEditPanel()
    {
        // Closing also hides and resets the second view, so the panel reopens without it.
        if (showPanelBool)
        {
            editView.SetActive(false);
            secondViewEdit.SetActive(false);
            showSecondView = false;
            showPanelBool = false; 
        }
        else
        {
            editView.SetActive(true);
            showPanelBool = true;
        }
    }

    public void SetEditView(bool power)
    {
        // Hides the old variant before swapping, so only one variant shows while the panel is
        // open.
        if (showPanelBool)
        {
            editView.SetActive(false);
        }

        editView = power ? editViewPower : editViewPowerless;
        // Switching to the power variant also refreshes the try-out count.
        if (power) SetTryOutText();

        if (showPanelBool)
        {
            editView.SetActive(true);
        }
    }


    public void DownIt(bool left)
    {
        // Turning runs from button down to button up: left passes +8, right passes -8, and UpIt
        // stops it.
        if (left)
        {
            mp.TurnByButton(turnAmount);
        }
        else
        {
            mp.TurnByButton(turnAmount * -1);
        }
    }

    public void UpIt()
    {
        mp.StopTurnByButton();
    }

    public void TellToMakeMeInactive()
    {
        mp.MakeMeInactive();
    }

    public void TellToMakeBigger(bool bigger)
    {
        mp.MakeMeBigger(bigger);
    }

    public void TellToMakeHigher(bool higher)
    {
        mp.MakeMeHigher(higher);
    }

    public void TellToMakeWider(bool wider)
    {
        mp.MakeMeWider(wider);
    }

    public void TellToStopAnyChange()
    {
        mp.StopChangingSize();
    }

    public void SetPowerUI(float powerCanon)
    {
        powerTxt.text = powerCanon.ToString();
        powerSlider.value = powerCanon;
    }

    public void SendPowerToCanon()
    {
        // Sends the slider's current value to the piece and echoes it in the text.
        mp.TellNewPower(powerSlider.value);
        powerTxt.text = powerSlider.value.ToString();
  
    }

    public void SetTryOutText()
    {
        tryOutText.text = pm.PowerTryOut.ToString();
    }

    public void ShowSecondView()
    {
        if (showSecondView)
        {
            secondViewEdit.SetActive(false);
            showSecondView = false;
        }
        else
        {
            secondViewEdit.SetActive(true);
            showSecondView = true;
        }
    }

    #endregion

    #region EventHandling
    public void Subscribe()
    {
        PlayDemo.tryAgainEvent += TurnMeFalse;
        EndGame.endGameEvent += Unsubscribe;
    }

    public void Unsubscribe()
    {
        PlayDemo.tryAgainEvent -= TurnMeFalse;
        EndGame.endGameEvent -= Unsubscribe;
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }
    #endregion

    public void TurnMeFalse()
    {
        // Only the flags are reset; nothing is hidden here, so the next ShowEditPanel call takes
        // the opening branch.
        showSecondView = false;
        showPanelBool = false;
    }
}
