/*
 * When a collider tagged Border enters this trigger, it calls TurnMe on the parent's
 * OrbPartiallyArObs.
 */
using UnityEngine;


public class Prismhit : MonoBehaviour {

    OrbPartiallyArObs myParentScript;


    void Start() {
        myParentScript = transform.GetComponentInParent<OrbPartiallyArObs>();
    }


    private void OnTriggerEnter(Collider other) {
        if(other.tag.Equals("Border")) {

            myParentScript.TurnMe();
        }
    }
}
