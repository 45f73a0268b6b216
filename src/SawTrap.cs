/*
 * Swings a saw on a fixed cycle: after delayBeforeTrigger, a coroutine enables the collider, plays
 * the saw sound and Saw animation, and disables the collider again after triggerDelay, repeating
 * while activated is true. In that window the hero takes TrapDamage and enemies take it truncated
 * to int, with no exception for fire enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SawTrap : CollidableHeroAndEnemy{
    public Collider TrapCollider;
    public Animator SawAnimator; 
    private AudioSource TrapAudio;
    public AudioClip Saw;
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
            t.GetComponent<EnemyAI>().TakeDamage(( int ) TrapDamage);
        }
        

        yield return null;
        
    }

    IEnumerator TriggerTrap()
    {
        
        yield return new WaitForSeconds(delayBeforeTrigger);
        while (activated) {
            // Assumes the collider starts disabled; with the defaults it is on for 1 s and off for
            // 1 s, after a 1 s start delay.
            TrapCollider.enabled = !TrapCollider.enabled;
            TrapAudio.PlayOneShot(Saw, 1f);
            SawAnimator.SetTrigger("Saw");
            yield return new WaitForSeconds(triggerDelay);
            TrapCollider.enabled = !TrapCollider.enabled;
            yield return new WaitForSeconds(delayBetweenTrigger);
        }
    }
}
