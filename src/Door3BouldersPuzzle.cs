/*
 * Slides a door up along its own up axis when told that all three pressure plates are held, and
 * can slide it back down. TriggerEnter and TriggerExit are the entry points, called by the plate
 * scripts. Each starts a coroutine that moves doorTransform between two positions cached in Start,
 * switches the blocking collider and plays audio; opening also grants HeroXP. The doorOpening and
 * doorOpen flags keep moves from overlapping, and doorOpen and triggered pass through the save
 * system as a DoorData struct.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class Door3BouldersPuzzle : MonoBehaviour, ISaveable
{
    public Transform doorTransform;
    public Collider DoorCollider;
    private AudioSource DoorAudio;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;
    //Variables that can be modified
    public float delayBeforeOpen = 0.5f;
    public float distanceToMove = 3.45f;
    public float timeDuringOpening = 0.5f;
    public float timeDuringClosing = 0.3f;
    public float delayBeforeClose = 3f;

    public bool stayOpen = true;

    //Don't change variables under this point
    private Vector3 closedPosition;
    private Vector3 openedPosition;
    private float timeStartLerp;
    private float timeSinceStarted;
    private float doorOpeningComplete;
    private float doorClosingComplete;
    private bool doorOpening;
    private bool doorOpen;

    public bool trigger1;
    public bool trigger2;
    public bool trigger3;

    public bool triggered;
    public int HeroXP;

    void Start()
    {
        DoorAudio = GetComponent<AudioSource>();

        //Setting up the lerp
        closedPosition = doorTransform.transform.localPosition;
        // The open position lies distanceToMove units along the door's up direction from the
        // closed spot, so with the default 3.45 the door rises 3.45 units.
        openedPosition = doorTransform.transform.localPosition +
                         doorTransform.TransformDirection(Vector3.up) * distanceToMove;

        // If doorOpen is already true when Start runs, for example from a restored state, the door
        // is placed at the open position without animating.
        if (doorOpen)
        {
            doorTransform.transform.localPosition = openedPosition;
        }
    }

    public void TriggerEnter()
    {
        // doorOpening covers both the delay and the slide, so repeated calls while plates flicker
        // start only one opening.
        if (!doorOpen && !doorOpening)
        {
            StartCoroutine("OpenDoor");
        }
    }

    public void TriggerExit()
    {
        // doorOpen only turns true after the slide ends, so a plate released mid-opening does not
        // start a close.
        if (doorOpen)
        {
            StartCoroutine("CloseDoor");
        }
    }

    IEnumerator OpenDoor()
    {
        doorOpening = true;
        yield return new WaitForSeconds(delayBeforeOpen);
        DoorAudio.PlayOneShot(DoorOpen);

        //Lerping the door
        timeStartLerp = Time.time;
        doorOpeningComplete = 0f;
        // Progress is elapsed time over timeDuringOpening. With 0.5 seconds, after 0.25 seconds it
        // is 0.5 and the door is halfway up. Lerp clamps values above 1, so the last frame lands
        // exactly on openedPosition.
        while (doorOpeningComplete < 1f)
        {
            timeSinceStarted = Time.time - timeStartLerp;
            doorOpeningComplete = timeSinceStarted / timeDuringOpening;

            doorTransform.transform.localPosition =
                Vector3.Lerp(closedPosition, openedPosition, doorOpeningComplete);

            yield return null;
        }

        // The blocking collider is only disabled once the slide has finished.
        DoorCollider.gameObject.SetActive(false);
        doorOpening = false;
        doorOpen = true;
        XPSystem.Instance.GainExp(HeroXP);

        //Delaying the door close
        if (stayOpen)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(delayBeforeClose);
            // When stayOpen is false, the door closes itself after delayBeforeClose seconds, and
            // this coroutine waits for CloseDoor to finish.
            yield return StartCoroutine("CloseDoor");
        }
    }

    IEnumerator CloseDoor()
    {
        // The collider comes back at the start of the close, so the passage is blocked while the
        // door is still moving down.
        DoorCollider.gameObject.SetActive(true);
        DoorAudio.PlayOneShot(DoorClose);
        AudioManager.Instance.PlaySound2D("DoorClose");

        timeStartLerp = Time.time;
        doorClosingComplete = 0f;
        while (doorClosingComplete < 1f)
        {
            timeSinceStarted = Time.time - timeStartLerp;
            doorClosingComplete = timeSinceStarted / timeDuringClosing;

            doorTransform.transform.localPosition =
                Vector3.Lerp(openedPosition, closedPosition, doorClosingComplete);

            yield return null;
        }

        // Until this point doorOpen stays true, so TriggerEnter ignores plate activity while the
        // door is closing.
        doorOpen = false;
    }

    public object SaveState()
    {
        DoorData data = new DoorData
        {
            doorOpen = doorOpen,
            triggered = triggered
        };
        return data;
    }

    public void LoadState(object state)
    {
        DoorData doorstate = (DoorData)state;
        // Restoring doorOpen also hides the collider at once, but the door's position is only set
        // in Start.
        doorOpen = doorstate.doorOpen;
        if (doorOpen)
        {
            DoorCollider.gameObject.SetActive(false);
        }

        triggered = doorstate.triggered;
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
        DoorData doorstate = (DoorData)state;
    }


    [System.Serializable]
    private struct DoorData
    {
        public bool doorOpen;
        public bool triggered;
    }
}
