/*
 * Springs spikes each time the hero or an enemy enters: the animation and sound play at once, and
 * the damage follows 0.3 s later. The hero takes TrapDamage and enemies take TrapDamage truncated
 * to int.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpikeTrap : CollidableHeroAndEnemy{
    public float TrapDamage = 10;
    private AudioSource SpikesAudio;
    public AudioClip Spikes;
	public Collider trapCollider;
	[Header("Connect the Animator")]
	public Animator animator;


	void Start () {
        SpikesAudio = GetComponent<AudioSource>();
    }



    protected override void TriggerEnter(){
		animator.Play("Spikes");
		SpikesAudio.PlayOneShot(Spikes, 1f);
        StartCoroutine(HeroHurt(TrapDamage));
    }


    protected override void TriggerEnemyEnter(Collider t){
		animator.Play("Spikes");
		SpikesAudio.PlayOneShot(Spikes, 1f);
		StartCoroutine(EnemyHurt(TrapDamage, t));
    } 

    IEnumerator HeroHurt(float Damage)
    {
        yield return new WaitForSeconds(0.3f);

        HealthSystem.Instance.TakeDamage(Damage);

        yield return null;
        
    }


    IEnumerator EnemyHurt(float Damage, Collider t)
    {

            
        // The collider is hurt 0.3 s later even if it has left by then, unless it was destroyed.
        yield return new WaitForSeconds(0.3f);
        if (t != null)
        {
            t.GetComponent<EnemyAI>().TakeDamage(( int ) TrapDamage);
        }
        

        yield return null;
        
    }
}
