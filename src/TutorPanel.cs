/*
 * Shows tutorial images from one of five language lists and swaps the language buttons' sprites to
 * mark the active one. WhatList picks the list and shows the image at the current index.
 * NextTutImg and PrevTutImg step through the list and stop at its ends. toSeeMeOrNot shows or
 * hides the whole panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorPanel : MonoBehaviour {

    #region lang
    public Image EnBtn;
    public Image PtBtn;
    public Image BeBtn;
    public Image DeBtn;
    public Image FrBtn;

    public Sprite EnOn;
    public Sprite EnOff;

    public Sprite PtOn;
    public Sprite PtOff;

    public Sprite BeOn;
    public Sprite BeOff;

    public Sprite DeOn;
    public Sprite DeOff;

    public Sprite FrOn;
    public Sprite FrOff;


    #endregion

    public Image tutImage;

    public List<Sprite> EnList;
    public List<Sprite> BeList;
    public List<Sprite> PtList;
    public List<Sprite> DeList;
    public List<Sprite> FrList;
    private List<Sprite> activeList;
    /// <summary>
    /// The index is shared by all languages, so switching language keeps the same page position.
    /// </summary>
    private int currentIndex = 0;

    #region Seeorno
    public Image tutBtn;
    public Sprite tutOn;
    public Sprite tutOff;

    #endregion

	void Start () {
        // WhatList(1) sets the same list again and also sets the button sprites.
        activeList = EnList;
        WhatList(1);
	}


    /// <summary>
    /// Call it so you now which "Lang"uage you are now.
    /// </summary>
    public void WhatList(int section) {
        // The cases are 1 English, 2 Pt, 3 Be, 4 French and 5 German. Note that 4 and 5 are in the
        // opposite order to the field declarations. Any other value falls back to EnList and
        // leaves the button sprites as they were.
        switch (section) {
            case 1:
                activeList = EnList;
                EnBtn.sprite = EnOn;
                PtBtn.sprite = PtOff;
                BeBtn.sprite = BeOff;
                DeBtn.sprite = DeOff;
                FrBtn.sprite = FrOff;
                break;
            case 2:
                activeList = PtList;
                PtBtn.sprite = PtOn;
                EnBtn.sprite = EnOff;
                BeBtn.sprite = BeOff;
                DeBtn.sprite = DeOff;
                FrBtn.sprite = FrOff;
                break;
            case 3:
                activeList = BeList;
                BeBtn.sprite = BeOn;
                PtBtn.sprite = PtOff;
                EnBtn.sprite = EnOff;
                DeBtn.sprite = DeOff;
                FrBtn.sprite = FrOff;
                break;
            case 4:
                activeList = FrList;
                FrBtn.sprite = FrOn;
                DeBtn.sprite = DeOff;
                PtBtn.sprite = PtOff;
                EnBtn.sprite = EnOff;
                BeBtn.sprite = BeOff;
                break;
            case 5:
                activeList = DeList;
                DeBtn.sprite = DeOn;
                PtBtn.sprite = PtOff;
                EnBtn.sprite = EnOff;
                BeBtn.sprite = BeOff;
                FrBtn.sprite = FrOff;
                break;

            default:
                activeList = EnList;
                break;
        }
        // This shows the page at the kept index in the newly picked list.
        tutImage.sprite = activeList[currentIndex];
    }


    /// <summary>
    /// Next image
    /// </summary>
    public void NextTutImg() {
        // Stepping past the end stays on the last page: with 6 images, index 5 becomes 6 and is
        // clamped back to 5.
        currentIndex += 1;
        if(currentIndex >= activeList.Count) {
            currentIndex = activeList.Count - 1;
        }
        tutImage.sprite = activeList[currentIndex];
    }




    /// <summary>
    /// Previous Image
    /// </summary>
    public void PrevTutImg() {
        // Stepping below the first image is clamped to index 0.
        currentIndex -= 1;
        if(currentIndex < 0) {
            currentIndex = 0;
        }
        tutImage.sprite = activeList[currentIndex];
    }





    bool meActive = true;

    /// <summary>
    /// This flips the panel's active state and the button sprite together, so the sprite always
    /// matches whether the panel is shown.
    /// </summary>
    public void toSeeMeOrNot() {
        if(meActive) {
            meActive = false;
            gameObject.SetActive(meActive);
            tutBtn.sprite = tutOff;
        } else {
            meActive = true;
            gameObject.SetActive(meActive);
            tutBtn.sprite = tutOn;
        }
    }

}
