/*
 * Moves the builder camera. Drags pan it in x and y within bounds that border markers set, and
 * zoom requests move it along z within fixed limits. Pan and zoom each run as a SmoothDamp
 * coroutine, and starting either one stops both running ones because they share one reference
 * velocity. Zoom depth also sets how far a given drag pans.
 */
using System.Collections;
using UnityEngine;

public class CameraBuild : MonoBehaviour
{

    /// <summary>
    /// Shared by both smoothing coroutines, which never run at the same time.
    /// </summary>
    private Vector3 refVelocity = Vector3.zero;
    public static CameraBuild cb;

    Vector3 newPos;
    Vector3 startPos;
    Coroutine myCor;
    /// <summary>
    /// Drag vectors are divided by this before panning; zoom changes it.
    /// </summary>
    float dividerDir = 4;

    Coroutine myCorZoom;
    Vector3 newPosZoom;
    Vector3 startPosZoom;
    float adjustZoom;

    Coroutine moveWhilePlayCor;
    public GameObject thePlayer;
    Transform thePlayerTr;
    Vector3 offSet;
    Vector3 posPlay;

    public float minX, maxX, minY, maxY;

    private void Awake()
    {
        cb = this;
        newPos = transform.position;
    }


    private void Start()
    {
        thePlayerTr = thePlayer.transform;
        // At start and after play, the camera sits at the player's position minus this fixed
        // offset.
        offSet = new Vector3(-17.2f, -0.7f, 35.5f);

        transform.position = thePlayerTr.position - offSet;
    }

    IEnumerator CorMovePref()
    {
        SetRestrictions();
        // Unity's Vector3 inequality uses a small tolerance, so the loop ends once the camera is
        // close enough to the target.
        while (transform.position != newPos)
        {
            transform.position = Vector3.SmoothDamp(transform.position, newPos, ref refVelocity, 0.2f);
            yield return null;
        }
    }

    public void SetDirection(Vector2 newDir)
    {
        if (myCor != null)
        {
            StopCoroutine(myCor);
        }

        if (myCorZoom != null)
        {
            StopCoroutine(myCorZoom);
        }

        // The camera moves opposite the drag: a drag of (8, 4) with divider 4 moves the target by
        // (-2, -1).
        newDir /= dividerDir;
        newPos = transform.position - new Vector3(newDir.x, newDir.y, 0);
        startPos = transform.position;
        myCor = StartCoroutine(CorMovePref());
    }

    public void SetZoom(float distance, bool smaller = false)
    {
        if (myCorZoom != null)
        {
            StopCoroutine(myCorZoom);
        }

        if (myCor != null)
        {
            StopCoroutine(myCor);
        }

        // A distance of 26 moves z by +2, or by -2 when smaller is set; the result is then held
        // between -70 and -17.5.
        adjustZoom = !smaller ? distance : distance * -1;
        adjustZoom /= 13;
        newPosZoom = transform.position + new Vector3(0f, 0, adjustZoom);
        newPosZoom.z = newPosZoom.z > -17.5f ? -17.5f : newPosZoom.z;
        newPosZoom.z = newPosZoom.z < -70 ? -70 : newPosZoom.z;
        AdjustMoveSpeedCordingToDist();
        startPosZoom = transform.position;
        myCorZoom = StartCoroutine(ZoomCamera());
    }

    IEnumerator ZoomCamera()
    {
        while (transform.position != newPosZoom)
        {
            transform.position = Vector3.SmoothDamp(transform.position, newPosZoom, ref refVelocity, 0.3f);
            yield return null;
        }
    }

    public void SetRestrictions()
    {
        if (newPos.x < minX)
        {
            newPos.x = minX;
        }

        if (newPos.x > maxX)
        {
            newPos.x = maxX;
        }

        if (newPos.y < minY)
        {
            newPos.y = minY;
        }

        if (newPos.y > maxY)
        {
            newPos.y = maxY;
        }
    }

    private void AdjustMoveSpeedCordingToDist()
    {
        // Targets above -30 use 3.5 and targets from -35 up to -30 use 3; deeper targets keep the
        // previous divider.
        if (newPosZoom.z > -25)
        {
            dividerDir = 3.5f;
        }
        else if (newPosZoom.z > -30)
        {
            dividerDir = 3.5f;
        }
        else if (newPosZoom.z > -35)
        {
            dividerDir = 3;
        }
    }

    public void SetMyPosAfterPlayCam()
    {
        transform.position = thePlayerTr.position - offSet;
    }
}
