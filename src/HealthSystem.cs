/*
 * Tracks the hero's health, mana, armor and stat counters, draws the health and mana bars, and
 * runs poison, regeneration and death. Update drives the timed effects each frame: regeneration
 * and poison count down their own timers and call HealDamage, RestoreMana or TakeDamage. Those
 * methods clamp the values and redraw through UpdateGraphics. TakeDamage starts the HeroHurts
 * flash, which hands over to HeroDied once hit points are gone, and HeroDead keeps death from
 * running twice. Counter updates push their text to InventoryStats, and SaveState and LoadState
 * carry the values through HeroData.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class HealthSystem : MonoBehaviour, ISaveable
{
    /// <summary>
    /// Set in Awake; other scripts reach the hero's stats through this reference.
    /// </summary>
    public static HealthSystem Instance;

    public float hitPoint = 20.0f;
    public float maxHitPoint = 20.0f;
    public float manaPoint = 20.0f;
    public float maxManaPoint = 20.0f;
    public Image currentHealthBar;
    public Text healthText;
    public Image currentManaBar;
    public Text manaText;
    public int armorBase = 0;
    public int armorExtra = 0;
    /// <summary>
    /// Recomputed by UpdateArmor as armorBase plus armorExtra; TakeDamage reads it.
    /// </summary>
    public int armorTotal = 0;
    public int luckTotal = 0;
    public int strengthTotal = 0;
    public int movesTotal = 0;

    /// <summary>
    /// Integer divisor for armor in TakeDamage; it must not be zero, because integer division by
    /// zero throws.
    /// </summary>
    public int armorDivider = 3;

    private int killsTotal = 0;
    private int secretsTotal = 0;

    private bool HeroDead;

    public bool Poisoned;
    private float poisonTimeleft;
    public float poisonDamagePoints = 10f;
    public float poisonUpdateInterval = 5;

    /// <summary>
    /// Poison progress: it grows by 12 on each poison tick and the poison is cured at 60, so a
    /// poisoning lasts five ticks.
    /// </summary>
    public int PoisonActive;
    public GameObject PoisonDrop;

    public bool Regenerate = true;
    public float regen = 0.1f;
    public float regenUpdateInterval = 6;

    private float regenTimeleft;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UpdateGraphics();
        // Adding zero only recomputes armorTotal from the Inspector values.
        UpdateArmor(0);

        // Both timers start full, so the first regeneration and poison ticks come one whole
        // interval after Start.
        regenTimeleft = regenUpdateInterval;
        poisonTimeleft = poisonUpdateInterval;
    }

    void Update()
    {
        if(Regenerate)
        {
            Regen();
        }

        // God mode refills health and mana every frame, so damage taken in it is restored on the
        // next frame.
        if (GameManager.Instance.godMode)
        {
            HealDamage(maxHitPoint);
            RestoreMana(maxManaPoint);
        }

        if (HeroCastSpell.Instance.ImortalActive)
        {
            HealDamage(maxHitPoint);
        }

        if (Poisoned)
        {
            poisonDamage();
        }
    }

    public void GetPoisoned()
    {
        // Only a fresh poisoning resets progress; calling this again while poisoned does not
        // extend the poison.
        if (!Poisoned)
        {
            PoisonActive = 0;
            Poisoned = true;
        }
    }

    public void HealPoisoned()
    {
        if(Poisoned)
        {
            PoisonActive = 0;
            Poisoned = false;
            PoisonDrop.SetActive(false);
        }
    }

    private void poisonDamage()
    {
        poisonTimeleft -= Time.deltaTime;
        // The poison indicator is switched on every frame while Poisoned is true, and HealPoisoned
        // hides it.
        PoisonDrop.SetActive(true);

        if (poisonTimeleft <= 0f)
        {
            TakeDamage(poisonDamagePoints);
            poisonTimeleft = poisonUpdateInterval;
            // With the defaults the hero takes 10 damage every 5 seconds. After 5 ticks (25
            // seconds) PoisonActive reaches 60 and the poison ends.
            PoisonActive += 12;
        }

        if (PoisonActive >= 60)
        {
            HealPoisoned();
        }
    }

    void Regen()
    {
        regenTimeleft -= Time.deltaTime;

        if (regenTimeleft <= 0f)
        {
            // The default of 0.1 every 6 seconds gives 1 hit point and 1 mana per minute.
            HealDamage(regen);
            RestoreMana(regen);
            UpdateGraphics();
            regenTimeleft = regenUpdateInterval;
        }
    }

    private void UpdateHealthBar()
    {
        float ratio = hitPoint / maxHitPoint;
        // Slides the bar left by the missing fraction of its width: width 200 and ratio 0.25 give
        // x = 50 - 200 = -150.
        currentHealthBar.rectTransform.localPosition = new Vector3(currentHealthBar.rectTransform.rect.width * ratio - currentHealthBar.rectTransform.rect.width, 0, 0);
        // ToString("0") rounds to whole numbers, so 12.6 of 20 shows as 13/20.
        healthText.text = hitPoint.ToString("0") + "/" + maxHitPoint.ToString("0");
        InventoryStats.Instance.Health("Health "+healthText.text);
    }

    public void TakeDamage(float Damage)
    {
        // Armor is integer-divided before it is subtracted: armorTotal 7 with divider 3 removes 2,
        // so 10 damage becomes 8.
        Damage -= (armorTotal/armorDivider);
        // Every hit does at least 1 damage, however high the armor.
        if (Damage < 1f)
        {
            Damage = 1f;
        }

        hitPoint -= Damage;
        // Anything below 1 counts as dead and is zeroed, so a hero left with 0.5 hit points dies
        // in HeroHurts.
        if (hitPoint < 1)
        {
            hitPoint = 0;
        }

        UpdateGraphics();

        // Each hit while alive starts its own HeroHurts, so hits close together run overlapping
        // flashes.
        if (!HeroDead)
        {
            StartCoroutine(HeroHurts());
        }
    }

    public void HealDamage(float Heal)
    {
        hitPoint += Heal;
        if (hitPoint > maxHitPoint)
        {
            hitPoint = maxHitPoint;
        }

        UpdateGraphics();
    }

    private void UpdateManaBar()
    {
        float ratio = manaPoint / maxManaPoint;
        currentManaBar.rectTransform.localPosition = new Vector3(currentManaBar.rectTransform.rect.width * ratio - currentManaBar.rectTransform.rect.width, 0, 0);
        manaText.text = manaPoint.ToString("0") + "/" + maxManaPoint.ToString("0");
        InventoryStats.Instance.Mana("Mana "+manaText.text);
    }

    public void UseMana(float Mana)
    {
        manaPoint -= Mana;
        // Mana below 1 is zeroed, the same rule TakeDamage uses for health.
        if (manaPoint < 1)
        {
            manaPoint = 0;
        }

        UpdateGraphics();
    }

    public void RestoreMana(float Mana)
    {
        manaPoint += Mana;
        if(manaPoint > maxManaPoint)
        {
            manaPoint = maxManaPoint;
        }
      
        UpdateGraphics();
    }

    public void UpdateGraphics()
    {
        UpdateHealthBar();
        UpdateManaBar();
    }

    public void UpdateArmor(int Armor)
    {
        armorExtra += Armor;
        armorTotal = armorBase + armorExtra;
    }

    public void UpdateLuck(int Luck)
    {
        luckTotal += Luck;
        InventoryStats.Instance.Luck("Luck " + luckTotal.ToString());
    }

    public void UpdateStrength(int Strength)
    {
        strengthTotal += Strength;
        InventoryStats.Instance.Strength("Strength " + strengthTotal.ToString());
    }

    public void UpdateMoves(int Moves)
    {
        movesTotal += Moves;
        InventoryStats.Instance.Moves("Moves " + movesTotal.ToString());
    }

    public void UpdateKills(int Kills)
    {
        killsTotal += Kills;
        InventoryStats.Instance.Kills("Enemies killed " + killsTotal.ToString());
    }

    public void UpdateSecrets(int Secrets)
    {
        secretsTotal += Secrets;
        // The secret total shown is fixed at 23 in the text.
        InventoryStats.Instance.Secrets("Secrets " + secretsTotal.ToString() + "/23");
    }

    IEnumerator HeroHurts()
    {
        AudioManager.Instance.PlaySound2D("HeroHurt");
        EasyFader.FadeIn(Color.red, 0.05f);
        yield return new WaitForSeconds(0.05f);
        EasyFader.FadeOut(Color.red, 0.05f);
        yield return new WaitForSeconds(0.05f);
        
        // Checked after the 0.1-second flash. HeroDied sets HeroDead before its first yield, so
        // overlapping flashes start it at most once.
        if (hitPoint < 1 && !HeroDead)
        {
            yield return StartCoroutine(HeroDied());
        }
        else
        {
            yield return null;
        }
    }

    IEnumerator HeroDied()
    {
        HeroDead = true;
        // Input stays frozen through the 3-second wait before the HeroDies scene loads.
        GameManager.Instance.freezePlayerInput = true;
        AudioManager.Instance.PlaySound2D("HeroDies");
        Die.Instance.dieAnim();
        EasyFader.FadeIn(Color.red, 2f);
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("HeroDies");
        yield return null;
    }

    #region Save & Loading
    public object SaveState()
    {
        var state = new HeroData()
        {
            hitPoint = hitPoint,
            maxHitPoint = maxHitPoint,
            manaPoint = manaPoint,
            maxManaPoint = maxManaPoint,
            luckTotal = luckTotal,
            strengthTotal = strengthTotal,
            movesTotal = movesTotal,
            killsTotal = killsTotal,
            secretsTotal = secretsTotal,
            Poisoned = Poisoned,
            PoisonActive = PoisonActive
        };
        return state;
    }

    public void LoadState(object state)
    {
        var saveState = (HeroData) state;
        hitPoint = saveState.hitPoint;
        maxHitPoint = saveState.maxHitPoint;
        manaPoint = saveState.manaPoint;
        maxManaPoint = saveState.maxManaPoint;
        luckTotal = saveState.luckTotal;
        strengthTotal = saveState.strengthTotal;
        movesTotal = saveState.movesTotal;
        killsTotal = saveState.killsTotal;
        secretsTotal = saveState.secretsTotal;

        // Redraws the bars and, by adding zero, sends each counter's text to InventoryStats again.
        UpdateGraphics();
        UpdateLuck(0);
        UpdateStrength(0);
        UpdateMoves(0);
        UpdateKills(0);
        UpdateSecrets(0);

        // The poison fields are restored after the redraw. The poison timer is not part of
        // HeroData and keeps its current value.
        Poisoned = saveState.Poisoned;
        PoisonActive = saveState.PoisonActive;
        if (Poisoned)
        {
            GetPoisoned();
        }

    }

    public bool NeedsToBeSaved()
    {
        return true;
    }

    public bool NeedsReinstantiation()
    {
        return false;
    }

    public void GotAddedAsChild(GameObject obj, GameObject hisParent)
    {
    }

    public void PostInstantiation(object state)
    {
        var saveState = (HeroData) state;
    }

    [Serializable]
    private struct HeroData
    {
        public float hitPoint,
                    maxHitPoint,
                    manaPoint,
                    maxManaPoint;

        public int  luckTotal,
                    strengthTotal,
                    movesTotal,
                    killsTotal,
                    secretsTotal;

        public bool Poisoned;
        public int PoisonActive;
    }
    #endregion
}
