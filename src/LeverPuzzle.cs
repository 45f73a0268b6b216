/*
 * Runs a four-lever puzzle: a left click on a lever's collider toggles that lever. Once levers 1,
 * 3 and 4 are on and lever 2 is off, the wall slides down, grants HeroXP and shakes the screen.
 * Update handles the clicks, TryWall checks the pattern after each click, and MoveWall animates
 * the wall. Only wallMoved is saved, so after a load the lever positions start off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SaveLoadSystem;
using Newtonsoft.Json;
using UnityEngine.EventSystems;


[RequireComponent(typeof(SaveableEntity))]
public class LeverPuzzle : MonoBehaviour, ISaveable
{
    public Transform wallTransform;
	[Header("Connect the Animator")]
	public Animator animator1;
    public Animator animator2;
    public Animator animator3;
    public Animator animator4;

    private Camera cam;
    public Collider ButtonCollider1;
    public Collider ButtonCollider2;
    public Collider ButtonCollider3;
    public Collider ButtonCollider4;
    public int HeroXP;

    
    /// <summary>
    /// Wall endpoints in local space, computed once in Start: the start is the placed position, and
    /// the end lies distanceToMove along the wall's downward direction.
    /// </summary>
    private Vector3 startPosition;
    private Vector3 endPosition;
    public float delayBeforeMove = 1f;
    public float distanceToMove = 4f;
    public float timeDuringMoving = 3f;

    private float timeStartLerp;
    private float timeSinceStarted;
    private float wallOpeningComplete;

    /// <summary>
    /// Set as soon as MoveWall is started, so the wall only moves once; it is also the only saved
    /// state.
    /// </summary>
    private bool wallMoved;

    private bool Lever1On;
    private bool Lever2On;
    private bool Lever3On;
    private bool Lever4On;
    
    public float DistanceToButton = 4f;





    void Start()
    {
        startPosition = wallTransform.transform.localPosition;
        endPosition = wallTransform.transform.localPosition + (wallTransform.TransformDirection(Vector3.down) * distanceToMove);
        cam = Camera.main;

        // wallMoved is only true here if LoadState ran before Start; the wall is then placed at
        // its end position.
        if (wallMoved)
        {
            wallTransform.transform.localPosition = endPosition;
        }
    }


    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
          
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);

            // Lever clicks are ignored while a UI element is selected, and a ray only counts hits
            // within DistanceToButton.
            if (EventSystem.current.currentSelectedGameObject == null)  
            {

                // Because of the else-if chain, one click toggles at most one lever, checked in
                // order from 1 to 4.
                if (ButtonCollider1.Raycast(ray, out RaycastHit hit, DistanceToButton) && hit.transform.tag != "UI")
                {
                    // Turning a lever on plays its Off clip and turning it off plays its On clip.
                    if (!Lever1On)
                    {
                        animator1.Play("Lever1Off");
                        Lever1On = true;
                    } 
                    else 
                    {
                        animator1.Play("Lever1On");
                        Lever1On = false;
                    }

                    
                    AudioManager.Instance.PlaySound2D("Lever");
                    
                } else if (ButtonCollider2.Raycast(ray, out hit, DistanceToButton) && hit.transform.tag != "UI")
                {
                    if (!Lever2On)
                    {
                        animator2.Play("Lever2Off");
                        Lever2On = true;
                    } 
                    else 
                    {
                        animator2.Play("Lever2On");
                        Lever2On = false;
                    }
                    
                    AudioManager.Instance.PlaySound2D("Lever");

                }else if (ButtonCollider3.Raycast(ray, out hit, DistanceToButton) && hit.transform.tag != "UI")
                {
                    if (!Lever3On)
                    {
                        animator3.Play("Lever3Off");
                        Lever3On = true;
                    } 
                    else 
                    {
                        animator3.Play("Lever3On");
                        Lever3On = false;
                    }

                    AudioManager.Instance.PlaySound2D("Lever");


                    

                }else if (ButtonCollider4.Raycast(ray, out hit, DistanceToButton) && hit.transform.tag != "UI")
                {
                    if (!Lever4On)
                    {
                        animator4.Play("Lever4Off");
                        Lever4On = true;
                    } 
                    else 
                    {
                        animator4.Play("Lever4On");
                        Lever4On = false;
                    }

                    AudioManager.Instance.PlaySound2D("Lever");

                }
            }

            // Runs after every left click, hit or miss, until the wall has moved.
            if (!wallMoved){
                TryWall();
            }

            
        }
    }

    private void TryWall()
    {



        // The only opening pattern is on, off, on, on. For example, with all four on the check
        // fails, and one more click on lever 2 opens the wall.
        if (Lever1On == true && Lever2On == false && Lever3On == true &&  Lever4On == true)
        {
            StartCoroutine("MoveWall");
            wallMoved = true;



        }




    }





    private IEnumerator MoveWall()
    {
        yield return new WaitForSeconds(delayBeforeMove);

        AudioManager.Instance.PlaySound2D("MovingWall");

        

        // XP is granted once, after delayBeforeMove and before the wall starts to move.
        XPSystem.Instance.GainExp(HeroXP);

        

        timeStartLerp = Time.time;

        wallOpeningComplete = 0.0f;

        while (wallOpeningComplete < 1.0f)
        {
            timeSinceStarted = Time.time - timeStartLerp;
            // Fraction of timeDuringMoving elapsed; with the defaults of 3 s and 4 units, the wall
            // is 2 units down at 1.5 s. Lerp clamps, so the last frame lands exactly on
            // endPosition.
            wallOpeningComplete = timeSinceStarted / timeDuringMoving;



            wallTransform.transform.localPosition = Vector3.Lerp(startPosition, endPosition, wallOpeningComplete);

            yield return null;
        }

        

        Shaker.Instance.Shake(0.5f, 0.03f);


        

    }


    #region Boilerplate
    public object SaveState()
    {
        MovingWallData movingWallData = new MovingWallData
        {
            wallMoved = wallMoved
        };

        return movingWallData;
    }

    public void LoadState(object state)
    {
        // Restores only wallMoved; Start is what moves the wall, so a load after Start leaves the
        // wall where it is.
        var movingWallData = (MovingWallData)state;

        wallMoved = movingWallData.wallMoved;
    }


    [System.Serializable]
    private struct MovingWallData
    {
        public bool wallMoved;
    }

    public bool NeedsToBeSaved()
    {
        return true;
    }

    public bool NeedsReinstantiation()
    {
        return false;
    }

    public void GotAddedAsChild(GameObject obj, GameObject hisParent)
    {
    }

    public void PostInstantiation(object state)
    {
        var entityState = (MovingWallData)state;
    }
    #endregion

}
