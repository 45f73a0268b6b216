/*
 * Inventory UI item that can be dragged between slots, shows a stat popup on hover, and is used on
 * left click. When a drag starts, the item records its current parent as originalSlot, stops
 * blocking raycasts so the slot or area underneath receives the drop, grows in size, and moves
 * under InventoryManager.draggables. When the drag ends, size and raycasts are restored. If no
 * drop handler moved the item elsewhere, it returns to originalSlot. InventoryDrop reads the slot
 * flags and stat fields when the item is dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler, IDragHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    private RectTransform rectTransform;

    public CanvasGroup canvasGroup;

    public Transform originalSlot;

    public bool inArmorSlot;

    public bool inWeaponSlot;

    public bool inMagicSlot;

    public bool inHelmetSlot;

    public bool inLegSlot;

    public bool inFeetSlot;

    public GameObject worldItem;
    public GameObject Projectile;

    [Header("Item Specific")]
    public string itemName = "NoName";

    public string itemDescription = "NoDescription";

    [Header("EquipType 0 = None")]

    [Header("EquipType 1 = Weapon | 2 = Armor | 3 = Magical")]
    [Header("EquipType 4 = Health | 5 = Mana | 6 = Health&Mana")]
    [Header("EquipType 7 = Helmet | 8 = Legs | 9 = Feet | 10 = Scroll")]
    public int equipType;
    public int Health;
    public int Mana;
    public int Armor;
    public int Damage;
    public int Strength;
    public int Luck;
    public int manaCost;
    public int itemID;
    public bool noSwordEffect;
    public bool areaSpell;
    public float coolDownTimer;
    public bool Stackable;
    public bool projectileWeapon;

    public Text Amount;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // delta is in screen pixels, and dividing by the canvas scale factor gives canvas units:
        // 10 px at scale 2 moves the item 5 units.
        rectTransform.anchoredPosition += eventData.delta / InventoryManager.Instance.interfaceCanvas.scaleFactor;

        gameObject.transform.SetParent(InventoryManager.Instance.draggables);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Lets raycasts pass through the dragged item to the drop target underneath.
        canvasGroup.blocksRaycasts = false;
        rectTransform.localScale += new Vector3(0.3f, 0.3f, 0.3f);
        originalSlot = transform.parent.transform;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        canvasGroup.blocksRaycasts = true;
        rectTransform.localScale -= new Vector3(0.3f, 0.3f, 0.3f);
        // If the item is still under draggables, no drop target reparented it, so it snaps back to
        // its slot.
        if (transform.parent == InventoryManager.Instance.draggables)
        {
            transform.SetParent(originalSlot);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        string textString = itemName;

        if (itemDescription != "")
            textString = textString + " - " + itemDescription;

        string popupString = "";

        // Only positive stats are listed; Health 20 with Mana 0 adds just a green Health +20
        // entry.
        if (Health > 0)
            popupString = popupString + "<color=#02C300FF>Health</color>" + " +" + Health + " ";
       
        if (Mana > 0)
            popupString = popupString + "<color=#00ADf1FF>Mana</color>" + " +" + Mana + " ";

        if (Armor > 0)
            popupString = popupString + "<color=#02C300FF>Armor</color>" + " +" + Armor + " ";

        if (Damage > 0)
            popupString = popupString + "<color=#FF2E0DFF>Damage</color>" + " +" + Damage + " ";

        if (manaCost > 0)
            popupString = popupString + "<color=#00ADf1FF>Mana cost</color>" + " " + manaCost + " ";

        if (coolDownTimer > 0)
            popupString = popupString + "<color=orange>Cool Down</color>" + " " + coolDownTimer.ToString() + "s ";

        // The stat line is added after a newline only when at least one stat is positive.
        if (popupString != "")
            textString = textString + "\n" + popupString;

        InventoryLogText.Instance.Popup(textString);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Empty text starts a two-second timer that only keeps the popup blank.
        InventoryLogText.Instance.Popup("");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // The item must sit directly under an InventorySlot, whose currentItem is passed on.
            InventorySlot itemSlot = transform.parent.GetComponent<InventorySlot>();
            // A click that ends a drag is ignored.
            if (!eventData.dragging)
            {
                // The checks are separate ifs, not else-ifs. Types 0 and 4 use Health, 5 and the
                // value of ItemEquipType.Magic use Mana, 6 uses both, and 10 uses neither.
                if (equipType == 0)
                {                    
                    InventoryManager.Instance.UseItem(itemSlot.currentItem, Health, 0);
                }
                if (equipType == InventoryManager.ItemEquipType.Magic)
                    InventoryManager.Instance.UseItem(itemSlot.currentItem, Mana, 0);

                if (equipType == 4)
                    InventoryManager.Instance.UseItem(itemSlot.currentItem, Health, 0);

                if (equipType == 5)
                    InventoryManager.Instance.UseItem(itemSlot.currentItem, Mana, 0);

                if (equipType == 6)
                    InventoryManager.Instance.UseItem(itemSlot.currentItem, Health, Mana);

                if (equipType == 10)
                    InventoryManager.Instance.UseItem(itemSlot.currentItem, 0, 0);
            }
        }
    }
}
