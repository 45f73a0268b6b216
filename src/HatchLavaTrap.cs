/*
 * Hurts whatever stands in the lava for as long as it stays: entry starts a damage loop for the
 * hero or that enemy, and exit stops it. The hero takes TrapDamage every 0.3 s unless the
 * inventory check for item 84 succeeds, in which case a fizz plays every second
 * instead. Enemies take damage every 0.3 s, and fire enemies are healed by 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HatchLavaTrap : CollidableHeroAndEnemy{
    public float TrapDamage = 10;
    /// <summary>
    /// The hero's flag; each enemy in the lava has its own loop in enemiesInLava.
    /// </summary>
    private bool Lava;
    private bool keySuccess;
    private Coroutine heroHurt;
    private Dictionary<Collider, Coroutine> enemiesInLava = new Dictionary<Collider, Coroutine>();


    protected override void TriggerEnter(){
        Lava = true;
        heroHurt = StartCoroutine(HeroHurt(TrapDamage));
    }

    protected override void TriggerExit(){
        Lava = false;
        StopCoroutine(heroHurt);
    }

    protected override void TriggerEnemyEnter(Collider t){
        enemiesInLava[t] = StartCoroutine(EnemyHurt(TrapDamage, t));
    } 
    protected override void TriggerEnemyExit(Collider t){
        StopCoroutine(enemiesInLava[t]);
        enemiesInLava.Remove(t);
    }


    IEnumerator HeroHurt(float Damage){

        while(Lava){
            keySuccess = InventoryManager.Instance.CheckItemUsed(84, false);

            if(keySuccess){
                yield return new WaitForSeconds(1f);

                AudioManager.Instance.PlaySound2D("Fizz");
            } else {
                        yield return new WaitForSeconds(0.3f);
                        HealthSystem.Instance.TakeDamage(Damage);
            }
        }

        yield return null;
        
    }


    IEnumerator EnemyHurt(float Damage, Collider t){

        while(t){
            yield return new WaitForSeconds(0.3f);
            if (t != null)
            {
                if(t.GetComponent<EnemyAI>().fire){
                    t.GetComponent<EnemyAI>().HealEnemy(3);
                } else {
                        t.GetComponent<EnemyAI>().TakeDamage(( int ) TrapDamage);
                }
                
            }
        }
        

        yield return null;
        
    }

}
