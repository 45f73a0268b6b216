/*
 * Raises floor spikes on a fixed cycle: after an optional random offset, a coroutine enables the
 * collider, plays the spike sound and animation, and disables the collider again after
 * triggerDelay. The hero and any enemy touching it in that window take TrapDamage, fire enemies
 * included.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorSpikesTrap : CollidableHeroAndEnemy{
    public Collider CrushCollider;
    public Animator SpikesAnimator; 
    private AudioSource TrapAudio;
    public AudioClip Spikes;
    public float TrapDamage = 10;
    public float delayBeforeTrigger;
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
            // Enemy damage is the float TrapDamage cast to int, which drops any fraction.
            t.GetComponent<EnemyAI>().TakeDamage(( int ) TrapDamage);
        }
        

        yield return null;
        
    }

    IEnumerator TriggerTrap()
    {
         // delayBeforeTrigger defaults to 0, so unless it is set in the inspector, Random.Range(0,
         // 0) gives no offset and all such traps fire together.
         yield return new WaitForSeconds(Random.Range(0f, delayBeforeTrigger));
        while (activated) {
            CrushCollider.enabled = !CrushCollider.enabled;
            TrapAudio.PlayOneShot(Spikes, 1f);
            SpikesAnimator.SetTrigger("Spike");
            yield return new WaitForSeconds(triggerDelay);
            CrushCollider.enabled = !CrushCollider.enabled;
            yield return new WaitForSeconds(delayBetweenTrigger);
        }
    }
}
