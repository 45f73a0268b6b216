/*
 * Handles the hero's attack with whatever item is in the weapon slot. Attack reads the left mouse
 * button itself. When no cooldown is running and input isn't frozen, it plays the swing and starts
 * HeroAreaAttack. HeroAreaAttack deals melee damage or fires the item's projectile, then writes a
 * cooldown time to GameManager. ImageCoolDown fills the cooldown image over that time and holds
 * isCoolDown, which blocks further attacks until the fill completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class HeroWeaponSlot : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; with several instances it refers to the last one awakened.
    /// </summary>
    public static HeroWeaponSlot Instance; 

    [Header("Connect the Animator")]
    public Animator SwordAnim;
    public Transform attackPoint;
    public float attackRange = 1f;
    public int Damage = 1;

    public Transform projectilePoint;
    public InventorySlot WeaponSlot;

    public Image imageCoolDown;
    private bool isCoolDown;

    private float bareHand = 0.5f;

    void Awake() => Instance = this;
   
    public void Attack ()
    {
       if (!isCoolDown && Input.GetMouseButton(0)) 
        {
            if (GameManager.Instance.freezePlayerInput == false)
            {
                // The swing plays when the slot is empty or the item lacks noSwordEffect; the
                // attack itself runs either way.
                if (WeaponSlot.isFull == false) Swosh(); //New for use when no weapon is in the slot
                else if (WeaponSlot.currentItem.noSwordEffect == false) Swosh(); //Only swing if there is no noSwordEffect.
                StartCoroutine(HeroAreaAttack());
            }
        }
    }

    IEnumerator HeroAreaAttack()
    {
        // Melee needs a ray within 4 units straight ahead to hit an Enemy first. Only then are all
        // Enemy colliders in the attackPoint sphere damaged, so one hit can strike several
        // enemies.
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out RaycastHit hit, 4))
            {
                if (hit.transform.tag == "Enemy")
                {
                    Collider[] hitColliders = Physics.OverlapSphere(attackPoint.position, attackRange);

                    foreach (var hitCollider in hitColliders)
                    {
                            if (!hitCollider) continue; //skip this hitCollider - look the entire array
                            if (hitCollider.tag == "Enemy")
                            {
                                // Projectile weapons deal no melee damage here; their damage comes
                                // from the projectile they spawn.
                                if (WeaponSlot.isFull == false || (WeaponSlot.isFull == true && WeaponSlot.currentItem.projectileWeapon == false))
                                {
                                    // Damage spreads by a tenth using integer division, then
                                    // strength is added. At Damage 1 the spread is 0,
                                    // Random.Range(1, 1) returns 1, and the hit deals 1 +
                                    // strengthTotal.
                                    hitCollider.GetComponent<EnemyAI>().TakeDamage(Random.Range(Damage - (Damage / 10), Damage + (Damage / 10)) + HealthSystem.Instance.strengthTotal);
                                }
                            }                      
                        }
                    }
                if (hit.transform.tag == "Web")
                {
                    Destroy(hit.transform.gameObject);
                }
            }
       
        if (WeaponSlot.isFull == true && WeaponSlot.currentItem.Projectile)
        {
            if (WeaponSlot.currentItem.Projectile.GetComponent<HeroProjectile>())
            {
             if (WeaponSlot.currentItem.Projectile.GetComponent<HeroProjectile>().manaCost <= 0)
             {
                    Instantiate(WeaponSlot.currentItem.Projectile, projectilePoint.position, projectilePoint.rotation);
                    GameManager.Instance.coolDownTimerWeaponSlot = WeaponSlot.currentItem.coolDownTimer * HeroCastSpell.Instance.RageValue;
                    StartCoroutine(ImageCoolDown());
             }
             else if (HealthSystem.Instance.manaPoint >= WeaponSlot.currentItem.manaCost -0.5f)
             {
                    Instantiate(WeaponSlot.currentItem.Projectile, projectilePoint.position, projectilePoint.rotation);
                    GameManager.Instance.coolDownTimerWeaponSlot = WeaponSlot.currentItem.coolDownTimer * HeroCastSpell.Instance.RageValue;
                    StartCoroutine(ImageCoolDown());
             }
             else
             {
                    AudioManager.Instance.PlaySound2D("SpellFail");
                    HeroText.Instance.hero("You need more Mana", 0.5f);

                    // A failed cast still starts the cooldown, so the player can't retry at once.
                    GameManager.Instance.coolDownTimerWeaponSlot = WeaponSlot.currentItem.coolDownTimer * HeroCastSpell.Instance.RageValue;
                    StartCoroutine(ImageCoolDown());
             }
            }
        }
        else if (WeaponSlot.isFull == true && !WeaponSlot.currentItem.Projectile)
        {
            GameManager.Instance.coolDownTimerWeaponSlot = WeaponSlot.currentItem.coolDownTimer * HeroCastSpell.Instance.RageValue;
            StartCoroutine(ImageCoolDown());
        }
        else
        {
            // Every cooldown is multiplied by RageValue; bare hands at RageValue 1 give 0.5
            // seconds.
            GameManager.Instance.coolDownTimerWeaponSlot = bareHand * HeroCastSpell.Instance.RageValue;
            StartCoroutine(ImageCoolDown());
        }
        yield return null;
    }

    IEnumerator ImageCoolDown()
    {
        float timeStartLerp = Time.time;
        isCoolDown = true;
        // isCoolDown stays true until the fill reaches 1. The timer is read again every frame, so
        // changing coolDownTimerWeaponSlot mid-cooldown changes how fast the rest fills.
        while (imageCoolDown.fillAmount < 1)
        {
            float timeSinceStarted = Time.time - timeStartLerp;
            float percentageComplete = timeSinceStarted / GameManager.Instance.coolDownTimerWeaponSlot;
            imageCoolDown.fillAmount = Mathf.Lerp(0, 1, percentageComplete);
            yield return null;
        }
        imageCoolDown.fillAmount = 0;
        isCoolDown = false;
        yield return null;
    }

    public void Swosh()
    {
        SwordAnim.SetTrigger("Swosh");
        AudioManager.Instance.PlaySound2D("Sword");
    }
    void OnDrawGizmosSelected()
    {
        if (!attackPoint) return;
        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }
}
