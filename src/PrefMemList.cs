/*
 * A list of piece records that can be serialized, plus the try count stored with them.
 */
using System.Collections.Generic;

[System.Serializable]
public class PrefMemList{
    public List<PrefabMemory> myPrefmemList;
    public int myTriesThisSave;

    public PrefMemList() {
        myPrefmemList = new List<PrefabMemory>();
    }
}
