/*
 * Saves the pieces the player has placed into one of two level save slots and builds them again
 * when a level loads. To save, it clears the temporary list and raises SaveMemListEvent, so each
 * listening piece adds itself through PutMeInMemoryList. It then adds the current try count and
 * gives the list to LevelManager.SaveMyList. On Start, if LevelManager asks for slot one or slot
 * two, it reads that slot's JSON, takes each piece from the pool by name, sets its transform and
 * power, and turns it on.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefMemoryManager : MonoBehaviour {
    // Get stuff 
    public static PrefMemoryManager prefMemM;
    private LevelManager lm;
    private PoolManager pm;
    private PrefMemList tempPrefMemList;
    private PrefabMemory prefMemDummy;
    private PrefMemList buildPrefMemList;
    private GameObject myBuildDummy;
    private Piece dummyPiece;
    public delegate void SaveMemListDelegate();
    public static event SaveMemListDelegate SaveMemListEvent;

    private void Awake() {
        prefMemM = this;
        lm = LevelManager.lm;
        pm = PoolManager.pm;
    }

    private void Start () {
        // The list is created in Start, so the save methods should only run after Start.
        tempPrefMemList = new PrefMemList();
        DoIneedToBuild();
    }

    #region SavingTheList
    // Saving The List
    public void PutMeInMemoryList(Transform selectedTr_, string name_, float myPower_) {
        // Each call makes a new record, so the entries in the list never share one object.
        prefMemDummy = new PrefabMemory();
        prefMemDummy.myPos = selectedTr_.position;
        prefMemDummy.myRot = selectedTr_.rotation;
        prefMemDummy.myName = name_;
        prefMemDummy.myScaling = selectedTr_.localScale;
        prefMemDummy.myPower = myPower_;

        tempPrefMemList.myPrefmemList.Add(prefMemDummy);
    }

    public void SaveMemListOne() {
        // The list is cleared before the event is raised, so it holds only the pieces that answer
        // this save.
        tempPrefMemList.myPrefmemList.Clear();
        if (SaveMemListEvent != null) { SaveMemListEvent(); }
        tempPrefMemList.myTriesThisSave = EndCredits.ec.MyTries;

        // Passes true, where SaveMemListTwo passes false, to pick the slot inside
        // LevelManager.SaveMyList.
        lm.SaveMyList(tempPrefMemList, true);
    }


    public void SaveMemListTwo() {
        tempPrefMemList.myPrefmemList.Clear();
        if (SaveMemListEvent != null) { SaveMemListEvent(); }
        tempPrefMemList.myTriesThisSave = EndCredits.ec.MyTries;

        lm.SaveMyList(tempPrefMemList, false);
    }
    #endregion

    #region BuildTheList
    // BuildTheList
    private void DoIneedToBuild() {
        // Load1 is checked first, so slot one wins if both flags are set; with neither flag set,
        // nothing is built.
        if(lm.Load1) {
            // Load the list
            buildPrefMemList = JsonUtility.FromJson<PrefMemList>(lm.CurrentLevel.myPrefMemListOneJson);
            BuildItemsFromMemoryList();
            EndCredits.ec.MyTries = buildPrefMemList.myTriesThisSave;
        } else if (lm.Load2) {
            // Load the list
            buildPrefMemList = JsonUtility.FromJson<PrefMemList>(lm.CurrentLevel.myPrefMemListTwoJson);
            BuildItemsFromMemoryList();
            EndCredits.ec.MyTries = buildPrefMemList.myTriesThisSave;
        }
    }

    /// <summary>
    /// Tip, Use Pool manager
    /// </summary>
    private void BuildItemsFromMemoryList() {
        for (int a = 0; a < buildPrefMemList.myPrefmemList.Count; a++) {
            prefMemDummy = buildPrefMemList.myPrefmemList[a];
            // The stored name is the key used to ask the pool for an object.
            myBuildDummy = pm.GetGameobjectFromPool(prefMemDummy.myName);

            myBuildDummy.transform.position = prefMemDummy.myPos;
            myBuildDummy.transform.rotation = prefMemDummy.myRot;
            myBuildDummy.transform.localScale = prefMemDummy.myScaling;
            dummyPiece = myBuildDummy.GetComponent<Piece>();
            // The stored power is only applied to pieces whose gotPower is set.
            if(dummyPiece.gotPower) {
                dummyPiece.GivePower(prefMemDummy.myPower);
            }
            // The object is turned on last, after its transform and power are set.
            myBuildDummy.SetActive(true);
        }
    }
    #endregion
}
