/*
 * Handles the hero's magic attack from the item in MagicSlot. Attack checks for a staff item,
 * cooldown, a held left mouse button and mana; then HeroMagicAttack spawns the item's Projectile
 * prefab and ImageCoolDown fills the overlay, blocking casts until it finishes. The cooldown
 * length goes through GameManager.coolDownTimerMagicSlot, which is set just before ImageCoolDown
 * reads it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(AudioSource))]
public class HeroMagicSlot : MonoBehaviour
{
    public static HeroMagicSlot Instance;

    public Transform projectilePoint;
    public Transform areaSpellPoint;

    public InventorySlot MagicSlot;
    public Image imageCoolDown;
    bool isCoolDown;

    void Awake() {
        Instance = this;
    }

    public void Attack() {

        if(MagicSlot.currentItem && MagicSlot.currentItem.Projectile) {

            // isCoolDown blocks new casts until the overlay has filled and reset.
            if(!isCoolDown && Input.GetMouseButton(0) && !GameManager.Instance.freezePlayerInput) {
                if(MagicSlot.currentItem.Projectile.GetComponent<HeroProjectile>()) {
                    // The 0.5 tolerance lets a cost of 20 pass with 19.5 mana. No mana is deducted
                    // here; HeroAreaSpell deducts its own manaCost when it starts.
                    if(HealthSystem.Instance.manaPoint >= MagicSlot.currentItem.manaCost - 0.5f) {
                        GameManager.Instance.coolDownTimerMagicSlot = MagicSlot.currentItem.coolDownTimer;
                        StartCoroutine(HeroMagicAttack(MagicSlot));
                        StartCoroutine(ImageCoolDown());
                    }
                    else {
                        AudioManager.Instance.PlaySound2D("SpellFail");
                        HeroText.Instance.hero("You need more Mana", 0.5f);
                    }
                }
                if(MagicSlot.currentItem.Projectile.GetComponent<HeroAreaSpell>()) {
                    
                    // Cast area spell
                    if(HealthSystem.Instance.manaPoint >= MagicSlot.currentItem.manaCost - 0.5f) {
                        GameManager.Instance.coolDownTimerMagicSlot = MagicSlot.currentItem.coolDownTimer;
                        StartCoroutine(HeroMagicAttack(MagicSlot));
                        StartCoroutine(ImageCoolDown());
                    }
                    else {
                        AudioManager.Instance.PlaySound2D("SpellFail");
                        HeroText.Instance.hero("You need more Mana", 0.5f);
                    }
                }
                
            }
            
                
        }
        else {
            AudioManager.Instance.PlaySound2D("SpellFail");
            HeroText.Instance.hero("You need a staff to use magic..", 0.5f);
        }
            

    }

    IEnumerator HeroMagicAttack(InventorySlot MagicSlot) {
        if(MagicSlot.currentItem.Projectile) {

            // The spawn point depends on the item's areaSpell flag, not on which component the
            // prefab carries.
            if(!MagicSlot.currentItem.areaSpell) {
                Instantiate(MagicSlot.currentItem.Projectile, projectilePoint.position, projectilePoint.rotation);
            }
            else {
                Instantiate(MagicSlot.currentItem.Projectile, areaSpellPoint.position, areaSpellPoint.rotation);
            }
            
        }
        else {
            HeroText.Instance.hero("Unknown spelltype", 0.5f);
        }

        yield return null;
    }

    IEnumerator ImageCoolDown() {
        var lerpStartTime = Time.time;
        
        isCoolDown = true;
        // With a 2 s timer the fill is 0.5 after 1 s. Mathf.Lerp clamps at 1, which ends the loop;
        // the fill then resets to 0 and casting is allowed again.
        while(imageCoolDown.fillAmount < 1) {
            var percentageComplete = (Time.time - lerpStartTime) / GameManager.Instance.coolDownTimerMagicSlot;
            imageCoolDown.fillAmount = Mathf.Lerp(0, 1, percentageComplete);
            yield return null;
        }
        imageCoolDown.fillAmount = 0;
        isCoolDown = false;
        yield return null;

    }
}
