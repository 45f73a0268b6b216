/*
 * Turns accumulated experience into a level on a triangular curve, where reaching level L takes
 * BaseExp times L(L-1)/2 experience. Each level gained grants hit point and mana bonuses, and
 * every third level adds luck and strength. GainExp adds experience, clamps it at the cap computed
 * by LoadProgress, recomputes the level and hands any rise to LevelUp. UIProgress then updates the
 * InventoryStats text. Start must run LoadProgress before GainExp is called, because MaxExp is
 * zero until then.
 */
using System;
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class XPSystem : MonoBehaviour, ISaveable
{
    public static XPSystem Instance;

    public int BaseExp = 100;

    [Range(1, 2000)]
    public int MaxLevel = 200;

    public int LevelupHitPoints = 6;
    public int LevelupManaPoints = 6;

    private int MaxExp;

    private int Level = 1;
    private int LevelUpCheck = 1;

    private bool MaxLevelReached;

    private int TotalExp = 0;
    private int RequiredExp;

    private int LuckCounter=0;
    private int StrengthCounter = 0;

    void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        LoadProgress();
    }

    public void GainExp(int xp)
    {
        TotalExp += xp;

        if (TotalExp >= MaxExp)
        {
            TotalExp = MaxExp;
            PopupText.Instance.Popup("Max level reached!");
            MaxLevelReached = true;
        }
        else
        {
            PopupText.Instance.Popup(xp.ToString() + " XP");
        }

        // Inverts the threshold, with 8 * TotalExp / BaseExp done in integer math. BaseExp 100 and
        // TotalExp 300 give 24, then sqrt(25)/2 + 0.5 = 3, so the level is 3.
        Level = (int)(0.5f + Mathf.Sqrt(1 + 8 * TotalExp / BaseExp) / 2f);

        if (Level>LevelUpCheck)
            LevelUp();

        UIProgress();
    }

    private void LevelUp()
    {
        var levelUps = Level - LevelUpCheck;
        // Runs one pass per level gained, so a jump of several levels still grants every bonus.
        // Luck and strength each rise by 1 on every third level.
        for (int i = 1; i <= levelUps; i++)
        {
            LuckCounter++;
            if (LuckCounter == 3)
            {
                HealthSystem.Instance.UpdateLuck(1);
                LuckCounter = 0;
            }

            StrengthCounter++;
            if (StrengthCounter == 3)
            {
                HealthSystem.Instance.UpdateStrength(1);
                StrengthCounter = 0;
            }

            HealthSystem.Instance.maxHitPoint += LevelupHitPoints;
            HealthSystem.Instance.maxManaPoint += LevelupManaPoints;
            // Adding zero redraws the bars with the raised maximums.
            HealthSystem.Instance.HealDamage(0f);
            HealthSystem.Instance.RestoreMana(0f);
        }
        LevelUpCheck = Level;
        HeroText.Instance.hero("Level up!\n" + Level, 0.5f);
        AudioManager.Instance.PlaySound2D("LevelUp");
    }

    private void UIProgress()
    {
        // Threshold for the next level: at level 3 with BaseExp 100 it is 100 * (16 - 4) / 2 =
        // 600.
        RequiredExp = (int)(BaseExp * (Mathf.Pow(Level + 1, 2) - (Level + 1)) / 2);

        if (MaxLevelReached)
        {
            UpdateXPBar(TotalExp, TotalExp);
            UpdateLevelBar(Level, MaxLevel);
        }
        else
        {
            UpdateXPBar(TotalExp, RequiredExp);
            UpdateLevelBar(Level, MaxLevel);
        }
    }

    public void UpdateXPBar(double Curr, double Max)
    {
        InventoryStats.Instance.XP("XP/Next " + Curr.ToString("0") + "/" + Max.ToString("0"));
    }

    public void UpdateLevelBar(double Curr, double Max)
    {
        InventoryStats.Instance.Level("Level " + Curr.ToString("0"));
    }

    private void LoadProgress()
    {
        Level = (int)(0.5f + Mathf.Sqrt(1 + 8 * TotalExp / BaseExp) / 2f);
        // Setting LevelUpCheck to the recomputed level keeps a load from granting the level-up
        // bonuses again.
        LevelUpCheck = Level;
        // With the defaults, the cap is 100 * (40000 - 200) / 2 = 1,990,000 experience, which is
        // level 200.
        MaxExp = (int)(BaseExp * (Mathf.Pow(MaxLevel, 2) - MaxLevel) / 2);

        if (TotalExp >= MaxExp) MaxLevelReached = true;
        UIProgress();
    }

    #region Save & Loading
    public object SaveState()
    {
        var state = new HeroData()
        {
            Level = Level,
            TotalExp = TotalExp
        };
        return state;
    }

    public void LoadState(object state)
    {
        var saveState = (HeroData) state;
        Level = saveState.Level;
        TotalExp = saveState.TotalExp;
        // LoadProgress overwrites the loaded Level with the value recomputed from TotalExp.
        LoadProgress();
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
        public int Level,
                   TotalExp;
    }
    #endregion
}
