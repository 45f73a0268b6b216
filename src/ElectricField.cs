using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElectricField : CollidableHeroAndEnemy
{

    //Inflige des dommages au héro ou à un ennemi si le joueur entre dans la toile électrique.

    public float TrapDamage = 10;
    protected override void TriggerEnter()
    {
        //OnTriggerEnter() est appelé une fois une collision détectée.
        StartCoroutine(HeroHurt(TrapDamage));
    }

    protected override void TriggerEnemyEnter(Collider t)
    {
        //OnTriggerEnter() est appelé une fois une collision détectée.
        StartCoroutine(EnemyHurt(TrapDamage,t));
    }

    IEnumerator HeroHurt(float Damage)
    {
        AudioManager.Instance.PlaySound2D("Buzz");
        // Fonction qui diminue la vie du héro en fonction du dommage reçu grâce au System Pattern  prefab.
        //Permet de modifier le dommage lorsqu'il s'agit d'un enemi ou d'un héro et de prévoir les différents cas qui peuvent survenir.
        HealthSystem.Instance.TakeDamage(Damage);
        yield return null;
    }

    IEnumerator EnemyHurt(float Damage,Collider t)
    {
        AudioManager.Instance.PlaySound2D("Buzz");
        yield return new WaitForSeconds(0.3f);

        if (t)
        {
            if (t.GetComponent<EnemyAI>().air)
            {
                t.GetComponent<EnemyAI>().HealEnemy(3);
            }
            else 
            {
                t.GetComponent<EnemyAI>().TakeDamage((int)TrapDamage);
            }
        }

        yield return new WaitForSeconds(0.3f);
        yield return null;
    }
}
