using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrushPillarTrap : CollidableHeroAndEnemy
{

    //Inflige des dommages au héro ou à un ennemi si le joueur rentre en collision avec un piège
    //fait tomber un pilier dans le sol

    public float TrapDamage = 10;
    public float delayBeforeTrigger = 1f;
    public float distanceToMove = 4.7f;
    public float timeDuringGoDown = 0.5f;
    public float timeDuringGoUp = 0.3f;
    public Transform pillarTransform;
    public float delayBeforeGoUp = 3;
    public bool activated = true;
    public Collider CrushCollider;
    public Animator DustAnimator;
    private AudioSource CrushAudio;
    public AudioClip CrushClip;
    private Vector3 upPosition;
    private Vector3 downPosition;
    private float timeStartLerp;
    private float timeSinceStarted;
    private float pillarDownComplete = 0f;
    private float pillarUpComplete = 0f;

    // Start is called before the first frame update
    void Start()
    {
        CrushAudio = GetComponent<AudioSource>();

        upPosition = pillarTransform.transform.localPosition;
        downPosition = new Vector3(pillarTransform.transform.localPosition.x, pillarTransform.transform.localPosition.y - distanceToMove, pillarTransform.transform.localPosition.z);

        //Lance la séquence de piège 
        StartCoroutine("TriggerTrap");
    }

    /// <summary>
    /// Permet de détecter les collisions et envoyer le dommage.
    /// </summary>

    protected override void TriggerEnter()
    {
        //OnTriggerEnter() est appelé une fois une collision détectée.
        StartCoroutine(HeroHurt(TrapDamage));
    }

    protected override void TriggerEnemyEnter(Collider t)
    {
        //OnTriggerEnter() est appelé une fois une collision détectée.
        StartCoroutine(EnemyHurt(TrapDamage, t));
    }

    IEnumerator HeroHurt(float Damage)
    {
        // Fonction qui diminue la vie du héro en fonction du dommage reçu grâce au System Pattern  prefab.
        //Permet de modifier le dommage lorsqu'il s'agit d'un enemi ou d'un héro et de prévoir les différents cas qui peuvent survenir.
        HealthSystem.Instance.TakeDamage(Damage);
        yield return null;
    }

    IEnumerator EnemyHurt(float Damage, Collider t)
    {
        // Fonction qui diminue la vie de l'ennemi en fonction du dommage reçu.
        //Permet de modifier le dommage lorsqu'il s'agit d'un enemi ou d'un héro et de prévoir les différents cas qui peuvent survenir.
        if (t)
        {
            t.GetComponent<EnemyAI>().TakeDamage((int)TrapDamage);
        }
        yield return null;
    }

    IEnumerator TriggerTrap()
    {
        yield return new WaitForSeconds(Random.Range(0, delayBeforeTrigger));
        while (activated)
        {
            

            //le piège tombe 
            timeStartLerp = Time.time;
            pillarDownComplete = 0.0f;
            while (pillarDownComplete < 1)
            {
                timeSinceStarted = Time.time - timeStartLerp;
                pillarDownComplete = timeSinceStarted / timeDuringGoDown;
                pillarTransform.transform.localPosition = Vector3.Lerp(upPosition, downPosition, pillarDownComplete);

                yield return null;
            }


            CrushAudio.PlayOneShot(CrushClip, 1f);

            //Anime la poussière
            DustAnimator.SetTrigger("Dust");
            //désactive/active le collider (ici que lorsque le piège est en position basse)
            CrushCollider.enabled = !CrushCollider.enabled;

            yield return new WaitForSeconds(delayBeforeGoUp);

            yield return StartCoroutine("ResetTrap");
            yield return new WaitForSeconds(delayBeforeGoUp);
        }
    }

    IEnumerator ResetTrap()
    {
        //désactive/active le collider (ici que lorsque le piège est en position basse)
        CrushCollider.enabled = !CrushCollider.enabled;

        //Lance l'animation afin de faire remonter le piège.
        timeStartLerp = Time.time;
        pillarUpComplete = 0.0f;

        while (pillarUpComplete < 1)
        {
            timeSinceStarted = Time.time - timeStartLerp;
            pillarUpComplete = timeSinceStarted / timeDuringGoUp;
            pillarTransform.transform.localPosition = Vector3.Lerp(downPosition, upPosition, pillarUpComplete);

            yield return null;
        }
    }
}
