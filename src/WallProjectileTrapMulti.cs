/*
 * Wall trap that fires projectiles from projectilePoint while active. Trigger volumes call
 * TriggerStart and TriggerStop, and Update switches the trap off once the hero is farther away
 * than trapDistance. Only the active flag is saved, and loading an active trap restarts firing.
 */
using SaveLoadSystem;
using System.Collections;
using UnityEngine;

public class WallProjectileTrapMulti : MonoBehaviour, ISaveable
{
    public Transform projectilePoint;

    public GameObject projectilePrefab;

    public float time1 = 1.5f;

    public float time2 = 2.5f;

    public float trapDistance = 32f;

    private float Delay;

    public bool ProjectileActive;

    private Transform Hero;

    // Start is called before the first frame update
    private void Start()
    {
        Hero = GameObject.FindWithTag("Hero").transform;
        // Picked once per trap; a Delay of 2 fires the first projectile after 0.5 s and then one
        // every 2 s.
        Delay = Random.Range(time1, time2);
    }

    private void Update()
    {
        if (Vector3.Distance(transform.position, Hero.position) > trapDistance)
        {
            if (ProjectileActive)
            {
                ProjectileActive = false;
                // Stops the firing loop at once, even in the middle of its wait.
                StopAllCoroutines();
            }
        }
    }

    public void TriggerStart()
    {
        // The guard keeps a second call from starting a parallel loop that would double the fire
        // rate.
        if (!ProjectileActive)
        {
            ProjectileActive = true;
            StartCoroutine(Projectile());
        }
    }

    public void TriggerStop()
    {
        ProjectileActive = false;
        StopAllCoroutines();
    }

    private IEnumerator Projectile()
    {
        yield return new WaitForSeconds(Delay / 4);

        while (ProjectileActive)
        {
            Instantiate(projectilePrefab, projectilePoint.position, projectilePoint.rotation);
            yield return new WaitForSeconds(Delay);
        }
        yield return null;
    }

    [System.Serializable]
    private struct TrapData
    {
        public bool ProjectileActive;
    }

    public virtual object SaveState()
    {
        return new TrapData()
        {
            ProjectileActive = ProjectileActive
        };
    }

    public virtual void LoadState(object state)
    {
        TrapData savedState = (TrapData)state;

        ProjectileActive = savedState.ProjectileActive;

        if(ProjectileActive)
        {
            // An active saved trap resumes the loop, starting with the initial Delay/4 wait.
            StartCoroutine(Projectile());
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
        TrapData savedState = (TrapData)state;
    }
}
