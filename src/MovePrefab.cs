/*
 * Moves, turns, flips and resizes the selected build piece. MoveIdentify feeds it drags through
 * SetDirection and pinches through SetRot, and buttons call the turn, flip and size methods. Each
 * of these works on selectedTr through a coroutine until a target, a limit or a stop call ends it.
 * Selecting a piece copies its scale limits and highlights it; the play event, hiding the piece or
 * a new selection clears the selection and restores its material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MovePrefab : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, assigned in Awake for use in other scripts' Start methods.
    /// </summary>
    public static MovePrefab mp;

    private MoveIdentify mi;


    /// <summary>
    /// Drag lerp speed: each step takes 1 / 4 = 0.25 s to finish.
    /// </summary>
    private float speed = 4;
    /// <summary>
    /// Multiplies the per-frame rotation; a pinch turn runs for about 1 / 5 = 0.2 s.
    /// </summary>
    private float rotSpeed = 5;

    private GameObject selectedPref;

    private Vector3 newPos;
    private Vector3 startPos;

    private Coroutine myCor;
    private float lerped;

    private Transform selectedTr;

    private Piece prefPiece;

    private Coroutine corRotPrefByBtn;
    // rotate one prefab

    private Coroutine corRotPref;
    private float rotAngle;
    private float rotLerp;
    private float prefRot;
    private float prefRotFlip;



    //grow and shrink
    private Coroutine corGrowth;
    private Vector3 growthVec;
    private int biggerOrSmaller;

    private float maxScaleX;
    private float minScaleX;
    private float maxScaleY;
    private float minScaleY;
    private float scaleRateZaxis;

    private float growRate = 0.1f;
    private bool grow = true;

    public Material currentMat;
    public Material noPlaceMat;

    private bool running;



    void Awake()
    {
        mp = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        mi = MoveIdentify.mi;
        // playEvent binds to the parameterless overload, so starting play clears the selection.
        PlayDemo.playEvent += SetSelected;
        EndGame.endGameEvent += UnsubMe;
    }
    private void UnsubMe()
    {
        PlayDemo.playEvent -= SetSelected;
        EndGame.endGameEvent -= UnsubMe;
    }
    public void OnDestroy()
    {
        UnsubMe();
    }
    IEnumerator CorMovePref()
    {

        // Lerp clamps lerped to 1, so the position lands exactly on newPos and the loop ends. The
        // loop also stops if the selection is cleared.
        while (selectedTr.position != newPos && selectedPref != null)
        {
            lerped += Time.deltaTime * speed;
            selectedTr.position = Vector3.Lerp(startPos, newPos, lerped);
            yield return null;
        }
    }

    /// <summary>
    /// Any earlier selection is released first. The new piece's scale limits are read here, and
    /// every size change depends on them.
    /// </summary>
    public void SetSelected(GameObject newPref)
    {
        if (selectedPref != null)
        {
            SetSelected();
        }

        selectedPref = newPref;
        selectedTr = selectedPref.transform;
        prefPiece = newPref.GetComponent<Piece>();
        GetSpecificScales();

        prefPiece.SelectedMaterial();

    }


    /// <summary>
    /// Stops drag and pinch motion, restores the material and clears all three references. With
    /// nothing selected, only the references are reset.
    /// </summary>
    public void SetSelected()
    {
        StopAllmyCor();
       
        if (selectedPref != null)
        {
           
            prefPiece.DeselectedMaterial();
        }

        if(prefPiece != null)
        {
            prefPiece.DeselectedMaterial();
        }
        selectedPref = null;
        selectedTr = null;
        prefPiece = null;
    }

    public void SetDirection(Vector2 newDir)
    {
        if (selectedPref != null)
        {
            StopAllmyCor();
            // Screen pixels become world units at one fifth: a drag delta of (10, -5) moves the
            // piece by (2, -1, 0) in x and y.
            newDir /= 5;
            startPos = selectedTr.position;
            newPos = startPos + new Vector3(newDir.x, newDir.y, 0);

            lerped = 0;
            myCor = StartCoroutine(CorMovePref());
        }
    }



    /// <summary>
    /// A pinch change becomes a z turn of one eighth of the pixel difference: spreading the fingers
    /// by 30 pixels gives -3.75 degrees, and closing them by 30 gives 3.75.
    /// </summary>
    public void SetRot(float distance, bool smaller)
    {
        if (selectedPref != null)
        {
            StopAllmyCor();
            distance /= 8;
            rotAngle = smaller ? distance : distance * -1;

            rotLerp = 0;
            corRotPref = StartCoroutine(RotatePref());
        }
    }

    /// <summary>
    /// Stops only drag moves and pinch turns; button turns and resizing have their own stop
    /// methods.
    /// </summary>
    private void StopAllmyCor()
    {
        if (myCor != null)
        {
            StopCoroutine(myCor);
        }

        if (corRotPref != null)
        {
            StopCoroutine(corRotPref);
        }
    }

    /// <summary>
    /// Each frame turns rotAngle × deltaTime × 5 degrees while rotLerp climbs by deltaTime × 5
    /// until it reaches 1, so the total turn stays close to rotAngle.
    /// </summary>
    IEnumerator RotatePref()
    {
        while (rotLerp < 1)
        {
            rotLerp += Time.deltaTime * rotSpeed;
            prefRot = rotAngle * Time.deltaTime * rotSpeed;

            selectedTr.Rotate(0, 0, prefRot);
            yield return null;
        }
    }

    public void TurnByButton(int amount)
    {
        if (selectedTr != null)
        {
            corRotPrefByBtn = StartCoroutine(RotatePref(amount));
        }
    }

    public void StopTurnByButton()
    {
        if (corRotPrefByBtn != null)
        {
            StopCoroutine(corRotPrefByBtn);
        }
    }

    /// <summary>
    /// Turns amount × 5 degrees per second around z until StopTurnByButton stops it; a negative
    /// amount turns the other way.
    /// </summary>
    IEnumerator RotatePref(int amount)
    {

        while (true)
        {
            prefRot = amount * Time.deltaTime * rotSpeed;

            selectedTr.Rotate(0, 0, prefRot);
            yield return null;
        }

    }

    public void FlipMe()
    {
        if (selectedTr != null)
        {
            // A half turn about y makes the piece face the other way; a second call restores it.
            selectedTr.Rotate(0, 180, 0);
        }
    }



    public void MakeMeInactive()
    {

        if (selectedPref != null)
        {
            // Every move, turn and resize of the piece stops first. The original material is
            // restored before the piece is hidden, so the piece does not reappear still highlighted.
            StopAllmyCor();
            StopTurnByButton();
            StopChangingSize();
            prefPiece.SetOldMatWhenMadeInactive();
            
           
            // The piece is hidden rather than destroyed, and input returns to camera mode.
            selectedTr.gameObject.SetActive(false);
            selectedTr = null;
            selectedPref = null;
            prefPiece = null;
            mi.SetMode(true);
        }
    }



    /// <summary>
    /// The caller sets growthVec before starting, and shrinking negates it. The limit is checked at
    /// the start and at the top of every frame, but the step in the frame that finds the limit
    /// crossed still runs. With rate 0.1, widening grows x by 0.1 per second and ends somewhat past
    /// the maximum.
    /// </summary>
    IEnumerator ChangeMySizeCor(bool big, bool width_ = false, bool high_ = false)
    {

        grow = true;
        CheckScaleBoundaries(big, width_, high_);
        
        if (!big)
        {
            growthVec *= -1;

        }
        while (grow)
        {
            CheckScaleBoundaries(big, width_, high_);
            selectedTr.localScale += growthVec * Time.deltaTime;
            yield return null;
        }
      
    }

    public void MakeMeWider(bool bigger)
    {
        if (selectedPref != null)
        {
            // The z component uses the piece's own z rate, so depth changes along with width.
            growthVec = new Vector3(growRate, 0, scaleRateZaxis);
            corGrowth = StartCoroutine(ChangeMySizeCor(bigger, true, false));
        }
    }

    public void MakeMeHigher(bool bigger)
    {
        if (selectedPref != null)
        {
            
            growthVec = new Vector3(0, growRate, scaleRateZaxis);
            corGrowth = StartCoroutine(ChangeMySizeCor(bigger, false, true));
        }
    }


    public void MakeMeBigger(bool bigger) // also add in zaxis (y)
    {
        if (selectedPref != null)
        {
           
            // A uniform resize grows x and y together and stops as soon as either axis crosses its
            // bound.
            growthVec = new Vector3(growRate, growRate, scaleRateZaxis);
            corGrowth = StartCoroutine(ChangeMySizeCor(bigger));
        }
    }

    public void StopChangingSize()
    {
        if (corGrowth != null)
        {
            StopCoroutine(corGrowth);
        }


    }
    /// <summary>
    /// Copies the selected piece's limits and rates; prefPiece must already be set.
    /// </summary>
    private void GetSpecificScales ()
    {
        maxScaleX = prefPiece.MaxScaleX;
        minScaleX = prefPiece.MinScaleX;
        maxScaleY = prefPiece.MaxScaleY;
        minScaleY = prefPiece.MinScaleY;
        scaleRateZaxis = prefPiece.ScaleRateZaxis;
        growRate = prefPiece.Growrate;
    }

    private void CheckScaleBoundaries(bool bigger, bool width_, bool high_)
    {
        if (width_)
        {
            if (bigger)
            {
                if (selectedTr.localScale.x > maxScaleX)
                {
                    grow = false;
                }
                
            }
            else
            {
                if (selectedTr.localScale.x < minScaleX)
                {
                    grow = false;
                }
            }
        }
        else if (high_)
        {
            if (bigger)
            {
                if (selectedTr.localScale.y > maxScaleY)
                {
                    grow = false;
                }
            }
            else
            {
                if (selectedTr.localScale.y < minScaleY)
                {
                    grow = false;
                }
            }
        }
        if (!width_ && !high_)
        {
            if (bigger)
            {
                if (selectedTr.localScale.x > maxScaleX)
                {
                    grow = false;
                    
                }
                if (selectedTr.localScale.y > maxScaleY)
                {
                    grow = false;
                    
                }
            }
            
            else
            {
                
                if (selectedTr.localScale.x < minScaleX)
                {
                    grow = false;
                    
                }
                if (selectedTr.localScale.y < minScaleY)
                {
                    grow = false;
                  
                }
            }

        }

       
    }

    /// <summary>
    /// This method and TellTryOut forward to the selected piece, so a piece must be selected.
    /// </summary>
    public void TellNewPower(float pow)
    {
        prefPiece.GivePower(pow);
    }

    public void TellTryOut()
    {
        prefPiece.TellToTryOut();
    }

}
