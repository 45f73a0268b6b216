/*
 * Drops the hero through a pit. On hero entry it freezes input, tilts the camera down, fades to
 * black, moves the hero to Target, restores the camera, fades back and unfreezes input. Damage
 * runs in a separate coroutine: if the inventory check for item 60 succeeds, the hero takes no
 * damage and a message is shown instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HatchHoleTrap : CollidableHeroAndEnemy{
    private Transform Hero;
    public float TrapDamage = 20;
	[Header("Teleport Target")]
	public GameObject Target;
	private GameObject Camera;
    private bool keySuccess;
    public float Speed = 0.2f;

	void Start () {
        Hero = GameObject.FindWithTag("Hero").transform;
        Camera = GameObject.FindGameObjectWithTag("MainCamera");
    }


    protected override void TriggerEnter(){
        GameManager.Instance.freezePlayerInput = true;
        StartCoroutine(RotateCamera(Speed));
    }

    IEnumerator RotateCamera(float duration)
    {
        float lerpStartTime = Time.time;
        float lerpComplete = 0.0f;

        Vector3 currentRot = Camera.transform.rotation.eulerAngles;
        Vector3 newRot = Camera.transform.rotation.eulerAngles + new Vector3(20, 0, 0);

        while (lerpComplete < 1.0f)
        {
            var timeSinceLerpStart = Time.time - lerpStartTime;
            // Progress is elapsed time over duration; with Speed 0.2, at 0.1 s the camera has
            // tilted 10 of its 20 degrees. Vector3.Lerp clamps, so overshoot on the last frame
            // stays at 20.
            lerpComplete = timeSinceLerpStart / duration;

            Camera.transform.eulerAngles = Vector3.Lerp(currentRot, newRot, lerpComplete);

            yield return null;
        }

        EasyFader.FadeIn(Color.black, 0.5f);
        yield return new WaitForSeconds(1f);

        Hero.transform.position = Target.transform.position;
        AudioManager.Instance.PlaySound2D("WallBump");

        // This coroutine is started, not awaited, so the damage or message arrives 0.3 s or 1 s
        // after input has already been unfrozen.
        StartCoroutine(HeroHurt(TrapDamage));

        Camera.transform.eulerAngles = currentRot;
        
        EasyFader.FadeOut(Color.black, 0.5f);
        
        // Called after the teleport, so it sees the hero at Target.
        GridCrawlerController.Instance.CheckMapTile();
        GameManager.Instance.freezePlayerInput = false;

    }

    IEnumerator HeroHurt(float Damage)
    {
        keySuccess = InventoryManager.Instance.CheckItem(60, false);


        if(keySuccess){
            yield return new WaitForSeconds(1f);
            HeroText.Instance.hero("You use the rope and climb down the pit", 0.5f);
        } else {
                    yield return new WaitForSeconds(0.3f);
        HealthSystem.Instance.TakeDamage(Damage);


        }
        yield return null;
        
    }
}
