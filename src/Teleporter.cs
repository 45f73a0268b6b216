/*
 * Teleports the hero to Target. Input is locked, a sound plays, and after Delay the hero moves and
 * a flash spawns at the destination. After a second Delay, control returns and the map tile is
 * rechecked. With Delay 0.4, the lock lasts about 0.8 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Teleporter : CollidableHero
{
    private Transform Hero;

    [Header("Teleport Target")] 
    public GameObject Target;
    [Header("Destination Animation")]
    public GameObject flashPrefab;
    public float Delay = .4f;

    void Start()
    {
        Hero = GameObject.FindWithTag("Hero").transform;
    }

    protected override void TriggerEnter()
    {
        StartCoroutine("Teleport");
    }

    IEnumerator Teleport()
    {
        GridCrawlerController.Instance.SetLocked();
        AudioManager.Instance.PlaySound2D("Teleporter");
        yield return new WaitForSeconds(Delay);
        Hero.transform.position = Target.transform.position;
        var obj = Instantiate(flashPrefab, Target.transform.position, Target.transform.rotation);
        // The flash is removed after 1 s regardless of Delay.
        Destroy(obj, 1.0f);
        yield return new WaitForSeconds(Delay);
        GridCrawlerController.Instance.SetIdle();
        GridCrawlerController.Instance.CheckMapTile();
        yield return null;
    }
}
