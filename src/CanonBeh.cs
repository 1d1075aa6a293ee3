/*
 * Launches the ball from a cannon piece. When the ball enters the trigger, its motion is cleared,
 * it is moved to the launch point and aligned with it, and a single force along the launch point's
 * up axis is applied. TryMeOut fires a pooled dummy the same way as a preview.
 */
using UnityEngine;

public class CanonBeh : MonoBehaviour
{
    public float power = 10;
    int multiplier = 1000;

    Rigidbody rbOther;

    Piece pc;

    PoolManager pm;
    GameObject dummy;

    public GameObject shootStartCube;

    Vector3 myShootUp;

    Transform tempTr;

    void Awake()
    {
        // Requires a Piece on this object or a parent, and registers this cannon with that piece.
        pc = gameObject.GetComponentInParent<Piece>();
        pc.myCanonScript = this;
        pm = PoolManager.pm;
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            
            tempTr = other.transform ;
            rbOther = tempTr.GetComponent<Rigidbody>();
            rbOther.velocity = Vector3.zero;
            rbOther.angularVelocity = Vector3.zero;
            tempTr.position = shootStartCube.transform.position;
            myShootUp = shootStartCube.transform.up;
            tempTr.up = myShootUp;

            // With the default power of 10, the applied force is 10 × 1000 = 10000 along the up
            // axis.
            rbOther.AddForce(myShootUp * power * multiplier);
        }
    }

    public float Power
    {
        get
        {
            return power;
        }
        set
        {
            power = value;
        }
    }
    public void TryMeOut()
    {
        // The dummy is positioned and its motion cleared before it is activated, so it starts from
        // rest at the launch point.
        dummy = pm.GetGameobjectFromPool("DummyPl");
        dummy.transform.position = shootStartCube.transform.position;
        rbOther = dummy.GetComponent<Rigidbody>();
        rbOther.velocity = Vector3.zero;
        rbOther.angularVelocity = Vector3.zero;
        dummy.transform.up = shootStartCube.transform.up;
        dummy.SetActive(true);
        rbOther.AddForce(shootStartCube.transform.up * power * multiplier);
    }

}
