/*
 * Moves the hero to Target's position behind a black fade. Input is locked for the move, then the
 * map tile is rechecked at the destination.
 */
using System.Collections;
using UnityEngine;

public class Descend : CollidableHero
{
    private Transform Hero;

    [Header("Teleport Target")]
    public GameObject Target;

    void Start()
    {
        // Needs an object tagged "Hero" in the scene when Start runs.
        Hero = GameObject.FindWithTag("Hero").transform;
    }

    protected override void TriggerEnter()
    {
        StartCoroutine("Load");
    }

    IEnumerator Load()
    {
        GridCrawlerController.Instance.SetLocked();
        EasyFader.FadeIn(Color.black, .5f);
        yield return new WaitForSeconds(.5f);
        // Moved only after the 0.5 s fade-in has finished, so the jump is hidden.
        Hero.transform.position = Target.transform.position;
        EasyFader.FadeOut(Color.black, .5f);
        GridCrawlerController.Instance.SetIdle();
        GridCrawlerController.Instance.CheckMapTile();
        yield return null;
    }
}
