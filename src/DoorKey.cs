/*
 * Opens or closes a sliding door when the player left-clicks either of two lock colliders within
 * DistanceToButton and the inventory check for this door's KeyType succeeds. Update does the click
 * test and chooses OpenDoor or CloseDoor. doorMoving, raised at the very start of either
 * coroutine, blocks further clicks until the slide ends, and doorOpen decides which way the next
 * click goes. Only doorOpen is saved, and LoadState has to run before Start for the door to be
 * placed open.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(SaveableEntity))]
public class DoorKey : MonoBehaviour, ISaveable
{
    public float delayBeforeOpen = 0.5f;
    public Transform doorTransform;
    public Collider DoorCollider;
    public Collider KeyCollider1;
    public Collider KeyCollider2;
    private AudioSource DoorAudio;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;

    public float distanceToMove = 3.45f;
    public float timeDuringOpening = 0.5f;
    public float timeDuringClosing = 0.3f;
    private Vector3 closedPosition;
    private Vector3 openedPosition;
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
    /// CopperKey is 3. The int cast in Update depends on this order.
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
        closedPosition = doorTransform.transform.localPosition;
        openedPosition = doorTransform.transform.localPosition + doorTransform.TransformDirection(Vector3.up) * distanceToMove;
	    cam = Camera.main;
        if (doorOpen)
        {
            doorTransform.transform.localPosition = openedPosition;
        }
	}

    void Update()
    {
	    if (Input.GetMouseButtonDown(0))
	    {
		    // The ray runs from the main camera through the mouse position. Collider.Raycast tests
		    // only that one collider, so other geometry in between does not block the click.
		    var ray = cam.ScreenPointToRay(Input.mousePosition);

		    // Clicks are ignored while any UI element is selected in the current EventSystem.
		    if (EventSystem.current.currentSelectedGameObject == null)
		    {
			    {
				    RaycastHit hit;
				    if (KeyCollider1.Raycast(ray, out hit, DistanceToButton) && hit.transform.tag != "UI")
				    {
					    AudioManager.Instance.PlaySound2D("Key");

					    // The key sound has already played, so it is heard whether or not the
					    // check succeeds. The enum is passed as its int ordinal.
					    keySuccess = InventoryManager.Instance.CheckItem((int) Type, true);
					    if (keySuccess)
					    {
						    // A click while the door moves, including during its start delay, does
						    // nothing to the door.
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
					    // This branch is reached only when the first collider was missed or its
					    // hit transform is tagged UI. The second collider has no tag check.
					    AudioManager.Instance.PlaySound2D("Key");

					    keySuccess = InventoryManager.Instance.CheckItem((int) Type, true);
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

        while (doorOpeningComplete < 1)
        {
            timeSinceStarted = Time.time - timeStartLerp;

            doorOpeningComplete = timeSinceStarted / timeDuringOpening;

            doorTransform.transform.localPosition = Vector3.Lerp(closedPosition, openedPosition, doorOpeningComplete);

            yield return null;
        }

        DoorCollider.gameObject.SetActive(false);

	    doorMoving = false;
        doorOpen = true;
    }

    private IEnumerator CloseDoor()
    {
	    // The blocking collider returns before the delay, so the doorway is blocked while the door
	    // still looks open.
	    DoorCollider.gameObject.SetActive(true);
	    doorMoving = true;

	    // Closing reuses delayBeforeOpen; there is no separate closing delay.
	    yield return new WaitForSeconds(delayBeforeOpen);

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
		    // The door is not moved here; Start places it using the loaded flag.
		    DoorCollider.gameObject.SetActive(false);
	    }
    }
    
    /// <summary>Returns whether or not this object [has changed since the last save].</summary>
    public bool NeedsToBeSaved()
    {
	    // This is always true, so the door's state is written on every save.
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
