/*
 * Teleports the hero to a pyramid tagged Pyramid2. TeleportToOtherPyramid() finds every such object and, for each
 * one with an enabled collider, starts Teleport. Teleport locks the grid controller for Delay
 * seconds, moves the hero to the target's x and z at height 2, unlocks the controller and checks
 * the map tile again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Pyramid1 : MonoBehaviour
{
    public static Pyramid1 Instance;

    Transform Hero;

    [Header("Teleport Target")]
    public GameObject[] Targets;

    void Awake () => Instance = this;

    public float Delay = 0.4f;

    void Start () => Hero = GameObject.FindWithTag("Hero").transform;
    
    public void TeleportToOtherPyramid()
    {
        // Every call overwrites any Targets assigned in the inspector.
        Targets = GameObject.FindGameObjectsWithTag("Pyramid2");
        
        foreach (GameObject Target in Targets)
        {
            if (Target.GetComponent<Collider>().enabled) StartCoroutine("Teleport", Target);
        }
    }

    IEnumerator Teleport(GameObject Target)
    {
        GridCrawlerController.Instance.SetLocked();
        yield return new WaitForSeconds(Delay);
        Hero.position = new Vector3(Target.transform.position.x, 2, Target.transform.position.z);
        
        GridCrawlerController.Instance.SetIdle();
        GridCrawlerController.Instance.CheckMapTile();
        yield return null;
    }
}
