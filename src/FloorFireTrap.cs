/*
 * Cycles a floor fire burst from Start, after a random first delay so that neighbouring traps fall
 * out of step. During each burst the collider costs the hero TrapDamage and damages enemies. Fire
 * enemies are healed by 3 instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorFireTrap : CollidableHeroAndEnemy{
    public Collider CrushCollider;
    public Animator FireAnimator;
    private AudioSource TrapAudio;
    public AudioClip Flames;
    public float TrapDamage = 10;
    public float delayBeforeTrigger = 1;
    public float delayBetweenTrigger = 1f;
    public float triggerDelay = 1f;
    public bool activated = true;
    

    void Start () {
        TrapAudio = GetComponent<AudioSource>();
        StartCoroutine("TriggerTrap");
    }


    protected override void TriggerEnter(){
        StartCoroutine(HeroHurt(TrapDamage));
    }


    protected override void TriggerEnemyEnter(Collider t){
        StartCoroutine(EnemyHurt(TrapDamage, t));
    } 


    IEnumerator HeroHurt(float Damage)
    {
        

        HealthSystem.Instance.TakeDamage(Damage);

        yield return null;
        
    }


    IEnumerator EnemyHurt(float Damage, Collider t)
    {

            
        if (t != null)
        {
            if(t.GetComponent<EnemyAI>().fire){
                t.GetComponent<EnemyAI>().HealEnemy(3);
            } else {
                    t.GetComponent<EnemyAI>().TakeDamage(( int ) TrapDamage);
            }
        }
        

        yield return null;
        
    }

    IEnumerator TriggerTrap()
    {
         // The offset is random in [0, delayBeforeTrigger]; with the default 1, the first burst
         // comes anywhere in the first second.
         yield return new WaitForSeconds(Random.Range(0f, delayBeforeTrigger));
        while (activated) {
            // With the defaults the collider is enabled for 1 s and then disabled for 1 s, a 2 s
            // cycle.
            CrushCollider.enabled = !CrushCollider.enabled;
            TrapAudio.PlayOneShot(Flames, 1f);
            FireAnimator.SetTrigger("Fire");
            yield return new WaitForSeconds(triggerDelay);
            CrushCollider.enabled = !CrushCollider.enabled;
            yield return new WaitForSeconds(delayBetweenTrigger);
        }
    }
}
