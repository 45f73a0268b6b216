/*
 * Lowers a wall when the player clicks a hidden button, and saves whether the wall has moved.
 * Update raycasts the click against ButtonCollider1 within DistanceToButton, swaps the button
 * texture and starts MoveWall. MoveWall waits, slides the wall down over timeDuringMoving seconds,
 * shakes the camera and restores the texture. The save system stores wallMoved, and Start snaps a
 * wall that has already moved to its lowered position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class MovingWall : MonoBehaviour, ISaveable
{
    public Transform wallTransform;
    public float delayBeforeMove = 1;
    public float distanceToMove = 4;
    public float timeDuringMoving = 3;

    public GameObject HiddenButtonWall;
    public Texture[] Textures;
    private Renderer HiddenButtonRenderer;

    Camera cam;
    public Collider ButtonCollider1;
    public float DistanceToButton = 4f;

    Vector3 startPosition;
    Vector3 endPosition;

    float timeStartLerp;
    float timeSinceStarted;
    float wallOpeningComplete;

    bool wallMoved;

    void Start()
    {
        startPosition = wallTransform.transform.localPosition;
        // Down is taken in world space and added to the local position. An unrotated wall at local
        // y 0 with distanceToMove 4 ends at y -4.
        endPosition = wallTransform.transform.localPosition + (wallTransform.TransformDirection(Vector3.down) * distanceToMove);
        HiddenButtonRenderer = HiddenButtonWall.GetComponent<Renderer>();
        cam = Camera.main;

        // This applies only if LoadState has set wallMoved before Start runs.
        if (wallMoved == true) //revert moving wall to final position
        {
            wallTransform.transform.localPosition = endPosition;
        }
    }

    void Update()
    {
        // Clicks are ignored while a UI element is selected, and once the wall has moved.
        if (Input.GetMouseButtonDown(0) && !wallMoved && EventSystem.current.currentSelectedGameObject == null)
        {
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);

            if (ButtonCollider1.Raycast(ray, out RaycastHit hit, DistanceToButton))
            {
                HiddenButtonRenderer.material.mainTexture = Textures[1];
                AudioManager.Instance.PlaySound2D("Button");
                StartCoroutine("MoveWall");
                // The flag is set at the click, before the move finishes. Further clicks are
                // ignored, and a save taken during the move records the wall as moved.
                wallMoved = true;

            }
        }
    }

    IEnumerator MoveWall()
    {
        yield return new WaitForSeconds(delayBeforeMove);
        AudioManager.Instance.PlaySound2D("MovingWall");

        timeStartLerp = Time.time;
        wallOpeningComplete = 0;

        while (wallOpeningComplete < 1.0f)
        {
            timeSinceStarted = Time.time - timeStartLerp;
            wallOpeningComplete = timeSinceStarted / timeDuringMoving;
            wallTransform.transform.localPosition = Vector3.Lerp(startPosition, endPosition, wallOpeningComplete);
            yield return null;
        }
        Shaker.Instance.Shake(0.5f, 0.03f);
        // Textures[1] marks the pressed button while the wall moves; Textures[0] is put back once
        // it stops.
        HiddenButtonRenderer.material.mainTexture = Textures[0];
    }

    [System.Serializable]
    struct MovingWallData
    {
        public bool wallMoved;
    }

    public object SaveState()
    {
        var state = new MovingWallData()
        {
            wallMoved = wallMoved,
        };

        return state;
    }

    public void LoadState(object state)
    {
        var loadedData = (MovingWallData)state;
        wallMoved = loadedData.wallMoved;
    }

    public bool NeedsToBeSaved()
    {
        return true;
    }

    public bool NeedsReinstantiation()
    {
        return false;
    }

    public void GotAddedAsChild(GameObject obj, GameObject hisParent) { }
    public void PostInstantiation(object state)
    {
        var loadedData = (MovingWallData)state;
    }
}
