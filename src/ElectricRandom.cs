/*
 * Blinks the Electric object on and off. Each toggle happens after a random wait between 0.5 and
 * 2.5 seconds, and a fresh wait is drawn after every toggle.
 */
using UnityEngine;

public class ElectricRandom : CollidableHeroAndEnemy {

    public GameObject Electric;
    public float updateInterval = 2f;

    private float timeleft;
    private bool electricOff;

    void Start()
    {
        timeleft = updateInterval = Random.Range(0.5f, 2.5f);
    }

    void Update()
    {
        timeleft -= Time.deltaTime;

        if (timeleft <= 0.0)
        {
            // electricOff starts false, so the first toggle deactivates Electric and the later ones
            // alternate.
            if (electricOff == true)
            {
                Electric.SetActive(true);
                electricOff = false;
            }
            else if(electricOff == false)
            {
                Electric.SetActive(false);
                electricOff = true;
            }


            timeleft = updateInterval = Random.Range(0.5f, 2.5f);
        }
    }
}
