/*
 * Runs a repeating fire burst: a coroutine briefly enables the damage collider, plays the flame
 * sound and the Fire animation, then waits before the next burst. While the collider is enabled,
 * the base class's hero and enemy callbacks apply TrapDamage, and fire enemies are healed instead.
 * The cycle restarts from OnEnable each time the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireTrap : CollidableHeroAndEnemy{
    public Collider TrapCollider;
    public Animator FireAnimator;
    private AudioSource TrapAudio;
    public AudioClip Flames;
    public float TrapDamage = 10;
    public float delayBeforeTrigger = 0.5f;
    public float delayBetweenTrigger = 3f;
    public float triggerDelay = 0.1f;
    public bool activated = true;

    void OnEnable(){
        FireAnimator.Play("Fire", 0, 0f); 
        StartCoroutine("TriggerTrap");
    }


    void OnDisable(){
        FireAnimator.Play("Fire", 0, 0f); 
        TrapCollider.enabled = false;
    }


    void Start () {
        TrapAudio = GetComponent<AudioSource>();
        // With this false the animator drops its state on disable, so the Fire state plays from
        // the start again on re-enable.
        FireAnimator.keepAnimatorControllerStateOnDisable = false;
        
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
            
            // Fire enemies are healed by 3 instead of hurt; others take TrapDamage truncated to
            // int, so 10.9 becomes 10.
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

        // OnEnable runs before Start, so TrapAudio is only read after this initial wait.
        yield return new WaitForSeconds(delayBeforeTrigger);
        while (activated) {
            // Each toggle assumes the collider starts disabled; with the defaults it is on for 0.1
            // s and off for 3 s.
            TrapCollider.enabled = !TrapCollider.enabled;
            TrapAudio.PlayOneShot(Flames, 1f);
            FireAnimator.SetTrigger("Fire");
            yield return new WaitForSeconds(triggerDelay);
            TrapCollider.enabled = !TrapCollider.enabled;
            yield return new WaitForSeconds(delayBetweenTrigger);
        }
    }
}
