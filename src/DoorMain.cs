/*
 * Slides a pair of door leaves apart when the player, or an enemy whose EnemyAI has IQ set, enters
 * the trigger. Unless stayOpen is set, it slides them shut again after delayBeforeClose. Both
 * trigger handlers start OpenDoor only while doorOpen and doorOpening are false. OpenDoor chains
 * into CloseDoor, and doorOpen stays true until the close ends, so arrivals during the close are
 * ignored. Only doorOpen is saved, and LoadState must run before Start to place the leaves open.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class DoorMain : CollidableHeroAndEnemy, ISaveable
{
    public float delayBeforeOpen = 0.5f;
    public Transform doorTransformLeft;
    public Transform doorTransformRight;
    public Collider DoorCollider;

    private AudioSource DoorAudio;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;

    public float distanceToMove = 1.5f;
    public float timeDuringOpening = 0.5f;
    public float timeDuringClosing = 0.3f;
    public bool stayOpen;
    public float delayBeforeClose = 3f;
    private Vector3 closedPositionLeft;
    private Vector3 openedPositionLeft;
    private Vector3 closedPositionRight;
    private Vector3 openedPositionRight;
    private float timeStartLerp;
    private float timeSinceStarted;
    private float doorOpeningComplete;
    private float doorClosingComplete;
    private bool doorOpening;
    private bool doorOpen;

	private void Start()
	{
        DoorAudio = GetComponent<AudioSource>();
        closedPositionLeft = doorTransformLeft.transform.localPosition;
        // The left direction times a negative distance equals the left leaf's own right direction
        // times distanceToMove. Both leaves therefore move along their own right axis, 1.5 units
        // with the default.
        openedPositionLeft = doorTransformLeft.transform.localPosition + doorTransformLeft.TransformDirection(Vector3.left) * -distanceToMove;
        closedPositionRight = doorTransformRight.transform.localPosition;
        openedPositionRight = doorTransformRight.transform.localPosition + doorTransformRight.TransformDirection(Vector3.right) * distanceToMove;

        if (doorOpen)
        {
            doorTransformLeft.transform.localPosition = openedPositionLeft;
            doorTransformRight.transform.localPosition = openedPositionRight;
        }
	}

    protected override void TriggerEnter()
    {
	    if (!doorOpen && !doorOpening)
	    {
	        StartCoroutine("OpenDoor");
	    }
    }
    
    protected override void TriggerEnemyEnter(Collider t)
    {
	    // The first GetComponent result guards against a missing EnemyAI before IQ is read.
	    // Enemies without it, or with IQ false, never open the door.
	    if (t.CompareTag("Enemy") && t.gameObject.GetComponent<EnemyAI>() 
	                              && t.gameObject.GetComponent<EnemyAI>().IQ && !doorOpen
	                              && !doorOpening)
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

        // Lerp clamps the fraction to 0..1, so the last frame lands exactly open. For example,
        // with timeDuringOpening 0.5, after 0.25 s both leaves are halfway, 0.75 units each.
        while (doorOpeningComplete < 1)
        {
            timeSinceStarted = Time.time - timeStartLerp;

            doorOpeningComplete = timeSinceStarted / timeDuringOpening;

            doorTransformLeft.transform.localPosition = Vector3.Lerp(closedPositionLeft, openedPositionLeft, doorOpeningComplete);
            doorTransformRight.transform.localPosition = Vector3.Lerp(closedPositionRight, openedPositionRight, doorOpeningComplete);
            
            yield return null;
        }

        // The blocking collider goes off only after both leaves are fully open.
        DoorCollider.gameObject.SetActive(false);

        doorOpening = false;
        doorOpen = true;

        if (stayOpen)
        {
            // With stayOpen the coroutine ends here, and nothing in this class closes the door.
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(delayBeforeClose);

            yield return StartCoroutine("CloseDoor");
        }
    }

    private IEnumerator CloseDoor()
    {
	    DoorCollider.gameObject.SetActive(true);

        DoorAudio.PlayOneShot(DoorClose);
		// Both the door's own AudioSource clip and the 2D sound named DoorClose play.
		AudioManager.Instance.PlaySound2D("DoorClose");

	    timeStartLerp = Time.time;
        doorClosingComplete = 0;

        while (doorClosingComplete < 1)
        {
            timeSinceStarted = Time.time - timeStartLerp;

            doorClosingComplete = timeSinceStarted / timeDuringClosing;

            doorTransformLeft.transform.localPosition = Vector3.Lerp(openedPositionLeft, closedPositionLeft, doorClosingComplete);
            doorTransformRight.transform.localPosition = Vector3.Lerp(openedPositionRight, closedPositionRight, doorClosingComplete);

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
		    // The leaves are not moved here; Start places them using the loaded flag.
		    DoorCollider.gameObject.SetActive(false);
	    }
    }
    
    /// <summary>Returns whether or not this object [has changed since the last save].</summary>
    public bool NeedsToBeSaved()
    {
	    // This is always true, so the state is written on every save.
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
