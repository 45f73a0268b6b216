using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SaveLoadSystem;
using Newtonsoft.Json;
/* This script slides a double door apart when the lever is used. Attach this script onto the top level of your door prefab without a renderer. */

[RequireComponent(typeof(SaveableEntity))]
public class DoubleDoorLever : CollidableHeroAndEnemy, ISaveable
{
    [Header("Connect the Animator")]
    public Animator animator;

    public Transform doorTransformLeft;
    public Transform doorTransformRight;
    public Collider DoorCollider;

    public float delayBeforeOpen = .5f;
    public float distanceToMove = 3.45f;
    public float timeDuringOpening = .5f;
    public float timeDuringClosing = .3f;

    private AudioSource DoorAudio;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;
    Camera cam;

    private Vector3 closedPositionLeft;
    private Vector3 openedPositionLeft;

    private Vector3 closedPositionRight;
    private Vector3 openedPositionRight;

    private float timeStartLerp;
    private float timeSinceStarted;
    private float doorOpeningComplete;
    private float doorClosingComplete;
    private bool doorMoving = false;
    private bool doorOpen = false;

    public float DistanceToButton = 4f;

    [System.Serializable]
    private struct DoorData
    {
        public bool doorOpen;
    }

    void Start()
    {
        DoorAudio = GetComponent<AudioSource>();
        closedPositionLeft = doorTransformLeft.transform.localPosition;
        openedPositionLeft = new Vector3(closedPositionLeft.x, closedPositionLeft.y, closedPositionLeft.z - distanceToMove);

        closedPositionRight = doorTransformRight.transform.localPosition;
        openedPositionRight = new Vector3(closedPositionRight.x, closedPositionRight.y, closedPositionRight.z + distanceToMove);
        cam = Camera.main;

        if (doorOpen)
        {
            doorTransformLeft.transform.localPosition = openedPositionLeft;
            doorTransformRight.transform.localPosition = openedPositionRight;
        }
    }

        protected override void TriggerEnter()
    {
       if (!doorOpen && !doorMoving)
            {
                StartCoroutine("OpenDoor");
            }
    }

    IEnumerator OpenDoor()
    {
        doorMoving = true;

        yield return new WaitForSeconds(delayBeforeOpen);
        DoorAudio.PlayOneShot(DoorOpen, 1f); //play the open sound once

        //Lerp instead of plain Move function to track the progress of the motion
        timeStartLerp = Time.time; //save the time when the door motion starts
        doorOpeningComplete = 0f; //percentage of progression of the motion. The fraction covered so far. Starting from 0.

        while (doorOpeningComplete < 1f) //while the door is not yet fully opened, continue with the coroutine
        {
            
            timeSinceStarted = Time.time - timeStartLerp; //the time we used (in seconds) since we started the motion.
            doorOpeningComplete = timeSinceStarted / timeDuringOpening; //percentage of how much of the duration we used so far:
                                                                                      //time used / duration. If time used and duration are equal,
                                                                                      //then we have completed 100% of motion.
            doorTransformLeft.transform.localPosition = Vector3.Lerp(closedPositionLeft, openedPositionLeft, doorOpeningComplete); //lerp from closedPosition to openedPosition with
                                                                                               // doorOpeningComplete percentage
            doorTransformRight.transform.localPosition = Vector3.Lerp(closedPositionRight, openedPositionRight, doorOpeningComplete);
            yield return null; //until the following frame
        }

        DoorCollider.gameObject.SetActive(false); // turn the colider off so that you can walk through the door
        doorMoving = false; //opening door motion finished, so we can set this to false
        doorOpen = true;
    }

    #region Saving & Loading

    // Save data.
    public virtual object SaveState()
    {
        return new DoorData
        {
            // Store the current value of open for the door.

            doorOpen = doorOpen
        };
    }

    // Load data.
    public virtual void LoadState(object state)
    {
        // Change the 'open' of the door with the passed in 'open' value.

        var saveData = (DoorData)state;
        doorOpen = saveData.doorOpen;
        if (doorOpen == true)
        {
            DoorCollider.gameObject.SetActive(false);
        }
       
    }

    public bool NeedsToBeSaved()
    {
        return true;
    }

    /// <summary>
    /// This object never needs to be reinstantiated.
    /// </summary>
    public bool NeedsReinstantiation()
    {
        return false;
    }

    /// <summary>
    /// Not in use.
    /// </summary>
    public void GotAddedAsChild(GameObject obj, GameObject hisParent)
    {
    }

    /// <summary>
    /// Not in use.
    /// </summary>
    public void PostInstantiation(object state)
    {
        var saveData = (DoorData)state;
    }

    #endregion

}
