/*
 * Clickable key pickup. OnClick shows a message matching Type, then OnCollect marks it collected,
 * plays the "Key" sound, and hides it by disabling both its collider and its SpriteRenderer. The
 * collected flag is saved, and LoadState hides a collected item the same way, without the message
 * or sound.
 */
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class Valuables : Clickable, ISaveable
{
    public enum LootType { CopperKey, SilverKey, GoldKey, SmaragdKey, RubyKey, SkullKey}
    [Header("LootType")]
    public LootType Type;
    /// <summary>
    /// Not serialized for the inspector. It reaches saves only through SaveState.
    /// </summary>
    private bool collected;

    public int Value;
    /// <summary>
    /// These values match the enum members' default numbering, CopperKey 0 through SkullKey 5.
    /// </summary>
    public const int CopperKey = 0;
    public const int SilverKey = 1;
    public const int GoldKey = 2;
    public const int SmaragdKey = 3;
    public const int RubyKey = 4;
    public const int SkullKey = 5;

    protected override void OnClick()
    {
        // Separate ifs rather than else-if, but Type holds one value, so only one branch runs. All
        // six use the same "Key" sound.
        if (Type == LootType.CopperKey)
        {
            HeroText.Instance.hero("You found a copper key", 0.5f);
            OnCollect("Key");
        }
        if (Type == LootType.SilverKey)
        {
            HeroText.Instance.hero("You found a silver key", 0.5f);
            OnCollect("Key");
        }
        if (Type == LootType.GoldKey)
        {
            HeroText.Instance.hero("You found a gold key", 0.5f);
            OnCollect("Key");
        }
        if (Type == LootType.SmaragdKey)
        {
            HeroText.Instance.hero("You found a smaragd key", 0.5f);
            OnCollect("Key");
        }
        if (Type == LootType.RubyKey)
        {
            HeroText.Instance.hero("You found a ruby key", 0.5f);
            OnCollect("Key");
        }
        if (Type == LootType.SkullKey)
        {
            HeroText.Instance.hero("You found a skull key", 0.5f);
            OnCollect("Key");
        }
    }

    /// <summary>
    /// Virtual, so a subclass can change what collecting does.
    /// </summary>
    protected virtual void OnCollect(string sound)
    {
        collected = true;
        AudioManager.Instance.PlaySound2D(sound);
        GetComponent<Collider>().enabled = false;
        // Needs a SpriteRenderer on the same GameObject, or GetComponent returns null and this
        // line throws.
        GetComponent<SpriteRenderer>().enabled = false;
    }

    [System.Serializable]
    private struct ValuablesItemData
    {
        public bool collected;
    }

    public object SaveState()
    {
        return new ValuablesItemData()
        {
            collected = collected,
        };
    }

    public void LoadState(object state)
    {
        var data = (ValuablesItemData)state;
        collected = data.collected;
        if (collected)
        {
            GetComponent<Collider>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = false;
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
        var data = (ValuablesItemData)state;
    }
}
