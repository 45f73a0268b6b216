/*
 * Hurts whatever stands in the lava for as long as it stays: entry sets the Lava flag and starts a
 * damage loop, and exit clears the flag so the loop ends. The hero takes TrapDamage every 0.3 s
 * unless the inventory check for item 84 succeeds, in which case a fizz plays every second
 * instead. Enemies take damage every 0.3 s, and fire enemies are healed by 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HatchLavaTrap : CollidableHeroAndEnemy{
    public float TrapDamage = 10;
    /// <summary>
    /// One flag is shared by the hero and all enemies, so any exit clears it and ends every running
    /// loop.
    /// </summary>
    private bool Lava;
    private bool keySuccess;


    protected override void TriggerEnter(){
        Lava = true;
        StartCoroutine(HeroHurt(TrapDamage));
    }

    protected override void TriggerExit(){
        Lava = false;
    }

    protected override void TriggerEnemyEnter(Collider t){
        Lava = true;
        StartCoroutine(EnemyHurt(TrapDamage, t));
    } 
    protected override void TriggerEnemyExit(Collider t){
        Lava = false;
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

        while(Lava){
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
