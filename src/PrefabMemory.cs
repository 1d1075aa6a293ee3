/*
 * Records one placed piece: its transform, its pool name and its power value.
 */
using UnityEngine;


[System.Serializable]
public class PrefabMemory {

    public Vector3 myPos;
    public Quaternion myRot;
    public string myName;
    public Vector3 myScaling;
    public float myPower;
}
