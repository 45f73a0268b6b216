/*
 * Turns the hero around on entry. The hero is snapped to the spinner's position and rotated 180
 * degrees about Y, so a yaw of 90 becomes 270. The map tile and compass are then updated.
 * Everything happens within one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spinner : CollidableHero
{
    private Transform Hero;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged "Hero" in the scene at Start.
        Hero = GameObject.FindWithTag("Hero").transform;
    }

    protected override void TriggerEnter()
    {
        StartCoroutine("Spin");
    }

    IEnumerator Spin()
    {
        GridCrawlerController.Instance.SetLocked();
        AudioManager.Instance.PlaySound2D("Spin");
        Hero.transform.position = transform.position;
        var newRot = Hero.transform.rotation.eulerAngles + new Vector3(0, 180, 0);
        Hero.transform.eulerAngles = newRot;
        GridCrawlerController.Instance.SetIdle();
        GridCrawlerController.Instance.CheckMapTile();
        // Told after the rotation so it reads the new heading.
        CardinalPoints.Instance.NewDirection(Hero);
        yield return null;
    }
}
