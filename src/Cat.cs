/*
 * Plays a one-time scripted cat scene when the hero triggers it, then parks the cat far below the
 * level. TriggerEnter picks one of two coroutines by AnimSet. Both coroutines play Animator
 * states, a meow through AudioManager, and walks made by lerping between positions kept in the
 * shared fields. Activated is the only saved value, and LoadState uses it to hide an already-seen
 * cat at once instead of replaying the scene.
 */
using System;
using System.Collections;
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class Cat : CollidableHero, ISaveable
{
    [Header("Connect the Animator")]
    public Animator animator;
    /// <summary>
    /// Serialized, so it can be preset in the Inspector; once it is true, further triggers start
    /// nothing.
    /// </summary>
    [SerializeField] private bool Activated;

    public float distanceToMove = 4f;
    public float timeDuringMove = 3f;
    /// <summary>
    /// Off-level position where the cat is left at the end of each scene and after loading an
    /// activated state.
    /// </summary>
    private Vector3 blackHole = new Vector3(0, -100, 0);
    /// <summary>
    /// Selects the scene: 1 runs ActivateCat1 and 2 runs ActivateCat2. Any other value plays
    /// nothing but still marks the cat activated.
    /// </summary>
    public int AnimSet;

    private Vector3 startPosition;
    private Vector3 endPosition;
    /// <summary>
    /// Lerp bookkeeping shared by both coroutines; the Activated guard lets only one of them start
    /// per cat.
    /// </summary>
    private float timeStartLerp;
    private float timeSinceStarted;
    private float moveComplete;

    protected override void TriggerEnter()
    {
        if (!Activated)
        {
            if (AnimSet == 1)
            {
                StartCoroutine(ActivateCat1());
            }
            if (AnimSet == 2)
            {
                StartCoroutine(ActivateCat2());
            }
        }
        // Set outside the guard, so the flag is true after the first trigger whatever AnimSet
        // holds.
        Activated = true;
    }

    IEnumerator ActivateCat1()
    {
        startPosition = transform.position;
        // TransformDirection turns local right into world space, so the walk follows the cat's
        // facing; with the defaults the target is 4 units away.
        endPosition = transform.position + transform.TransformDirection(Vector3.right) * distanceToMove;

        timeStartLerp = Time.time;
        moveComplete = 0f;

        animator.Play("Cat-Walk");
        while (moveComplete < 1f)
        {
                //Calculate % complete
            timeSinceStarted = Time.time - timeStartLerp;
            // Vector3.Lerp clamps this fraction to 1, so the overshoot on the last frame lands
            // exactly on endPosition. With timeDuringMove 3, after 1.5 seconds the fraction is
            // 0.5.
            moveComplete = timeSinceStarted / timeDuringMove;

            //Perform the actual lerping.  Notice that the first two parameters will always be the same
            //throughout a single lerp-supported motion.
            transform.position = Vector3.Lerp(startPosition, endPosition, moveComplete);

            yield return null;
        }

        animator.Play("Cat-Sitting");
        yield return new WaitForSeconds(2);
        AudioManager.Instance.PlaySound2D("Meow");
        yield return new WaitForSeconds(2);
        animator.Play("Cat-Idle");
        yield return new WaitForSeconds(4);

        startPosition = transform.position;
        // The second walk is four times as long as the first.
        endPosition = transform.position + transform.TransformDirection(Vector3.right) * distanceToMove * 4;

        timeStartLerp = Time.time;
        moveComplete = 0f;

        animator.Play("Cat-Walk");
        while (moveComplete < 1f)
        {
            //Calculate % complete
            timeSinceStarted = Time.time - timeStartLerp;
            // Dividing the time by 4 as well keeps the speed equal to the first walk: the defaults
            // give 16 units over 12 seconds.
            moveComplete = timeSinceStarted / timeDuringMove/4;

            //Perform the actual lerping.  Notice that the first two parameters will always be the same
            //throughout a single lerp-supported motion.
            transform.position = Vector3.Lerp(startPosition, endPosition, moveComplete);

            yield return null;
        }

        transform.position = blackHole;

        yield return null;
    }

    IEnumerator ActivateCat2()
    {
        yield return new WaitForSeconds(2);
        AudioManager.Instance.PlaySound2D("Meow");
        yield return new WaitForSeconds(1);
        animator.Play("Cat-Idle");
        yield return new WaitForSeconds(2);

        startPosition = transform.position;
        // Walks along local forward for twice distanceToMove, which is 8 units over 3 seconds with
        // the defaults, twice the speed of the first scene's walk.
        endPosition = transform.position + transform.TransformDirection(Vector3.forward) * distanceToMove * 2;

        timeStartLerp = Time.time;
        moveComplete = 0f;

        animator.Play("Cat-Behind");
        while (moveComplete < 1f)
        {
            //Calculate % complete
            timeSinceStarted = Time.time - timeStartLerp;
            moveComplete = timeSinceStarted / timeDuringMove;

            //Perform the actual lerping.  Notice that the first two parameters will always be the same
            //throughout a single lerp-supported motion.
            transform.position = Vector3.Lerp(startPosition, endPosition, moveComplete);
            
            yield return null;
        }

        transform.position = blackHole;
        yield return null;
    }


    #region Save & Loading
    public object SaveState()
    {
        var state = new CatData()
        {
            Activated = Activated
        };
        return state;
    }

    public void LoadState(object state)
    {
        var saveState = (CatData) state;
        Activated = saveState.Activated;
        // An already-played cat goes straight to blackHole, the position the coroutines would have
        // left it at.
        if (Activated)
        {
            transform.position = blackHole;
        }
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
        var saveState = (CatData) state;
    }

    [Serializable]
    private struct CatData
    {
        public bool Activated;
    }
    #endregion
}
