/*
 * Flies a projectile straight along its own forward axis at Speed and removes it on impact or once
 * TimeToLive seconds have passed. Start reads the Rigidbody before starting the coroutine that
 * sets the velocity, because that coroutine runs up to its first yield inside the StartCoroutine
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapProjectile : MonoBehaviour
{
	public float Speed = 10f;
	public float TimeToLive = 10f;
	public float projectileDamage = 20f;
    private Rigidbody rb;
    public GameObject projectileImpact;
    private float spawnTime;




	public string projectileSound;
	public string impactSound;


    void Start(){
        rb = GetComponent<Rigidbody>();
        StartCoroutine("Projectile");
        spawnTime = Time.time;
    }


    void Update(){
        if (Time.time >= spawnTime + TimeToLive){
            Destroy(gameObject);
        }
    }

    IEnumerator Projectile(){
        AudioManager.Instance.PlaySound2D(projectileSound);
        rb.velocity = transform.TransformDirection (new Vector3 (0, 0, Speed));
        spawnTime = Time.time;

        yield return new WaitForSeconds(0.5f);

        yield return null;
    }

    private void OnTriggerEnter(Collider t) {

        // Colliders with any other tag are passed through. These four tags play the impact sound,
        // spawn an impact effect that is removed after 0.3 s, and destroy the projectile.
        if (t.CompareTag("Hero") || t.CompareTag("Enemy") || t.CompareTag("Obsticle") || t.CompareTag("Wall")){
            AudioManager.Instance.PlaySound2D(impactSound);
            if (t.CompareTag("Hero")){
                StartCoroutine(HeroHurt(projectileDamage));
            }
            if (t.CompareTag("Enemy")){
                 // Fire enemies are healed by 3; other enemies take projectileDamage cast to int,
                 // so 20.5 becomes 20, while the hero receives the float value.
                 if( t.GetComponent<EnemyAI>().fire){
                    t.GetComponent<EnemyAI>().HealEnemy(3);
                } else {
                        t.GetComponent<EnemyAI>().TakeDamage((int)projectileDamage);
                }
            }
		    Destroy(Instantiate(projectileImpact, transform.position, transform.rotation), 0.3f);
            Destroy(gameObject);   
        }
    }


    IEnumerator HeroHurt(float Damage)
    {
        HealthSystem.Instance.TakeDamage(Damage);
        yield return null;
    }
}
