/*
 * Drives a hero projectile. When it spawns it takes the hero's mana, plays its launch sound and
 * sets a fixed forward velocity. It destroys itself after TimeToLive seconds, or when it hits a
 * trigger tagged Enemy, Obsticle, Web or Wall. An enemy that shares one of its elements (fire,
 * poison, air) is healed instead of damaged. A web it hits is destroyed too, and an impact effect
 * is spawned and removed after impactAnimTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SaveLoadSystem;

public class HeroProjectile :  MonoBehaviour 
{
    public float Speed = 10f;
    public float TimeToLive = 10f; 
    public int projectileDamage = 20;
   
    public float manaCost = 10;
    public float impactAnimTime = 0.3f;
       
    Rigidbody rb;

    public GameObject projectileImpact; 
    public string projectileSound;
    public string impactSound;
   
    public bool fire;
    public bool poison;
    public bool air;

    private float spawnTime;

    void Start()
    {
       rb = GetComponent<Rigidbody>();
       // The coroutine runs the launch once. The projectile deducts the mana itself, so the code
       // that spawns it only has to check that the hero can afford it.
       StartCoroutine("Projectile");
       spawnTime = Time.time;
    }

    void Update()
    {
        if (Time.time >= spawnTime + TimeToLive)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator Projectile()
    {
        HealthSystem.Instance.UseMana(manaCost);

        AudioManager.Instance.PlaySound2D(projectileSound);

        // Speed is applied along local z, so the projectile flies the way its spawn rotation
        // faces.
        rb.velocity = transform.TransformDirection(new Vector3(0, 0, Speed));
        spawnTime = Time.time;

        yield return new WaitForSeconds(0.5f); 
        yield return null;
        
    }


    void OnTriggerEnter(Collider t)
    {
        if (t.CompareTag("Enemy")||t.CompareTag("Obsticle") || t.CompareTag("Web")||t.CompareTag("Wall"))
        {
            AudioManager.Instance.PlaySound2D(impactSound);

            if (t.CompareTag("Enemy"))
            {
                // A matching element heals the enemy by 3 and skips damage completely; only one
                // branch can run.
                if (t.GetComponent<EnemyAI>().fire && fire)
                {
                    t.GetComponent<EnemyAI>().HealEnemy(3);
                }
                else if (t.GetComponent<EnemyAI>().poison && poison)
                {
                    t.GetComponent<EnemyAI>().HealEnemy(3);
                }
                else if (t.GetComponent<EnemyAI>().air && air)
                {
                    t.GetComponent<EnemyAI>().HealEnemy(3);
                }
                else t.GetComponent<EnemyAI>().TakeDamage(Random.Range(projectileDamage - (projectileDamage / 10), projectileDamage + (projectileDamage / 10)));
            }
            
            if ( t.CompareTag("Web"))
            {
                Destroy(t.transform.gameObject);
            }

            Destroy(Instantiate(projectileImpact, transform.position, transform.rotation), impactAnimTime);
            Destroy(gameObject);
        }
    }
  
}
