/*
 * Applies a one-time bonus when a magic item is clicked, chosen by Type: rings and orbs raise the
 * hero's maximum health or mana, charms raise luck or strength, the spellbook sets and enables
 * MagicSpellBook's book, and the scroll only shows a message. Collecting hides the item's collider
 * and sprite instead of destroying it, so the object remains to save the collected flag, and
 * LoadState hides it again after a load.
 */
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class MagicItems : Clickable, ISaveable
{
    /// <summary>
    /// True once the item has been taken; it is the only saved state and is set only in OnCollect
    /// or LoadState.
    /// </summary>
    private bool collected;
    public enum LootType { HealthRing, ManaRing, PurpleRing, Scroll, BlueOrb, RedOrb, PurpleOrb, OwlRing, SpellBook, RabbitsFoot, FourLeafClover, HorseShoe, YellowOrb, YellowRing }
    /// <summary>
    /// These constants mirror the enum ordinals, from HealthRing 0 to YellowRing 13.
    /// </summary>
    public const int HealthRing = 0;
    public const int ManaRing = 1;
    public const int PurpleRing = 2;
    public const int Scroll = 3;
    public const int BlueOrb = 4;
    public const int RedOrb = 5;
    public const int PurpleOrb = 6;
    public const int OwlRing = 7;
    public const int SpellBook = 8;
    public const int RabbitsFoot = 9;
    public const int FourLeafClover = 10;
    public const int HorseShoe = 11;
    public const int YellowOrb = 12;
    public const int YellowRing = 13;

    [Header("LootType")]
    public LootType Type;

    protected override void OnClick()
    {
        // The checks are separate ifs, but Type holds one value, so at most one branch runs per
        // click.
        if (Type == LootType.HealthRing)
        {
            HeroText.Instance.hero("You found a health ring\nHealth increased by 2", 0.5f);
            // Raising the maximum and then calling HealDamage with zero adds no health by amount;
            // any effect of that call comes from how HealthSystem treats the new maximum. Example:
            // a maximum of 10 becomes 12.
            HealthSystem.Instance.maxHitPoint = HealthSystem.Instance.maxHitPoint + 2.0f;
            HealthSystem.Instance.HealDamage(0);
            OnCollect("Ping");
        }

        if (Type == LootType.ManaRing)
        {
            HeroText.Instance.hero("You found a mana ring\nMana increased by 2", 0.5f);
            HealthSystem.Instance.maxManaPoint = HealthSystem.Instance.maxManaPoint + 2.0f;
            // Same pattern for mana: the cap grows by 2 and RestoreMana is passed zero.
            HealthSystem.Instance.RestoreMana(0);
            OnCollect("Ping");
        }

        if (Type == LootType.PurpleRing)
        {
            HeroText.Instance.hero("You found a purple ring\nMana increased by 2\nHealth increased by 2", 0.5f);
            // Purple and owl items raise both caps by the same step: 2 here, 4 for the purple orb
            // and 6 for the owl ring.
            HealthSystem.Instance.maxHitPoint = HealthSystem.Instance.maxHitPoint + 2.0f;
            HealthSystem.Instance.HealDamage(0);
            HealthSystem.Instance.maxManaPoint = HealthSystem.Instance.maxManaPoint + 2.0f;
            HealthSystem.Instance.RestoreMana(0);
            OnCollect("Ping");
        }

        if (Type == LootType.Scroll)
        {
            HeroText.Instance.hero("You found a magic scroll", 0.5f);
            OnCollect("Scroll");
        }

        if (Type == LootType.BlueOrb)
        {
            HeroText.Instance.hero("You found a strange orb\nMana increased by 4", 0.5f);
            // Orbs double the ring step: the blue orb adds 4 to the mana cap.
            HealthSystem.Instance.maxManaPoint = HealthSystem.Instance.maxManaPoint + 4.0f;
            HealthSystem.Instance.RestoreMana(0);
            OnCollect("Ping");
        }

        if (Type == LootType.RedOrb)
        {
            HeroText.Instance.hero("You found a strange orb\nHealth increased by 4", 0.5f);
            HealthSystem.Instance.maxHitPoint = HealthSystem.Instance.maxHitPoint + 4.0f;
            HealthSystem.Instance.HealDamage(0);
            OnCollect("Ping");
        }

        if (Type == LootType.PurpleOrb)
        {
            HeroText.Instance.hero("You found a strange orb\nHealth increased by 4\nMana increased by 4", 0.5f);
            HealthSystem.Instance.maxHitPoint = HealthSystem.Instance.maxHitPoint + 4.0f;
            HealthSystem.Instance.HealDamage(0);
            HealthSystem.Instance.maxManaPoint = HealthSystem.Instance.maxManaPoint + 4.0f;
            HealthSystem.Instance.RestoreMana(0);
            OnCollect("Ping");
        }

        if (Type == LootType.OwlRing)
        {
            HeroText.Instance.hero("You found an owl ring\nMana increased by 6\nHealth increased by 6", 0.5f);
            HealthSystem.Instance.maxHitPoint = HealthSystem.Instance.maxHitPoint + 6.0f;
            HealthSystem.Instance.HealDamage(0);
            HealthSystem.Instance.maxManaPoint = HealthSystem.Instance.maxManaPoint + 6.0f;
            HealthSystem.Instance.RestoreMana(0);
            OnCollect("Ping");
        }

        if (Type == LootType.SpellBook)
        {
            // When a spellbook is already owned the item is not collected, so it stays visible and
            // clickable.
            if (MagicSpellBook.Instance.SpellBook)
            {
                HeroText.Instance.hero("You allready have a spellbook", 0.5f);
            }
            else
            {
                HeroText.Instance.hero("You found an old Spellbook", 0.5f);
                MagicSpellBook.Instance.SpellBook = true;
                MagicSpellBook.Instance.SpellBookEnable();
                OnCollect("Ping");
            }
        }

        if (Type == LootType.RabbitsFoot)
        {
            HeroText.Instance.hero("You found a rabbits foot\nLuck increased", 0.5f);
            // The three luck charms have the same effect, each adding 1 through UpdateLuck.
            HealthSystem.Instance.UpdateLuck(1);
            OnCollect("Ping");
        }

        if (Type == LootType.FourLeafClover)
        {
            HeroText.Instance.hero("You found a for leaf clover\nLuck increased", 0.5f);
            HealthSystem.Instance.UpdateLuck(1);
            OnCollect("Ping");
        }

        if (Type == LootType.HorseShoe)
        {
            HeroText.Instance.hero("You found a golden horse shoe\nLuck increased", 0.5f);
            HealthSystem.Instance.UpdateLuck(1);
            OnCollect("Ping");
        }

        if (Type == LootType.YellowOrb)
        {
            HeroText.Instance.hero("You found a strange orb\nStrength increased", 0.5f);
            // The yellow orb and the yellow ring both add 1 strength.
            HealthSystem.Instance.UpdateStrength(1);
            OnCollect("Ping");
        }

        if (Type == LootType.YellowRing)
        {
            HeroText.Instance.hero("You found a strength Ring\nStrength increased", 0.5f);
            HealthSystem.Instance.UpdateStrength(1);
            OnCollect("Ping");
        }
    }

    protected virtual void OnCollect(string sound)
    {
        // Marking collected first means any later SaveState records the item as taken.
        collected = true; ;
        AudioManager.Instance.PlaySound2D(sound);
        // Disabling the collider stops the object from taking further clicks, and hiding the
        // sprite removes it from view, while the object itself stays in the scene for saving.
        GetComponent<Collider>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = (false);
    }

    [System.Serializable]
    private struct MagicItemData
    {
        /// <summary>
        /// Only the collected flag is persisted; Type and the hero's stat changes are not part of
        /// this record.
        /// </summary>
        public bool collected;
    }

    public object SaveState()
    {
        var magicItemData = new MagicItemData()
        {
            collected = collected
        };
        return magicItemData;
    }

    public void LoadState(object state)
    {
        var itemData = (MagicItemData)state;
        collected = itemData.collected;
        // A false flag leaves the components as they are, so only collected items get hidden on
        // load.
        if (collected)
        {
            GetComponent<Collider>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = (false);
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
        var itemData = (MagicItemData)state;
    }
}
