/*
 * Runs a sliding door opened by boulders, with the boulders reported by Door1BouldersTrigger
 * children calling TriggerEnter and TriggerExit. OpenDoor waits delayBeforeOpen, then lerps the
 * door from closedPosition to openedPosition over timeDuringOpening. It then disables the blocking
 * collider and awards HeroXP. If stayOpen is false, it closes again after delayBeforeClose.
 * CloseDoor re-enables the collider first, then lerps back. doorOpening and doorOpen together
 * block overlapping runs. SaveState and LoadState persist doorOpen and triggered.
 */
using SaveLoadSystem;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class Door1BouldersPuzzle : MonoBehaviour, ISaveable
{
    public Transform doorTransform;
    public Collider DoorCollider;
    /// <summary>
    /// Filled in Start from the same GameObject, so an AudioSource must be attached there.
    /// </summary>
    private AudioSource DoorAudio;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;

    private Vector3 closedPosition;
    private Vector3 openedPosition;

    private float timeStartLerp, timeSinceStarted;
    private float doorOpeningComplete;
    private float doorClosingComplete;

    public float delayBeforeOpen = .5f;
    public float distanceToMove = 3.45f;
    public float timeDuringOpening = .5f;
    public float timeDuringClosing = .3f;
    public float delayBeforeClose = 3;

    private bool doorOpening;
    private bool doorOpen;
    public bool stayOpen = true;
    public bool trigger1;
    public bool triggered;
    public int HeroXP;

    private void Start()
    {
        DoorAudio = GetComponent<AudioSource>();

        closedPosition = doorTransform.transform.localPosition;
        // The offset is the door's up axis in world space times distanceToMove, added to its local
        // position. With up along world Y and closed at (0,0,0), the open position is (0,3.45,0).
        openedPosition = doorTransform.transform.localPosition + (doorTransform.TransformDirection(Vector3.up) * distanceToMove);

        // If doorOpen is already true when Start runs, the door is placed open without animating.
        if (doorOpen)
        {
            doorTransform.transform.localPosition = openedPosition;
        }
    }

    public void TriggerEnter()
    {
        // doorOpening blocks a second OpenDoor during the opening delay or the lerp.
        if (!doorOpen && !doorOpening)
        {
            StartCoroutine("OpenDoor");
        }
    }

    public void TriggerExit()
    {
        // Only a fully open door closes. During opening, doorOpen is still false, so an exit then
        // is ignored.
        if (doorOpen)
        {
            StartCoroutine("CloseDoor");
        }
    }

    private IEnumerator OpenDoor()
    {
        doorOpening = true;
        yield return new WaitForSeconds(delayBeforeOpen);
        DoorAudio.PlayOneShot(DoorOpen, 1f);
        timeStartLerp = Time.time;
        doorOpeningComplete = 0;

        while (doorOpeningComplete < 1)
        {
            timeSinceStarted = Time.time - timeStartLerp;
            // Progress is elapsed time over duration. With timeDuringOpening 0.5, 0.25 s in gives
            // 0.5 (halfway). Vector3.Lerp clamps t, so the last frame lands exactly on
            // openedPosition.
            doorOpeningComplete = timeSinceStarted / timeDuringOpening;
            doorTransform.transform.localPosition = Vector3.Lerp(closedPosition, openedPosition, doorOpeningComplete);
            yield return null;
        }
        // The blocking collider is removed only once the door has fully risen.
        DoorCollider.gameObject.SetActive(false);
        doorOpening = false;
        doorOpen = true;
        // XP is granted each time an opening completes.
        XPSystem.Instance.GainExp(HeroXP);

        if (!stayOpen)
        {
            yield return new WaitForSeconds(delayBeforeClose);
            // Yielding the nested coroutine keeps OpenDoor running until the close finishes.
            yield return StartCoroutine("CloseDoor");
        }
        else
        {
            yield return null;
        }

    }

    private IEnumerator CloseDoor()
    {
        // The collider is restored before the door moves, so the path is blocked for the whole
        // close.
        DoorCollider.gameObject.SetActive(true);
        DoorAudio.PlayOneShot(DoorClose, 1.0f);
        AudioManager.Instance.PlaySound2D("DoorClose");
        timeStartLerp = Time.time;
        doorClosingComplete = 0;

        while (doorClosingComplete < 1)
        {
            timeSinceStarted = Time.time - timeStartLerp;
            doorClosingComplete = timeSinceStarted / timeDuringClosing;
            doorTransform.transform.localPosition = Vector3.Lerp(openedPosition, closedPosition, doorClosingComplete);
            yield return null;
        }
        // doorOpen stays true until here, so TriggerEnter is refused while the door is closing.
        doorOpen = false;
    }

    [System.Serializable]
    private struct DoorData
    {
        public bool doorOpen;
        public bool triggered;
    }

    public virtual object SaveState()
    {
        return new DoorData()
        {
            doorOpen = doorOpen,
            triggered = triggered,
        };
    }

    public virtual void LoadState(object state)
    {
        var data = (DoorData)state;
        doorOpen = data.doorOpen;
        if (doorOpen)
        {
            // Only the collider is handled here. The door's position comes from the doorOpen check
            // in Start.
            DoorCollider.gameObject.SetActive(false);
        }
        triggered = data.triggered;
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
        var data = (DoorData)state;
    }
}
