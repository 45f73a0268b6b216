using UnityEngine;
using System.Collections;
using SaveLoadSystem;
using Newtonsoft.Json;
/* This script slides a door upward once its pressure plate puzzle is solved. Attach this script onto the top level of your door prefab without a renderer. */

[RequireComponent(typeof(SaveableEntity))]
public class DoorPressurePlatePuzzle : MonoBehaviour, ISaveable
{
    public Transform doorTransform;
    public Collider DoorCollider;

    public float delayBeforeOpen = .5f;
    public float distanceToMove = 3.45f;
    public float timeDuringOpening = .5f;
    public float timeDuringClosing = .3f;
    public float delayBeforeClose = 3.0f;

    // True will leave the door open after opening, false will close the door after delayBeforeClose.
    public bool stayOpen = true;

    private AudioSource DoorAudio;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;

    private Vector3 closedPosition;
    private Vector3 openedPosition;
    private float timeStartLerp;
    private float timeSinceStarted;
    private float doorOpeningComplete;
    private float doorClosingComplete;
    private bool doorOpening = false;
    private bool doorOpen = false;

    public bool trigger1 = false;
    public bool trigger2 = false;
    public bool trigger3 = false;
    public bool trigger4 = false;
    public bool trigger5 = false;
    public bool trigger6 = false;
    public bool trigger7 = false;
    public bool trigger8 = false;
    public bool trigger9 = false;
    public bool triggered = false;
    public int HeroXP;

    [System.Serializable]
    private struct DoorData
    {
        public bool doorOpen;
        public bool triggered;
    }

    void Start()
    {
        DoorAudio = GetComponent<AudioSource>();

        closedPosition = doorTransform.transform.localPosition;
        openedPosition = doorTransform.transform.localPosition + doorTransform.TransformDirection(Vector3.up) * distanceToMove;
  
        if (doorOpen)
            doorTransform.transform.localPosition = openedPosition;
    }

    public void TriggerEnter()
    {
       if (!doorOpen && !doorOpening)
            {
                StartCoroutine("OpenDoor");
            }
    }

    IEnumerator OpenDoor()
    {
        doorOpening = true; //opening motion started so we can track its progress later
        yield return new WaitForSeconds(delayBeforeOpen); //wait X seconds before opening the door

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

            doorTransform.transform.localPosition = Vector3.Lerp(closedPosition, openedPosition, doorOpeningComplete); //lerp from closedPosition to openedPosition with
                                                                                                  // doorOpeningComplete percentage
            yield return null; //until the following frame
        }

        DoorCollider.gameObject.SetActive(false); // turn the colider off so that you can walk through the door
        doorOpening = false;//opening door motion finished, so we can set this to false
        doorOpen = true;
        XPSystem.Instance.GainExp(HeroXP); //increase the player's experience by the amount in "HeroXP"

        if (stayOpen)
        { 
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(delayBeforeClose); //wait delayBeforeClose seconds before closing the door
            yield return StartCoroutine("CloseDoor");
        }
    }

    IEnumerator CloseDoor()
    {
        //automatically close the door after delayBeforeClose seconds

        DoorCollider.gameObject.SetActive(true); // turn the collider back on to block the doorway
        DoorAudio.PlayOneShot(DoorClose, 1f); //play the close sound once

        AudioManager.Instance.PlaySound2D("DoorClose"); // call the audiomanager closedoor sound

        //Lerp instead of plain Move function to track the progress of the motion
        timeStartLerp = Time.time; //save the time when the door motion starts
        doorClosingComplete = 0f; //percentage of progression of the motion. The fraction covered so far. Starting from 0.

        while (doorClosingComplete < 1f)
        {   
            timeSinceStarted = Time.time - timeStartLerp; //the time we used (in seconds) since we started the motion.

            doorClosingComplete = timeSinceStarted / timeDuringClosing; 

            doorTransform.transform.localPosition = Vector3.Lerp(openedPosition, closedPosition, doorClosingComplete); // go back to the closed position

            yield return null;
        }
        doorOpen = false; // close the door and make it so it can be opened again
    }


    #region Saving & Loading

    // Save data.
    public virtual object SaveState()
    {
        return new DoorData
        {
            // Store the current value of open for the door.

            doorOpen = doorOpen,
            triggered = triggered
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
        triggered = saveData.triggered;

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
