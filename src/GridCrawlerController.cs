/*
 * Moves the hero on the grid: one tile forward, back, left or right, or a 90 degree turn, each
 * over a short time. A wall or an enemy in the way stops a step unless no-clip is on. Input
 * does nothing while the GameManager freezes it, while the controller is locked by a teleport or
 * during a move. Holding the right mouse button looks around with the camera.
 */
using System.Collections;
using UnityEngine;

public class GridCrawlerController : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites Instance without a duplicate check, so the last controller to wake wins.
    /// </summary>
    public static GridCrawlerController Instance;

    [Header("Connect the rig")]
    public Transform head;
    public Transform cameraTransform;
    public MapDraw mapDraw;

    [Header("Movement")]
    public float stepSize = 4f;
    public float timeDuringStep = 0.3f;
    public float timeDuringTurn = 0.2f;
    public float bobHeight = 0.1f;

    [Header("Free look")]
    public float lookRangeX = 60f;
    public float lookRangeY = 90f;

    /// <summary>
    /// Update takes no movement input while this is true, so the hero cannot step while looking
    /// around.
    /// </summary>
    public bool freeLookActive;

    private bool locked;
    private bool moving;
    /// <summary>
    /// This is the head's rest position, captured in Start. The bob offsets from it, and each step
    /// resets the head to it.
    /// </summary>
    private Vector3 headPosition;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        headPosition = head.localPosition;
        // The starting tile is reported to the map before any step is taken.
        CheckMapTile();
    }

    void Update()
    {
        // FreeLook runs before the guard, so looking around still works while moving or locked.
        FreeLook();

        if (locked || moving || freeLookActive || GameManager.Instance.freezePlayerInput)
        {
            return;
        }

        // Only one action starts per frame, in order of priority: forward, back, left, right, then
        // the turns. GetKey reads a held key, so holding it starts a new step each time the last
        // one ends.
        if (KeyBindingManager.GetKey(KeyAction.forward)) MoveForward();
        else if (KeyBindingManager.GetKey(KeyAction.back)) MoveBack();
        else if (KeyBindingManager.GetKey(KeyAction.left)) MoveLeft();
        else if (KeyBindingManager.GetKey(KeyAction.right)) MoveRight();
        else if (KeyBindingManager.GetKey(KeyAction.turnLeft)) TurnLeft();
        else if (KeyBindingManager.GetKey(KeyAction.turnRight)) TurnRight();
    }

    public void MoveForward() { Step(transform.forward); }
    public void MoveBack() { Step(-transform.forward); }
    public void MoveLeft() { Step(-transform.right); }
    public void MoveRight() { Step(transform.right); }
    public void TurnLeft() { Turn(-90f); }
    public void TurnRight() { Turn(90f); }

    public void SetLocked()
    {
        locked = true;
    }

    public void SetIdle()
    {
        locked = false;
    }

    public void CheckMapTile()
    {
        mapDraw.CheckMapTile();
    }

    void Step(Vector3 direction)
    {
        // The public Move and Turn methods can be called from outside Update, so the guard is
        // checked again here.
        if (!CanAct())
        {
            return;
        }

        // The ray reaches exactly one step ahead. Only colliders tagged Wall or Enemy block the
        // step.
        if (!GameManager.Instance.noClip && Physics.Raycast(transform.position, direction, out RaycastHit hit, stepSize) && (hit.transform.CompareTag("Wall") || hit.transform.CompareTag("Enemy")))
        {
            AudioManager.Instance.PlaySound2D("WallBump");
            return;
        }
        // The target is fixed at the start. Example: from (0,0,0) facing +z, a stepSize of 4 gives
        // (0,0,4).
        StartCoroutine(MoveHero(transform.position + direction * stepSize));
    }

    void Turn(float angle)
    {
        if (CanAct())
        {
            StartCoroutine(TurnHero(angle));
        }
    }

    bool CanAct()
    {
        return !locked && !moving && !GameManager.Instance.freezePlayerInput;
    }

    IEnumerator MoveHero(Vector3 endPosition)
    {
        // This flag is set before the first yield, so Update and CanAct refuse new input from the
        // next frame on.
        moving = true;
        Vector3 startPosition = transform.position;
        // Haste shortens the step. For example, 0.3 s with a HasteValue of 2 gives 0.15 s.
        float duration = timeDuringStep / HeroCastSpell.Instance.HasteValue;
        float timeStartLerp = Time.time;
        float stepComplete = 0f;

        while (stepComplete < 1f)
        {
            stepComplete = (Time.time - timeStartLerp) / duration;
            // Vector3.Lerp clamps its factor, so an overshoot on the last frame lands exactly on
            // endPosition. The bob rises along sin(t·π): 0 at both ends, bobHeight at the
            // midpoint.
            transform.position = Vector3.Lerp(startPosition, endPosition, stepComplete);
            if (GameManager.Instance.bobEnabled)
            {
                head.localPosition = headPosition + Vector3.up * Mathf.Sin(Mathf.Clamp01(stepComplete) * Mathf.PI) * bobHeight;
            }
            yield return null;
        }
        // The head is reset in case bobbing was switched off mid-step or the last frame left an
        // offset.
        head.localPosition = headPosition;

        AudioManager.Instance.PlaySound2D("Step");
        // The sound, move count, footprints and map tile are updated only on arrival. Clearing
        // moving last keeps the next step from starting before this work is done.
        HealthSystem.Instance.UpdateMoves(1);
        FootPrints.Instance.MagicFootPrints(gameObject);
        CheckMapTile();
        moving = false;
    }

    IEnumerator TurnHero(float angle)
    {
        moving = true;
        Quaternion startRotation = transform.rotation;
        // The turn is relative to the current facing, so -90 turns left whatever the start.
        Quaternion endRotation = startRotation * Quaternion.Euler(0f, angle, 0f);
        float duration = timeDuringTurn / HeroCastSpell.Instance.HasteValue;
        float timeStartLerp = Time.time;
        float turnComplete = 0f;

        while (turnComplete < 1f)
        {
            turnComplete = (Time.time - timeStartLerp) / duration;
            transform.rotation = Quaternion.Lerp(startRotation, endRotation, turnComplete);
            yield return null;
        }
        // The yaw snaps to a multiple of 90 to remove drift. For example, 89.7 rounds to 90, and
        // 359.8 rounds to 360, which % 360 makes 0.
        transform.eulerAngles = new Vector3(0f, Mathf.Round(transform.eulerAngles.y / 90f) * 90f % 360f, 0f);

        // CardinalPoints gets the snapped rotation, not the interpolated one.
        CardinalPoints.Instance.NewDirection(transform);
        moving = false;
    }

    // While the right mouse button is held the camera turns toward the pointer; letting go looks
    // straight ahead again.
    void FreeLook()
    {
        if (Input.GetMouseButton(1) && !GameManager.Instance.freezePlayerInput)
        {
            freeLookActive = true;
            // The pointer at screen centre gives 0 on both axes. At the top edge, x = 0.5×-60 =
            // -30; at the right edge, y = 0.5×90 = 45.
            float x = (Input.mousePosition.y / Screen.height - 0.5f) * -lookRangeX;
            float y = (Input.mousePosition.x / Screen.width - 0.5f) * lookRangeY;
            cameraTransform.localEulerAngles = new Vector3(x, y, 0f);
        }
        else if (freeLookActive)
        {
            freeLookActive = false;
            // The camera is reset only once, on the frame the button is released, so it does not
            // overwrite the camera on every frame.
            cameraTransform.localEulerAngles = Vector3.zero;
        }
    }
}
