/*
 * Works the same way in the other direction. TeleportToOtherPyramid() sends the hero to objects tagged Pyramid1
 * whose collider is enabled: it locks the grid controller for Delay seconds, places the hero at
 * the target's x and z at height 2, then unlocks the controller and checks the map tile again.
 */
using System.Collections;
using UnityEngine;


public class Pyramid2 : MonoBehaviour
{
    public static Pyramid2 Instance;

    Transform Hero;

    [Header("Teleport Target")]
    public GameObject[] Targets;

    void Awake () => Instance = this;

    public float Delay = 0.4f;

    void Start () => Hero = GameObject.FindWithTag("Hero").transform;
    

    public void TeleportToOtherPyramid()
    {
        Targets = GameObject.FindGameObjectsWithTag("Pyramid1");
        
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
