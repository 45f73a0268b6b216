/*
 * Fires a volley of projectiles when the hero, or an enemy whose EnemyAI has IQ set, enters the
 * trigger. Further entries are ignored until the volley ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WallProjectileTrap : CollidableHeroAndEnemy{
	private float Delay = 2f;
    public Transform projectilePoint;
    public GameObject projectilePrefab;
    private bool ProjectileActive;
	public int Projectiles = 3;




    protected override void TriggerEnter(){
        if(!ProjectileActive){
            StartCoroutine(Projectile());
        }   
    }

    protected override void TriggerEnemyEnter(Collider t){
        if(t.CompareTag("Enemy") && t.gameObject.GetComponent<EnemyAI>() && t.gameObject.GetComponent<EnemyAI>().IQ && !ProjectileActive){
        
            StartCoroutine(Projectile());
        
        }   
    }


    IEnumerator Projectile()
    {
        ProjectileActive = true;
        
        yield return new WaitForSeconds(Delay/4);
        
        // With Delay 2 and three projectiles, shots leave at 0.5, 2.5 and 4.5 s and the trap
        // rearms at 6.5 s; a count of 0 or less fires nothing but still waits 0.5 s.
        for (int x = 1; x <= Projectiles; x++){
            Instantiate(projectilePrefab, projectilePoint.position, projectilePoint.rotation);
            yield return new WaitForSeconds(Delay);
        }

        ProjectileActive = false;
        yield return null;
    }


   
}
