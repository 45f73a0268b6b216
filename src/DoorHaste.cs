/*
 * Slides a single door open along its own up direction after delayBeforeOpen once the player
 * enters its trigger. Unless stayOpen is set, it then waits delayBeforeClose and slides the door
 * shut again. TriggerEnter starts OpenDoor, and OpenDoor chains into CloseDoor. They share the
 * doorOpen and doorOpening flags that gate new triggers. Only doorOpen is saved, and LoadState
 * must run before Start for the door to be placed open.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class DoorHaste : CollidableHero, ISaveable
{
    public float delayBeforeOpen = 0.5f;
    public Transform doorTransform;
    public Collider DoorCollider;

    private AudioSource DoorAudio;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;

    public float distanceToMove = 3.45f;
    public float timeDuringOpening = 0.5f;
    public float timeDuringClosing = 0.3f;
    public bool stayOpen;
    public float delayBeforeClose = 3f;
    private Vector3 closedPosition;
    private Vector3 openedPosition;
    private float timeStartLerp;
    private float timeSinceStarted;
    private float doorOpeningComplete;
    private float doorClosingComplete;
    private bool doorOpening;
    private bool doorOpen;

	private void Start()
	{
        DoorAudio = GetComponent<AudioSource>();
        closedPosition = doorTransform.transform.localPosition;
        // The open position is the closed local position plus distanceToMove along the door's up
        // direction, so with the default 3.45 the door rises 3.45 units.
        openedPosition = doorTransform.transform.localPosition + doorTransform.TransformDirection(Vector3.up) * distanceToMove;

        // This is true here only if LoadState has already set the flag; a fresh door starts
        // closed.
        if (doorOpen)
        {
            doorTransform.transform.localPosition = openedPosition;
        }
	}

    protected override void TriggerEnter()
    {
	    if (!doorOpen && !doorOpening)
	    {
	        StartCoroutine("OpenDoor");
	    }
    }

    private IEnumerator OpenDoor()
    {
        doorOpening = true;
        yield return new WaitForSeconds(delayBeforeOpen);

        DoorAudio.PlayOneShot(DoorOpen);

	    timeStartLerp = Time.time;
        doorOpeningComplete = 0;

        // Vector3.Lerp clamps its fraction to 0..1, so the last frame, whose fraction passes 1,
        // lands exactly on openedPosition. For example, with timeDuringOpening 0.5, after 0.25 s
        // the fraction is 0.5 and the door is halfway up.
        while (doorOpeningComplete < 1)
        {
            timeSinceStarted = Time.time - timeStartLerp;

            doorOpeningComplete = timeSinceStarted / timeDuringOpening;

            doorTransform.transform.localPosition = Vector3.Lerp(closedPosition, openedPosition, doorOpeningComplete);

            yield return null;
        }

        // The blocking collider is switched off only once the slide has fully finished.
        DoorCollider.gameObject.SetActive(false);

        doorOpening = false;
        doorOpen = true;

        if (stayOpen)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(delayBeforeClose);

            // doorOpen stays true through the whole close, so TriggerEnter ignores the player
            // until CloseDoor ends.
            yield return StartCoroutine("CloseDoor");
        }
    }

    private IEnumerator CloseDoor()
    {
	    // The blocking collider comes back before the door has moved at all.
	    DoorCollider.gameObject.SetActive(true);

        DoorAudio.PlayOneShot(DoorClose);

	    timeStartLerp = Time.time;
        doorClosingComplete = 0;

        while (doorClosingComplete < 1)
        {
            timeSinceStarted = Time.time - timeStartLerp;

            doorClosingComplete = timeSinceStarted / timeDuringClosing;

            doorTransform.transform.localPosition = Vector3.Lerp(openedPosition, closedPosition, doorClosingComplete);

            yield return null;
        }

	    doorOpen = false;
    }

    [System.Serializable]
    private struct DoorData
    {
	    public bool doorOpen;
    }


    public virtual object SaveState()
    {
	    return new DoorData
	           {
		           doorOpen = doorOpen
	           };
    }

    public virtual void LoadState(object state)
    {
	    var data = (DoorData)state;
	    doorOpen = data.doorOpen;
	    if (doorOpen)
	    {
		    DoorCollider.gameObject.SetActive(false);
	    }
    }

    /// <summary>Returns whether or not this object [has changed since the last save].</summary>
    public bool NeedsToBeSaved()
    {
	    return true;
    }

    /// <summary>If true, the gameObject will be destroyed (if isn't already) and a new one will be instantiated using the serialized data.</summary>
    public bool NeedsReinstantiation() { return false; }

    public void GotAddedAsChild(GameObject obj, GameObject hisParent)
    {
    }

    public void PostInstantiation(object state)
    {
	    var data = (DoorData) state;
    }

}
