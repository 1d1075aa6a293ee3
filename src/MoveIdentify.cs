/*
 * Turns screen touches into build-mode input. Each frame the first touch is checked against the
 * UI, and a touch is handled only when its topmost UI hit is tagged IdentifyCanvas. A one-finger
 * drag sends its per-frame delta to the camera or to the selected piece, a two-finger gesture
 * sends pinch size changes, and a new first touch raycasts into the world to select a piece.
 * SetMode and the game events choose which of the camera or the piece receives the input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoveIdentify : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, assigned in Awake so that other scripts can reach it from their Start.
    /// </summary>
    public static MoveIdentify mi;
    private bool moveCamera = true;
    /// <summary>
    /// Gates object input: it is cleared when play starts or a power pause ends, and set again by a
    /// power pause or a retry.
    /// </summary>
    private bool move = true;


    private PointerEventData myPointerData;
    private GraphicRaycaster myRaycaster;
    private EventSystem myEventSystem;
    private List<RaycastResult> results;

    private Touch touchOne;
    private Touch touchTwo;

    private bool touchToMove;
    private Vector2 changePosOld;

    private Vector2 startPos;
    private Vector2 direction;

    private bool movePrefab;

    private CameraBuild cb;
    private MovePrefab mp;

    private RaycastHit hit;

    public Camera myCam;
    private Ray ray;


    private Vector2 touchOnePos;
    private Vector2 touchTwoPos;

    /// <summary>
    /// Latest position of the second finger, paired with startPos to measure the pinch distance.
    /// </summary>
    private Vector2 startPos2; // for second finger

    //zoom
    private bool bigger;
    private bool smaller;
    private bool check;
    private float distanceOld;
    private float distanceNew;

    private float distanceDiff;

    private Coroutine myCor;

    private bool endGameBool;

    private int layer_mask;

    void Awake()
    {
        mi = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        myRaycaster = GetComponent<GraphicRaycaster>();
        myEventSystem = GetComponent<EventSystem>();
        myPointerData = new PointerEventData(myEventSystem);

        results = new List<RaycastResult>();

        cb = CameraBuild.cb;
        mp = MovePrefab.mp;
        // The selection ray hits only the Ground and PrefabWorld layers.
        layer_mask = LayerMask.GetMask("Ground", "PrefabWorld");
        SubscribeMe();
        SetMode(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0 && !endGameBool)
        {
            // Only the first touch decides whether the whole gesture lies inside the allowed area.
            TouchedInAllowedArea(Input.touches[0]);
            if (touchToMove)
            {
                if (Input.touchCount == 1)
                {
                    FasesPhase(1, Input.touches[0], 1);
                }
                else if (Input.touchCount == 2)
                {
                    FasesPhase(1, Input.touches[0], 2);
                    FasesPhase(2, Input.touches[1], 2);

                    // check keeps a single sampling coroutine alive per pinch; lifting a finger or
                    // the coroutine itself resets it.
                    if (!check)
                    {
                        check = true;
                        myCor = StartCoroutine(SamplePinchDistance());
                    }
                }
            }
        }
    }

    /// <summary>
    /// While two fingers stay down, compares the finger distance at the start and at the end of
    /// each 0.2 s window. Fingers going from 100 to 130 pixels apart set bigger with distanceDiff
    /// 30; an unchanged distance counts as smaller with a difference of 0.
    /// </summary>
    IEnumerator SamplePinchDistance()
    {

        while (Input.touchCount == 2)
        {
            distanceOld = Vector2.Distance(startPos, startPos2);
            yield return new WaitForSeconds(0.2f);
            distanceNew = Vector2.Distance(startPos, startPos2);

            if (distanceNew <= distanceOld)
            {
                bigger = false;
                smaller = true;
                distanceDiff = distanceOld - distanceNew;
            }
            else
            {
                smaller = false;
                bigger = true;
                distanceDiff = distanceNew - distanceOld;
            }
        }
        // Clears the pinch state once the touch count is no longer two, so the next two-finger
        // touch starts a new sampler.
        check = false;
        bigger = false;
        smaller = false;
    }
    
    void TouchedInAllowedArea(Touch myTouch)
    {

        myPointerData.position = myTouch.position;
        results.Clear();

        myRaycaster.Raycast(myPointerData, results);

        // An empty hit list, or a top element with any other tag, blocks the touch.
        if (results.Count > 0 && results[0].gameObject.tag.Equals("IdentifyCanvas"))
        {
            touchToMove = true;
        }
        else
        {
            touchToMove = false;
        }
    }

    void SendDirection(Vector2 dir)
    {
        // Camera mode takes priority. Pieces get input only when camera mode is off and move is
        // set; otherwise the drag is dropped.
        if (moveCamera)
        {
            cb.SetDirection(dir);
        }
        else if (move)
        {
            mp.SetDirection(dir);
        }
    }

    /// <summary>
    /// Sends the latest pinch result: to the camera as a zoom amount, where true means the fingers
    /// moved closer, or to the selected piece as a rotation. It is called on each first-finger move
    /// during a two-finger touch, so the same sample can be sent on several frames until the next
    /// window ends.
    /// </summary>
    void SendSize()
    {
        if (moveCamera)
        {
            if (bigger)
            {
                cb.SetZoom(distanceDiff);
            }
            else if (smaller)
            {
                cb.SetZoom(distanceDiff, true);
            }
        }
        else if (move)
        {
            if (bigger)
            {
                mp.SetRot(distanceDiff, false);
            }
            else if (smaller)
            {
                mp.SetRot(distanceDiff, true);
            }
        }
    }

    void ShootRay(Touch t)
    {
        ray = myCam.ScreenPointToRay(t.position);

        // Casts up to 500 units; a hit object tagged Prefab is told it was touched through its
        // Piece component.
        if (Physics.Raycast(ray, out hit, 500f, layer_mask))
        {
            Transform hitTransform = hit.transform;

            if (hitTransform.tag.Equals("Prefab"))
            {
                hitTransform.GetComponent<Piece>().GotHit();
            }
        }
    }
    /// <summary>
    /// whichFin chooses which finger's position to update. countFing is the number of fingers down,
    /// which decides between dragging and pinching on first-finger moves.
    /// </summary>
    void FasesPhase(int whichFin, Touch dummyTouch, int countFing)
    {
        if (whichFin == 1)
        {
            switch (dummyTouch.phase)
            {
                case TouchPhase.Began:
                    ShootRay(dummyTouch);
                    startPos = dummyTouch.position;
                    break;
                case TouchPhase.Moved:

                    // deltaPosition is the screen movement since the last frame, so each frame
                    // sends only that step.
                    direction = dummyTouch.deltaPosition;
                    startPos = dummyTouch.position;
                    if (countFing == 1)
                    {
                        SendDirection(direction);
                    }
                    else if (countFing == 2) // rumble code voor 2 vingers
                    {
                        SendSize();
                    }

                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Ended:

                    // Lifting either finger stops the sampler and clears the pinch state.
                    if (myCor != null)
                    {
                        StopCoroutine(myCor);
                    }
                    bigger = false;
                    smaller = false;
                    check = false;

                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (dummyTouch.phase)
            {
                case TouchPhase.Began:
                    startPos2 = dummyTouch.position;
                    break;
                case TouchPhase.Moved:
                    startPos2 = dummyTouch.position;

                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Ended:

                    if (myCor != null)
                    {
                        StopCoroutine(myCor);
                    }
                    bigger = false;
                    smaller = false;
                    check = false;

                    break;
                default:
                    break;
            }
        }

    }


    /// <summary>
    /// Sets the mode flags and swaps the two button sprites to show the active mode.
    /// </summary>
    public void SetMode(bool CameraMode) // set camera move mode to true if false then move objects
    {
         if (CameraMode)
         {
             moveCamera = true;
             movePrefab = false;

             cameraModeBtnImage.sprite = cameraModeOnSprite;
             objectModeBtnImage.sprite = objectModeOffSprite;



         }
         else
         {
             moveCamera = false;
             movePrefab = true;

             cameraModeBtnImage.sprite = cameraModeOffSprite;
             objectModeBtnImage.sprite = objectModeOnSprite;
         }
    }


    private void PlayTime()
    {
        move = false;
    }
    //power ball received
    private void PauzePower()
    {
        move = true;
        // A power pause allows object moves but still switches back to camera mode, so the user
        // must pick object mode again.
        SetMode(true);
    }
    //power ball time has passed or used
    private void PauzePowerOver()
    {
        move = false;
    }

    public void TryAgain()
    {
        move = true;
        SetMode(true);
    }

    private void EndOfGame()
    {
        // Stops all touch handling for the rest of the scene and drops the event handlers.
        endGameBool = true;
        UnSubscribeMe();
    }
    public Image cameraModeBtnImage;
    public Image objectModeBtnImage;
    public Sprite cameraModeOnSprite;
    public Sprite cameraModeOffSprite;
    public Sprite objectModeOnSprite;
    public Sprite objectModeOffSprite;

    private void OnDestroy()
    {
        UnSubscribeMe();
    }
    private void SubscribeMe()
    {
        PlayDemo.playEvent += PlayTime;
        PlayDemo.tryAgainEvent += TryAgain;
        PowerManager.powerPauzeEvent += PauzePower;
        PowerManager.powerPauzeOverEvent += PauzePowerOver;
        EndGame.endGameEvent += EndOfGame;
    }
    private void UnSubscribeMe()
    {
        PlayDemo.playEvent -= PlayTime;
        PlayDemo.tryAgainEvent -= TryAgain;
        PowerManager.powerPauzeEvent -= PauzePower;
        PowerManager.powerPauzeOverEvent -= PauzePowerOver;
        EndGame.endGameEvent -= EndOfGame;
    }
}
