/*
 * Records which of twenty elemental scrolls the player has collected and shows them in the spell
 * book UI. ScrollEnable maps an item ID to one scroll: it turns on that scroll's object, hides its
 * matching text object and sets a private flag. SaveState stores these flags together with the
 * public SpellBook flag. LoadState repeats the same visibility changes for every flag that is
 * true, so the UI after loading matches the one built by pickups. Each element has five slots, and
 * each slot is a triple of scroll object, text object and flag that must stay in step across
 * ScrollEnable, LoadState and SpellBookData.
 */
using System;
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class MagicSpellBook : MonoBehaviour, ISaveable
{
    /// <summary>
    /// Assigned in Awake; LoadState calls SpellBookEnable through it.
    /// </summary>
    public static MagicSpellBook Instance;

    /// <summary>
    /// Button shown by SpellBookEnable; nothing in this class hides it again.
    /// </summary>
    public GameObject SpellBookButton;

    /// <summary>
    /// Scroll objects shown once a scroll is owned, five per element in slot order.
    /// </summary>
    public GameObject ScrollFire1, ScrollFire2, ScrollFire3, ScrollFire4, ScrollFire5;
    public GameObject ScrollWater1, ScrollWater2, ScrollWater3, ScrollWater4, ScrollWater5;
    public GameObject ScrollEarth1, ScrollEarth2, ScrollEarth3, ScrollEarth4, ScrollEarth5;
    public GameObject ScrollAir1, ScrollAir2, ScrollAir3, ScrollAir4, ScrollAir5;

    /// <summary>
    /// Text objects hidden once the matching scroll is owned; FTxt1 pairs with ScrollFire1, WTxt2
    /// with ScrollWater2, and so on.
    /// </summary>
    public GameObject FTxt1, FTxt2, FTxt3, FTxt4, FTxt5;
    public GameObject WTxt1, WTxt2, WTxt3, WTxt4, WTxt5;
    public GameObject ETxt1, ETxt2, ETxt3, ETxt4, ETxt5;
    public GameObject ATxt1, ATxt2, ATxt3, ATxt4, ATxt5;

    /// <summary>
    /// One ownership flag per scroll. ScrollEnable sets them to true and LoadState overwrites them;
    /// they form the saved state.
    /// </summary>
    private bool Fire1, Fire2, Fire3, Fire4, Fire5;
    private bool Water1, Water2, Water3, Water4, Water5;
    private bool Earth1, Earth2, Earth3, Earth4, Earth5;
    private bool Air1, Air2, Air3, Air4, Air5;
    /// <summary>
    /// Saved and loaded with the scrolls; when it is true on load, the spell book button is shown.
    /// </summary>
    public bool SpellBook;

    private void Awake()
    {
        Instance = this;
    }

    public void SpellBookEnable()
    {
        SpellBookButton.SetActive(true);
    }

    public void ScrollEnable(int itemID)
    {
        // A repeated ID sets the same values again and changes nothing.
        switch(itemID)
        {
            // IDs 22 to 26 are Fire slots 1 to 5, in order.
            case 22:
                ScrollFire1.SetActive(true);
                FTxt1.SetActive(false);
                Fire1 = true;
                break;
            case 23:
                ScrollFire2.SetActive(true);
                FTxt2.SetActive(false);
                Fire2 = true;
                break;
            case 24:
                ScrollFire3.SetActive(true);
                FTxt3.SetActive(false);
                Fire3 = true;
                break;
            case 25:
                ScrollFire4.SetActive(true);
                FTxt4.SetActive(false);
                Fire4 = true;
                break;
            case 26:
                ScrollFire5.SetActive(true);
                FTxt5.SetActive(false);
                Fire5 = true;
                break;
            // IDs 27 to 29 are Water slots 1 to 3.
            case 27:
                ScrollWater1.SetActive(true);
                WTxt1.SetActive(false);
                Water1 = true;
                break;
            case 28:
                ScrollWater2.SetActive(true);
                WTxt2.SetActive(false);
                Water2 = true;
                break;
            case 29:
                ScrollWater3.SetActive(true);
                WTxt3.SetActive(false);
                Water3 = true;
                break;
            // Water continues at 127 and 128 for slots 4 and 5. The IDs are not contiguous, so a
            // new scroll needs its own case.
            case 127:
                ScrollWater4.SetActive(true);
                WTxt4.SetActive(false);
                Water4 = true;
                break;
            case 128:
                ScrollWater5.SetActive(true);
                WTxt5.SetActive(false);
                Water5 = true;
                break;
            // IDs 129 to 133 are Earth slots 1 to 5.
            case 129:
                ScrollEarth1.SetActive(true);
                ETxt1.SetActive(false);
                Earth1 = true;
                break;
            case 130:
                ScrollEarth2.SetActive(true);
                ETxt2.SetActive(false);
                Earth2 = true;
                break;
            case 131:
                ScrollEarth3.SetActive(true);
                ETxt3.SetActive(false);
                Earth3 = true;
                break;
            case 132:
                ScrollEarth4.SetActive(true);
                ETxt4.SetActive(false);
                Earth4 = true;
                break;
            case 133:
                ScrollEarth5.SetActive(true);
                ETxt5.SetActive(false);
                Earth5 = true;
                break;
            // IDs 134 to 138 are Air slots 1 to 5.
            case 134:
                ScrollAir1.SetActive(true);
                ATxt1.SetActive(false);
                Air1 = true;
                break;
            case 135:
                ScrollAir2.SetActive(true);
                ATxt2.SetActive(false);
                Air2 = true;
                break;
            case 136:
                ScrollAir3.SetActive(true);
                ATxt3.SetActive(false);
                Air3 = true;
                break;
            case 137:
                ScrollAir4.SetActive(true);
                ATxt4.SetActive(false);
                Air4 = true;
                break;
            case 138:
                ScrollAir5.SetActive(true);
                ATxt5.SetActive(false);
                Air5 = true;
                break;
            default:
                // Any other ID changes no flag. The ID is appended with no space, so 99 shows as
                // Unknown Scroll Type99.
                InventoryLogText.Instance.Popup("Unknown Scroll Type" + itemID);
                break;
        }

    }
    #region Save & Loading
    /// <summary>
    /// Copies the public SpellBook flag and all twenty private flags into a boxed SpellBookData.
    /// </summary>
    public virtual object SaveState()
    {
        var state = new SpellBookData()
        {
            SpellBook = SpellBook,
            Fire1 = Fire1,
            Fire2 = Fire2,
            Fire3 = Fire3,
            Fire4 = Fire4,
            Fire5 = Fire5,
            Water1 = Water1,
            Water2 = Water2,
            Water3 = Water3,
            Water4 = Water4,
            Water5 = Water5,
            Earth1 = Earth1,
            Earth2 = Earth2,
            Earth3 = Earth3,
            Earth4 = Earth4,
            Earth5 = Earth5,
            Air1 = Air1,
            Air2 = Air2,
            Air3 = Air3,
            Air4 = Air4,
            Air5 = Air5
        };

        return state;
    }

    /// <summary>
    /// Expects the boxed SpellBookData made by SaveState; any other type makes the unboxing cast
    /// throw InvalidCastException.
    /// </summary>
    public virtual void LoadState(object state)
    {
        var saveState = (SpellBookData) state;
        SpellBook = saveState.SpellBook;
        // Only a true flag acts: a false one leaves the button as it is and does not hide it.
        if (SpellBook)
        {
            Instance.SpellBookEnable();
        }

        // Each slot follows the same pattern: restore the flag, and if the scroll is owned, show
        // it and hide its text. An unowned slot's objects are left untouched, so loading does not
        // reset scrolls already shown in the scene.
        Fire1 = saveState.Fire1;
        if (Fire1)
        {
            ScrollFire1.SetActive(true);
            FTxt1.SetActive(false);
        }
        Fire2 = saveState.Fire2;
        if (Fire2)
        {
            ScrollFire2.SetActive(true);
            FTxt2.SetActive(false);
        }
        Fire3 = saveState.Fire3;
        if (Fire3)
        {
            ScrollFire3.SetActive(true);
            FTxt3.SetActive(false);
        }
        Fire4 = saveState.Fire4;
        if (Fire4)
        {
            ScrollFire4.SetActive(true);
            FTxt4.SetActive(false);
        }
        Fire5 = saveState.Fire5;
        if (Fire5)
        {
            ScrollFire5.SetActive(true);
            FTxt5.SetActive(false);
        }
        // Water slots use the same pattern; flags map to objects by slot number, not by item ID.
        Water1 = saveState.Water1;
        if (Water1)
        {
            ScrollWater1.SetActive(true);
            WTxt1.SetActive(false);
        }
        Water2 = saveState.Water2;
        if (Water2)
        {
            ScrollWater2.SetActive(true);
            WTxt2.SetActive(false);
        }
        Water3 = saveState.Water3;
        if (Water3)
        {
            ScrollWater3.SetActive(true);
            WTxt3.SetActive(false);
        }
        Water4 = saveState.Water4;
        if (Water4)
        {
            ScrollWater4.SetActive(true);
            WTxt4.SetActive(false);
        }
        Water5 = saveState.Water5;
        if (Water5)
        {
            ScrollWater5.SetActive(true);
            WTxt5.SetActive(false);
        }
        // Earth slots use the same pattern.
        Earth1 = saveState.Earth1;
        if (Earth1)
        {
            ScrollEarth1.SetActive(true);
            ETxt1.SetActive(false);
        }
        Earth2 = saveState.Earth2;
        if (Earth2)
        {
            ScrollEarth2.SetActive(true);
            ETxt2.SetActive(false);
        }
        Earth3 = saveState.Earth3;
        if (Earth3)
        {
            ScrollEarth3.SetActive(true);
            ETxt3.SetActive(false);
        }
        Earth4 = saveState.Earth4;
        if (Earth4)
        {
            ScrollEarth4.SetActive(true);
            ETxt4.SetActive(false);
        }
        Earth5 = saveState.Earth5;
        if (Earth5)
        {
            ScrollEarth5.SetActive(true);
            ETxt5.SetActive(false);
        }
        // Air slots use the same pattern.
        Air1 = saveState.Air1;
        if (Air1)
        {
            ScrollAir1.SetActive(true);
            ATxt1.SetActive(false);
        }
        Air2 = saveState.Air2;
        if (Air2)
        {
            ScrollAir2.SetActive(true);
            ATxt2.SetActive(false);
        }
        Air3 = saveState.Air3;
        if (Air3)
        {
            ScrollAir3.SetActive(true);
            ATxt3.SetActive(false);
        }
        Air4 = saveState.Air4;
        if (Air4)
        {
            ScrollAir4.SetActive(true);
            ATxt4.SetActive(false);
        }
        Air5 = saveState.Air5;
        if (Air5)
        {
            ScrollAir5.SetActive(true);
            ATxt5.SetActive(false);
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
        var saveState = (SpellBookData) state;
    }

    /// <summary>
    /// Field names match the component's fields one for one. When a slot is added, this struct,
    /// SaveState and LoadState must all change together.
    /// </summary>
    [Serializable]
    private struct SpellBookData
    {
        public bool SpellBook,
                    Fire1,
                    Fire2,
                    Fire3,
                    Fire4,
                    Fire5,
                    Water1,
                    Water2,
                    Water3,
                    Water4,
                    Water5,
                    Earth1,
                    Earth2,
                    Earth3,
                    Earth4,
                    Earth5,
                    Air1,
                    Air2,
                    Air3,
                    Air4,
                    Air5;
    }
    #endregion
}
