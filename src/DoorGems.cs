/*
 * Opens a door once three wall sockets have each been filled from the inventory by clicking them.
 * On every left click, Update casts a ray from the main camera and tests it against the three
 * socket colliders. A hit on an empty socket asks InventoryManager about that socket's item; on
 * success it swaps the socket's texture, plays a sound and sets the socket's flag. After each
 * attempt, TryDoor starts the OpenDoor coroutine if all flags are set, which slides the door up,
 * hides its collider and grants HeroXP. The door and socket flags are saved and restored as a
 * DoorData struct, and Start redraws them.
 */
using SaveLoadSystem;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(SaveableEntity))]
public class DoorGems : MonoBehaviour, ISaveable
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

    /// <summary>
    /// Maximum ray length, in world units, for a click to reach a socket collider.
    /// </summary>
    public float DistanceToGem = 5f;

    public GameObject Gem1Wall;
    public GameObject Gem2Wall;
    public GameObject Gem3Wall;

    /// <summary>
    /// Read at indices 1, 3 and 5 for the filled sockets, so it needs at least six entries.
    /// </summary>
    public Texture[] Textures;
    private Renderer Gem1WallRenderer;
    private Renderer Gem2WallRenderer;
    private Renderer Gem3WallRenderer;

    public Collider Gem1Collider;
    public Collider Gem2Collider;
    public Collider Gem3Collider;

    private Camera cam;

    //Don't change variables under this point
    private Vector3 closedPosition;
    private Vector3 openedPosition;
    private float timeStartLerp;
    private float timeSinceStarted;
    private float doorOpeningComplete;
    private bool doorOpen;
    private bool Gem1;
    private bool Gem2;
    private bool Gem3;
    private bool keySuccess;
    public int HeroXP;
    void Start()
    {
        DoorAudio = GetComponent<AudioSource>();
        Gem1WallRenderer = Gem1Wall.GetComponent<Renderer>();
        Gem2WallRenderer = Gem2Wall.GetComponent<Renderer>();
        Gem3WallRenderer = Gem3Wall.GetComponent<Renderer>();

        //Setting up the lerp
        closedPosition = doorTransform.transform.localPosition;
        openedPosition = doorTransform.transform.localPosition + doorTransform.TransformDirection(Vector3.up) * distanceToMove;

        // Update builds its rays from this camera, so a main camera must exist when Start runs.
        cam = Camera.main;
        // Flags restored before Start take effect here: an open door is placed at once, and each
        // filled socket shows its filled texture.
        if (doorOpen)
        {
            doorTransform.transform.localPosition = openedPosition;
        }

        if (Gem1)
        {
            Gem1WallRenderer.material.mainTexture = Textures[1];
        }

        if (Gem2)
        {
            Gem2WallRenderer.material.mainTexture = Textures[3];
        }

        if (Gem3)
        {
            Gem3WallRenderer.material.mainTexture = Textures[5];
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            var ray = cam.ScreenPointToRay(Input.mousePosition);

            // A selected UI element blocks all socket checks for that click.
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                // A socket counts only if its own collider is hit within DistanceToGem and it is
                // still empty. A filled socket is skipped, so its item is not checked again.
                if (Gem1Collider.Raycast(ray, out var hit, DistanceToGem) && hit.transform.tag != "UI" && !Gem1)
                {
                    // Each socket asks for its own inventory item number, and this code only uses
                    // the returned bool.
                    keySuccess = InventoryManager.Instance.CheckItem(148, true);
                    if (keySuccess)
                    {
                        HeroText.Instance.hero("It fits perfectly",.5f);
                        Gem1WallRenderer.material.mainTexture = Textures[1];
                        AudioManager.Instance.PlaySound2D("Button");
                        Gem1 = true;
                    }
                    else
                    {
                        HeroText.Instance.hero("You need to find something that fits in the hole",.5f);
                    }

                    // TryDoor is also called after a failed attempt, but it opens nothing until
                    // all three flags are true.
                    TryDoor();
                }

                // The three checks are independent, so a ray that passes through overlapping
                // socket colliders can try several sockets in one click.
                if (Gem2Collider.Raycast(ray, out hit, DistanceToGem) && hit.transform.tag != "UI" && !Gem2)
                {
                    keySuccess = InventoryManager.Instance.CheckItem(149, true);
                    if (keySuccess)
                    {
                        HeroText.Instance.hero("It fits perfectly",.5f);
                        Gem2WallRenderer.material.mainTexture = Textures[3];
                        AudioManager.Instance.PlaySound2D("Button");
                        Gem2 = true;
                    }
                    else
                    {
                        HeroText.Instance.hero("You need to find something that fits in the hole",.5f);
                    }

                    TryDoor();
                }

                if (Gem3Collider.Raycast(ray, out hit, DistanceToGem) && hit.transform.tag != "UI" && !Gem3)
                {
                    keySuccess = InventoryManager.Instance.CheckItem(150, true);
                    if (keySuccess)
                    {
                        HeroText.Instance.hero("It fits perfectly",.5f);
                        Gem3WallRenderer.material.mainTexture = Textures[5];
                        AudioManager.Instance.PlaySound2D("Button");
                        Gem3 = true;
                    }
                    else
                    {
                        HeroText.Instance.hero("You need to find something that fits in the hole",.5f);
                    }

                    TryDoor();
                }
            }
        }
    }

    void TryDoor()
    {
        if (Gem1 && Gem2 && Gem3 && !doorOpen)
        {
            StartCoroutine("OpenDoor");
        }
    }

    IEnumerator OpenDoor()
    {
        yield return new WaitForSeconds(delayBeforeOpen);
        DoorAudio.PlayOneShot(DoorOpen);

        //Lerping the door
        timeStartLerp = Time.time;
        doorOpeningComplete = 0f;
        // Progress is time since the start over timeDuringOpening; with 0.5 seconds it reaches 0.6
        // at 0.3 seconds. Lerp clamps it at 1, so the last step lands exactly on openedPosition.
        while (doorOpeningComplete < 1f)
        {
            timeSinceStarted = Time.time - timeStartLerp;
            doorOpeningComplete = timeSinceStarted / timeDuringOpening;

            doorTransform.transform.localPosition =
                Vector3.Lerp(closedPosition, openedPosition, doorOpeningComplete);

            yield return null;
        }

        // This class has no closing path, so once the collider is turned off here it stays off,
        // and XP is granted once per opening.
        DoorCollider.gameObject.SetActive(false);
        doorOpen = true;
        XPSystem.Instance.GainExp(HeroXP);
    }


    /// <summary>
    /// Captures the door flag and the three socket flags, so a reload keeps the placed gems and the
    /// open door.
    /// </summary>
    public object SaveState()
    {
        DoorData data = new DoorData
        {
            doorOpen = doorOpen,
            Gem1 = Gem1,
            Gem2 = Gem2,
            Gem3 = Gem3
        };
        return data;
    }

    public void LoadState(object state)
    {
        DoorData doorstate = (DoorData)state;
        // Restoring doorOpen hides the collider at once, while the door's position and the socket
        // textures are only updated in Start.
        doorOpen = doorstate.doorOpen;
        if (doorOpen)
        {
            DoorCollider.gameObject.SetActive(false);
        }

        Gem1 = doorstate.Gem1;
        Gem2 = doorstate.Gem2;
        Gem3 = doorstate.Gem3;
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
        public bool Gem1;
        public bool Gem2;
        public bool Gem3;
    }
}
