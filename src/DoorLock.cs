/*
 * Opens or closes a pair of sliding door leaves when the player left-clicks either of two lock
 * colliders within DistanceToButton and the inventory check for this door's KeyType succeeds.
 * Update toggles between the OpenDoor and CloseDoor coroutines, which drive both leaves with one
 * shared fraction so they move in step. doorMoving is raised at the start of each coroutine and
 * lowered at its end, locking out clicks for the whole delay and slide. doorOpen chooses the next
 * direction. Only doorOpen is saved, and it must be loaded before Start for the leaves to be
 * placed open.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(SaveableEntity))]
public class DoorLock : MonoBehaviour, ISaveable
{
    public float delayBeforeOpen = 0.5f;
    public Transform doorTransformLeft;
    public Transform doorTransformRight;
    public Collider DoorCollider;
    public Collider KeyCollider1;
    public Collider KeyCollider2;
    private AudioSource DoorAudio;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;
    public float distanceToMove = 3.45f;
    public float timeDuringOpening = 0.5f;
    public float timeDuringClosing = 0.3f;
    private Vector3 closedPositionLeft;
    private Vector3 openedPositionLeft;
    private Vector3 closedPositionRight;
    private Vector3 openedPositionRight;
    private float timeStartLerp;
    private float timeSinceStarted;
    private float doorOpeningComplete;
    private float doorClosingComplete;
    private bool doorMoving;
    private bool doorOpen;
    private Camera cam;

    public float DistanceToButton = 5f;
    [Header("KeyType")] public KeyType Type = KeyType.CopperKey;

    /// <summary>
    /// slask takes ordinal 0, so each key's enum value equals its matching int constant below, e.g.
    /// RubyKey is 5. Update depends on this when it casts Type to int.
    /// </summary>
    public enum KeyType
    {
	    slask,
        GoldKey,
        SilverKey,
        CopperKey,
        SmaragdKey,
        RubyKey,
        SkullKey

    }
    public const int GoldKey = 1;
    public const int SilverKey = 2;
    public const int CopperKey = 3;
    public const int SmaragdKey = 4;
    public const int RubyKey = 5;
    public const int SkullKey = 6;
    private bool keySuccess = false;

    private void Start()
    {
        DoorAudio = GetComponent<AudioSource>();
        closedPositionLeft = doorTransformLeft.transform.localPosition;
        // The leaves part along local z: left goes to z minus distanceToMove and right to z plus
        // it. For example, both starting at z 0 with the default 3.45 end at -3.45 and 3.45.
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

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The ray runs from the main camera through the mouse position. Collider.Raycast tests
            // only the one collider it is called on, so nothing in between blocks the click.
            var ray = cam.ScreenPointToRay(Input.mousePosition);

            // Clicks are ignored while any UI element is selected in the current EventSystem.
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                {
                    RaycastHit hit;
                    if (KeyCollider1.Raycast(ray, out hit, DistanceToButton) && hit.transform.tag != "UI")
                    {
                        AudioManager.Instance.PlaySound2D("Key");

                        // The key sound has already played, so it is heard on success and failure
                        // alike. The enum goes in as its int ordinal.
                        keySuccess = InventoryManager.Instance.CheckItem((int)Type, true);
                        if (keySuccess)
                        {
                            // A click during the start delay or the slide of either coroutine does
                            // nothing to the leaves.
                            if (!doorMoving)
                            {
                                if (!doorOpen)
                                {
                                    StartCoroutine("OpenDoor");
                                }
                                else
                                {
                                    StartCoroutine("CloseDoor");
                                }
                            }
                        }
                        else

                        {
                            HeroText.Instance.hero("You need the right key to open this door", 0.5f);
                        }
                    }
                    else if (KeyCollider2.Raycast(ray, out hit, DistanceToButton))
                    {
                        // This branch is reached only if the first collider was missed or its hit
                        // transform is tagged UI. This collider has no tag check.
                        AudioManager.Instance.PlaySound2D("Key");
                        
                        keySuccess = InventoryManager.Instance.CheckItem((int)Type, true);
                        if (keySuccess)
                        {
                            if (!doorMoving)
                            {
                                if (!doorOpen)
                                {
                                    StartCoroutine("OpenDoor");
                                }
                                else
                                {
                                    StartCoroutine("CloseDoor");
                                }
                            }
                        }
                        else

                        {
                            HeroText.Instance.hero("You need the right key to open this door", 0.5f);
                        }
                    }
                }
            }
        }
    }
        
    private IEnumerator OpenDoor()
    {
	    doorMoving = true;

        yield return new WaitForSeconds(delayBeforeOpen);

        DoorAudio.PlayOneShot(DoorOpen);

	    timeStartLerp = Time.time;
        doorOpeningComplete = 0;

        // Both leaves share one fraction, and Lerp clamps it to 0..1, so the final frame lands
        // exactly open. For example, with timeDuringOpening 0.5, after 0.2 s the fraction is 0.4
        // and each leaf has moved 1.38 of its 3.45 units.
        while (doorOpeningComplete < 1)
        {
            timeSinceStarted = Time.time - timeStartLerp;

            doorOpeningComplete = timeSinceStarted / timeDuringOpening;

            doorTransformLeft.transform.localPosition = Vector3.Lerp(closedPositionLeft, openedPositionLeft, doorOpeningComplete);
            doorTransformRight.transform.localPosition = Vector3.Lerp(closedPositionRight, openedPositionRight, doorOpeningComplete);
            
            yield return null;
        }

        // The blocking collider goes off only after both leaves have reached open.
        DoorCollider.gameObject.SetActive(false);

	    doorMoving = false;
        doorOpen = true;
    }

    private IEnumerator CloseDoor()
    {
	    // The collider is active again before the delay, while the leaves are still apart.
	    DoorCollider.gameObject.SetActive(true);
	    doorMoving = true;

	    // Closing reuses delayBeforeOpen as its wait.
	    yield return new WaitForSeconds(delayBeforeOpen);

        DoorAudio.PlayOneShot(DoorClose);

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

	    doorMoving = false;
        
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
