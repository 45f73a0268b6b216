/*
 * Moves a spawned projectile straight along its forward axis and handles its first trigger contact
 * with the hero, an enemy, a wall or an obstacle. On contact it damages the target, plays the
 * impact sound, shows a short impact effect and destroys itself; if it hits nothing it is removed
 * after TimeToLive seconds.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
    public float Speed = 10f;
    public float TimeToLive = 10f;
    public int projectileDamage = 20;
    private Rigidbody rb;

    public GameObject projectileImpact;

    float spawnTime;
    public string projectileSound;
    public string impactSound;
    public bool poisonAttack;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        StartCoroutine("Projectile");
        spawnTime = Time.time;
    }

    void Update() 
    {
        if(Time.time >= spawnTime + TimeToLive) {
            Destroy(gameObject);
        }
    }

    IEnumerator Projectile () {
        AudioManager.Instance.PlaySound2D(projectileSound);
        // Velocity is set along local z, so the spawn point's rotation sets the heading; a Speed
        // of 10 means 10 units per second.
        rb.velocity = transform.TransformDirection(new Vector3(0, 0, Speed));
        spawnTime = Time.time;
        yield return new WaitForSeconds(0.5f);
        yield return null;
    }

    private void OnTriggerEnter(Collider t) {

        // Colliders with any other tag are ignored, so the projectile passes through them.
        if(t.CompareTag("Hero") || t.CompareTag("Obsticle") || t.CompareTag("Wall") || t.CompareTag("Enemy")) {
            AudioManager.Instance.PlaySound2D(impactSound);

            if(t.CompareTag("Hero")) {
                StartCoroutine(HeroHurt(projectileDamage));
                if(poisonAttack && UnityEngine.Random.value < 0.5f) {
                    HeroText.Instance.hero("You are poisoned!", 0.5f);
                    HealthSystem.Instance.GetPoisoned();
                }
            }
            if(t.CompareTag("Enemy")) {
                // Spread is ±10% by integer division and the int upper bound is excluded, so 20
                // gives 18–21; below 10 the spread is 0 and the damage is exact.
                t.GetComponent<EnemyAI>().TakeDamage(UnityEngine.Random.Range(projectileDamage - (projectileDamage/10), projectileDamage + (projectileDamage/10)));
            }

            GameObject Impact = Instantiate(projectileImpact, transform.position, transform.rotation);
            Destroy(Impact, 0.6f);
            Destroy(gameObject);
        }
        

    }

    IEnumerator HeroHurt(float Damage) {
        HealthSystem.Instance.TakeDamage(Damage);
        yield return null;
    }


}
