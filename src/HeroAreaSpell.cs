/*
 * Runs one placed area spell. Start cancels it if a wall or obstacle lies within castDistance
 * ahead of the hero; otherwise AreaSpell charges mana and keeps the spell active for TimeToLive
 * seconds. While the hero stands inside, it loses areaSpellDamage every Interval. Each enemy
 * inside is either frozen (SlowSpell) or hurt on the same interval by its own coroutine stored in
 * enemiesHurt. After expiry, Update plays the end animation and destroys the object after Delay
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAreaSpell : CollidableHeroAndEnemy
{
    public Animator spellAnimator;
    public float TimeToLive = 5f;
    public int areaSpellDamage = 2;
    public float manaCost = 20f;
    public float Interval = 0.5f;
    public float Delay = 0.6f;
    float spawnTime;
    public string endSpellSound;
    bool Active;
    Coroutine heroHurt;
    Dictionary<Collider, Coroutine> enemiesHurt = new Dictionary<Collider, Coroutine>();

    [Header("Physics RayCast")]
    public float castDistance = 4f;

    public bool SlowSpell;
    List<Collider> slowedEnemies = new List<Collider>();

    public bool fire;
    public bool poison;
    public bool air;

    Transform hero;

    void Start() {
        hero = GameObject.FindWithTag("Hero").transform;
        if(CheckObsticle(castDistance, transform.TransformDirection(Vector3.forward))) {
            HeroText.Instance.hero("Need more space for this spell!", 0.5f);
            Destroy(gameObject);
        }
        else {
            StartCoroutine("AreaSpell");
        }
    }

    void Update() {

        // Runs every frame after expiry, so the end trigger and the timed destroy are requested
        // repeatedly until the object is gone.
        if(Time.time >= spawnTime + TimeToLive) {
            spellAnimator.SetTrigger("SpellEnd");
            Destroy(gameObject, Delay);
        }
        
    }

    /// <summary>
    /// The ray starts at the hero but points along this spell's forward axis, and only objects
    /// tagged Obsticle or Wall block the cast.
    /// </summary>
    bool CheckObsticle(float Distance, Vector3 endPos) {
        RaycastHit hit;
        if(Physics.Raycast( hero.transform.position, endPos, out hit, Distance)) {
            if(hit.transform.tag == "Obsticle" || hit.transform.tag == "Wall") {
                return true;
            }
            else {
                return false;
            }
        }
        else {
            return false;
        }
    }

    IEnumerator AreaSpell() {
        spellAnimator.SetTrigger("SpellStart");
        HealthSystem.Instance.UseMana(manaCost);
        spawnTime = Time.time;

        // Frozen enemies are freed only when the spell ends; colliders destroyed in the meantime
        // are skipped.
        yield return new WaitForSeconds(TimeToLive);
        if(SlowSpell) {
            foreach(Collider slowed in slowedEnemies) {
                if(slowed) {
                    slowed.GetComponent<EnemyAI>().Freeze = false;
                }
            }
        }
        if(endSpellSound != "") {
            AudioManager.Instance.PlaySound2D(endSpellSound);
        }
        yield return null;
    }

    protected override void TriggerEnter() {
        Active = true;
        heroHurt = StartCoroutine(HeroHurt(areaSpellDamage));
    }

    protected override void TriggerExit() {
        Active = false;
        StopCoroutine(heroHurt);
    }

    /// <summary>
    /// A frozen enemy that walks out stays frozen, because TriggerEnemyExit only handles
    /// enemiesHurt.
    /// </summary>
    protected override void TriggerEnemyEnter(Collider t) {
        if(SlowSpell) {
            if(t) {
                t.GetComponent<EnemyAI>().Freeze = true;
                slowedEnemies.Add(t);
            }
        }
        else {
            // Keyed by collider so TriggerEnemyExit can stop that enemy's coroutine; re-entering
            // overwrites the entry.
            enemiesHurt[t] = StartCoroutine(EnemyHurt(areaSpellDamage, t));
        }
        
    }

    protected override void TriggerEnemyExit(Collider t) {
        if(enemiesHurt.TryGetValue(t, out Coroutine hurt)) {
            StopCoroutine(hurt);
            enemiesHurt.Remove(t);
        }
    }

    /// <summary>
    /// The first tick lands on entry, then one tick follows every Interval until TriggerExit clears
    /// Active and stops the coroutine.
    /// </summary>
    IEnumerator HeroHurt(float Damage) {
        while(Active) {
            HealthSystem.Instance.TakeDamage(Damage);
            yield return new WaitForSeconds(Interval);
        }
        yield return null;
    }

    /// <summary>
    /// Loops until the collider is destroyed. An enemy sharing the spell's element is healed by 3
    /// instead of hurt, and the damage is truncated to int.
    /// </summary>
    IEnumerator EnemyHurt(float Damage, Collider t) {
        while(t) {
            if(t) {
                if(t.GetComponent<EnemyAI>().fire && fire) {
                    t.GetComponent<EnemyAI>().HealEnemy(3);
                }
                else if(t.GetComponent<EnemyAI>().poison && poison) {
                    t.GetComponent<EnemyAI>().HealEnemy(3);
                }
                else if(t.GetComponent<EnemyAI>().air && air) {
                    t.GetComponent<EnemyAI>().HealEnemy(3);
                }
                else {
                    t.GetComponent<EnemyAI>().TakeDamage((int)Damage);
                }
                
            }
            yield return new WaitForSeconds(Interval);
        }
        yield return null;
    }
}
