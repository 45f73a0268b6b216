/*
 * Runs the player's inventory: it places item objects into UI slots, tracks how many of each
 * stackable consumable the player holds, and applies an item's effect when it is used. Slots 0 to
 * 5 are searched as the quick-access bar and slots 6 onward as the backpack. PickupItem and
 * RestoreItem instantiate an item's inventory prefab under a slot and set its amount label.
 * UseItem and DropItem later read the same per-type counters, lower or clear them, and free the
 * slot once nothing is left. The nineteen counters are the only state written to and read back
 * from the save system; the slot contents are rebuilt through RestoreItem, which displays whatever
 * the counters hold at that moment.
 */
using UnityEngine;
using SaveLoadSystem;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour, ISaveable
{
    /// <summary>
    /// Static handle that other scripts use to reach this manager. Each instance's Awake overwrites
    /// it, so with several managers in a scene the last one to wake wins.
    /// </summary>
    public static InventoryManager Instance;

    /// <summary>
    /// Names six of the equipType values; UseItem also switches on the plain numbers 0, 4, 5, 6 and
    /// 10 for quest items, health food, mana, super potions and spell scrolls, so any new type
    /// value has to be added there as well.
    /// </summary>
    public static class ItemEquipType
    {
        public const int Weapon = 1;
        public const int Armor = 2;
        public const int Magic = 3;
        public const int Helmet = 7;
        public const int Leg = 8;
        public const int Boot = 9;
    }

    /// <summary>
    /// Ordered slot list: the methods here treat indices 0 to 5 as quick access and every index
    /// from 6 upward as the backpack, so the array needs at least six entries for the backpack
    /// searches to find anything.
    /// </summary>
    public InventorySlot[] inventorySlots;
    public Canvas interfaceCanvas;
    public Transform draggables;
    /// <summary>
    /// Indexed directly by item ID, as in item[itemID].inventoryItem, so the array must be at least
    /// as long as the largest ID picked up or restored, with the matching prefab at that exact
    /// position.
    /// </summary>
    public ingameItem[] item;

    /// <summary>
    /// Looked up by tag in Start; Hero gives the position used for dropping items, and Bag's
    /// Animator plays the pickup animation.
    /// </summary>
    private Transform Hero, Bag;
    private Animator BagAnimator;
    /// <summary>
    /// Scratch value shared by several methods: it holds the last count produced by IncreaseItems,
    /// DecreaseItems or RestoreItem and is then written into a slot's amount label.
    /// </summary>
    private int numItems;
    /// <summary>
    /// One counter per stackable item type, not per slot; any slot showing that type displays this
    /// number, and these are the values SaveState and LoadState carry.
    /// </summary>
    private int numMushroom, numHoneycomb, numCarrot, numApple, numBread, numCheese, numMeat, numSteak, numHealth, numMana, numLHealth, numLMana, numSuper, numBlob;
    private int numHaste, numRage, numMystic, numPoop, numPoison;

    /// <summary>
    /// Awake runs before any Start in the scene, so other scripts can use Instance in their own
    /// Start without depending on script order.
    /// </summary>
    void Awake()
    {
            Instance = this;
    }

    void Start()
    {
        // FindWithTag returns null when no object carries the tag, so a scene without a "Hero" or
        // "Bag" object throws here and leaves Hero and BagAnimator unset for the later pickup and
        // drop code.
        Hero = GameObject.FindWithTag("Hero").transform;
        Bag = GameObject.FindWithTag("Bag").transform;
        BagAnimator = Bag.GetComponent<Animator>();     
    }

    /// <summary>
    /// Looks for the given item ID in the backpack only (slot 6 onward), stops at the first match,
    /// and can remove that item; returns whether one was found. The quick-access slots are covered
    /// by CheckItemUsed.
    /// </summary>
    public bool CheckItem(int itemID, bool removeItem)
    {
        bool returnValue = false;
        //only check backpack!!!

        for (int i = 6; i < inventorySlots.Length; i++)
        {
            // isFull is tested first so that currentItem, which may still point at an item already
            // destroyed, is only read for occupied slots.
            if (inventorySlots[i].isFull && (inventorySlots[i].currentItem.itemID == itemID))
            {
                if (removeItem)
                   RemoveItem(inventorySlots[i].currentItem.gameObject);
                returnValue = true;
                break;
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Same search as CheckItem, limited to the six quick-access slots 0 to 5.
    /// </summary>
    public bool CheckItemUsed(int itemID, bool removeItem) //using a skill from quickaccess
    {
        bool returnValue = false;

        for (int i = 0; i < 6; i++)
        {
            if (inventorySlots[i].isFull && (inventorySlots[i].currentItem.itemID == itemID))
            {
                if (removeItem)
                    RemoveItem(inventorySlots[i].currentItem.gameObject);
                returnValue = true;
                break;
            }
        }
        return returnValue;
    }


    /// <summary>
    /// Puts one unit of an item into the backpack and returns true, or shows "The inventory is
    /// full" and returns false. Stackable IDs first try to join a backpack slot already holding the
    /// same ID; otherwise, and for every other ID, the first empty backpack slot gets a fresh
    /// instance of item[itemID].inventoryItem.
    /// </summary>
    public bool PickupItem(int itemID)
    {        
        bool returnValue = false;
        bool stackableSlot = false;

        // The stackable IDs are 7 to 19, 59, 139 to 141, 158 and 159, nineteen in all, one for
        // each counter; the same test is repeated in RestoreItem and DropItem, so a new stackable
        // type needs all three places changed together with IncreaseItems, DecreaseItems,
        // DropItems, the counters and the saved struct.
        if ((itemID >= 7 && itemID <= 19) || (itemID == 59) || (itemID >= 139 && itemID <= 141) || (itemID == 158) || (itemID == 159)) //stackable
        {
            for (int i = 6; i < inventorySlots.Length; i++)
            {
                // Besides the ID, the existing item must have its own Stackable flag set; an ID in
                // the list whose prefab is not marked stackable falls through and takes a new slot
                // instead.
                if (inventorySlots[i].isFull && inventorySlots[i].currentItem.itemID == itemID && inventorySlots[i].currentItem.Stackable == true)
                {
                    BagAnimator.Play("Bag");

                    // Example: holding 2 mushrooms in slot 8, picking up another raises
                    // numMushroom to 3 and the slot's label becomes "3"; no new object is created.
                    numItems = IncreaseItems(itemID);

                    inventorySlots[i].currentItem.Amount.text = numItems.ToString();
                    returnValue = true;
                    stackableSlot = true;
                    break;
                }

            }
            // Reached when no backpack slot holds this stackable ID yet, including when it only
            // sits in a quick-access slot, since the search above starts at index 6.
            if (!stackableSlot)
            {
                for (int i = 6; i < inventorySlots.Length; i++)
                {
                    if (!inventorySlots[i].isFull)
                    {

                        
                        BagAnimator.Play("Bag");

                        // The prefab is parented to the slot's transform; RemoveItem and OnCollect
                        // later rely on that parent to find the InventorySlot again.
                        GameObject newItem = Instantiate(item[itemID].inventoryItem, inventorySlots[i].gameObject.transform);
                        inventorySlots[i].currentItem = newItem.GetComponent<InventoryItem>();


                        // The counter keeps counting from its current value, so a stack that comes
                        // back after being emptied starts from whatever numX held, and the new
                        // label shows that total.
                        numItems = IncreaseItems(itemID);

                        inventorySlots[i].currentItem.Amount.text = numItems.ToString();
                        inventorySlots[i].isFull = true;
                        returnValue = true;
                        break;


                    }
                }
            }
        }
        else
        {
            // Non-stackable items take one whole slot each and never touch the counters or the
            // amount label.
            for (int i = 6; i < inventorySlots.Length; i++)
            {
                if (!inventorySlots[i].isFull)
                {

                   
                    BagAnimator.Play("Bag");

                    GameObject newItem = Instantiate(item[itemID].inventoryItem, inventorySlots[i].gameObject.transform);
                    inventorySlots[i].currentItem = newItem.GetComponent<InventoryItem>();



                    inventorySlots[i].isFull = true;
                    returnValue = true;
                    break;


                }
            }
        }

        // returnValue stays false only when no backpack slot was free and, for stackables, no
        // matching stack was found.
        if (returnValue == false)
        {
            HeroText.Instance.hero("The inventory is full", 0.5f);
        }
        return returnValue;
    }

    /// <summary>
    /// Rebuilds an item in a given slot without searching and without changing any counter. For
    /// stackables the label is taken from the counter, so the counters need to be loaded before
    /// this is called; with numApple loaded as 4, RestoreItem(10, slot) creates an apple showing
    /// "4".
    /// </summary>
    public void RestoreItem(int itemID, InventorySlot slot)
    {
       if ((itemID >= 7 && itemID <= 19) || (itemID == 59) || (itemID >= 139 && itemID <= 141) || (itemID == 158) || (itemID == 159)) //stackable
        {
            // Unlike PickupItem, the bag animation is not played and the slot's previous isFull
            // state is not checked.
            GameObject newItem = Instantiate(item[itemID].inventoryItem, slot.gameObject.transform);
            slot.currentItem = newItem.GetComponent<InventoryItem>();
            
            // Only reads the per-type counter; every stackable ID from the test above has a case
            // here, so numItems is always replaced before the label is set.
            switch (itemID) //we need to keep track of our items mostly for the persistence part
            {
                case 7: //Mushroom                 
                    numItems = numMushroom;
                    break;

                case 8: //Honeycomb                 
                    numItems = numHoneycomb;
                    break;

                case 9: //Carrot 
                    numItems = numCarrot;
                    break;

                case 10: //Appel                 
                    numItems = numApple;
                    break;

                case 11: //Bread                
                    numItems = numBread;
                    break;

                case 12: //Cheese            
                    numItems = numCheese;
                    break;

                case 13: //raw meat                 
                    numItems = numMeat;
                    break;

                case 14: //meat                 
                    numItems = numSteak;
                    break;

                case 15: //health potion             
                    numItems = numHealth;
                    break;

                case 16: //mana potion               
                    numItems = numMana;
                    break;

                case 17: //large health potion    
                    numItems = numLHealth;
                    break;

                case 18: //large mana potion                
                    numItems = numLMana;
                    break;

                case 19: //super potion                 
                    numItems = numSuper;
                    break;                


                case 59: //blob              
                    numItems = numBlob;
                    break;


                case 139: //haste             
                    numItems = numHaste;
                    break;

                case 140: //rage                
                    numItems = numRage;
                    break;

                case 141: //invul
                    numItems = numMystic;
                    break;

                case 158: //poopie              
                    numItems = numPoop;
                    break;

                case 159: //poison             
                    numItems = numPoison;
                    break;

            }
                       

            // Sets the label and marks the slot occupied; the slot's old currentItem, if any, is
            // simply replaced by the new reference.
            slot.currentItem.Amount.text = numItems.ToString();
            slot.isFull = true;
            
        }
        else
        {
            // Non-stackable items are recreated with no amount label update.
            GameObject newItem = Instantiate(item[itemID].inventoryItem, slot.gameObject.transform);
            slot.currentItem = newItem.GetComponent<InventoryItem>();
            slot.isFull = true;

        }
    }


    /// <summary>
    /// Drops an item from the inventory into the world near the hero, logs "&lt;itemName&gt;
    /// dropped" and destroys the inventory object. Stackables drop their whole counted amount at
    /// once through DropItems.
    /// </summary>
    public void DropItem(InventoryItem item)
    {
        // Only items whose equipType equals ItemEquipType.Weapon get the "DropMetal" sound;
        // everything else plays "DropItem".
        if (item.equipType == ItemEquipType.Weapon) //swords
            AudioManager.Instance.PlaySound2D("DropMetal");
        else
            AudioManager.Instance.PlaySound2D("DropItem");

        // Same stackable ID test as PickupItem; here it decides that every unit counted for the
        // type is spawned, not just one.
        if ((item.itemID >= 7 && item.itemID <= 19) || (item.itemID == 59) || (item.itemID >= 139 && item.itemID <= 141) || (item.itemID == 158) || (item.itemID == 159)) //drop all the item
        {
            DropItems(item);
        }
        else if (item.itemID == 120 || item.itemID == 143 || item.itemID == 144) //teleportsphere can be inside the pyramids
        {
            // IDs 120, 143 and 144 are placed straight under the hero, one unit below its
            // position, without the forward offset that other items get.
            Instantiate(item.worldItem, Hero.transform.position + new Vector3(0f, -1f, 0f), Quaternion.identity);
        }
        else
        {
            // Other items appear 1.5 units in front of the hero along its forward direction and
            // one unit lower.
            Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
        }

        InventoryLogText.Instance.Popup(item.itemName + " dropped");

        // The slot's isFull flag is not changed here; freeing the slot is left to code outside
        // this method.
        Destroy(item.gameObject);
    }

    /// <summary>
    /// Spawns one world object per counted unit of the dropped type, all at the same point in front
    /// of the hero, then resets that type's counter to zero. An ID with no case here spawns
    /// nothing.
    /// </summary>
    private void DropItems(InventoryItem item)
    {
        switch (item.itemID)
        {
            case 7: //mushroom
                // Example: with numApple at 3, three separate apple world objects are instantiated
                // from item.worldItem, and numApple becomes 0 so a later pickup starts a fresh
                // count.
                for (int i = 0; i < numMushroom; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                // Reset after spawning so the count matches the now-destroyed inventory stack.
                numMushroom = 0;
                break;
            case 8: //Honeycomb
                for (int i = 0; i < numHoneycomb; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numHoneycomb = 0;
                break;
            case 9: //Carrot
                for (int i = 0; i < numCarrot; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numCarrot = 0;
                break;
            case 10: // Appel
                for (int i = 0; i < numApple; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numApple = 0;
                break;
            case 11: //Bread
                for (int i = 0; i < numBread; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numBread = 0;
                break;
            case 12: //Cheese Hunk
                for (int i = 0; i < numCheese; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numCheese = 0;
                break;
            case 13: //raw meat
                for (int i = 0; i < numMeat; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numMeat = 0;
                break;
            case 14: //meat chunk
                for (int i = 0; i < numSteak; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numSteak = 0;
                break;
            case 15: //small health
                for (int i = 0; i < numHealth; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numHealth = 0;
                break;
            case 16: //small mana
                for (int i = 0; i < numMana; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numMana = 0;
                break;
            case 17: //large health
                for (int i = 0; i < numLHealth; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numLHealth = 0;
                break;
            case 18: //large mana
                for (int i = 0; i < numLMana; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numLMana = 0;
                break;

            case 19: //super potion           
                for (int i = 0; i < numSuper; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numSuper = 0;
                break;

            case 59: //blob               
                for (int i = 0; i < numBlob; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numBlob = 0;
                break;

            case 139: //haste 
                for (int i = 0; i < numHaste; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numHaste = 0;
                break;

            case 140: //rage
                for (int i = 0; i < numRage; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numRage = 0;
                break;

            case 141: //mystic
                for (int i = 0; i < numMystic; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numMystic = 0;
                break;

            case 158: //poop
                for (int i = 0; i < numPoop; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numPoop = 0;
                break;

            case 159: //poison
                for (int i = 0; i < numPoison; i++)
                {
                    Instantiate(item.worldItem, Hero.transform.position + Hero.transform.forward * 1.5f + new Vector3(0f, -1f, 0f), Quaternion.identity);
                }
                numPoison = 0;
                break;


        }
    }

    /// <summary>
    /// Adds one to the counter for a stackable ID and returns the new total. An ID without a case
    /// leaves every counter alone and returns whatever numItems last held.
    /// </summary>
    private int IncreaseItems(int itemID)
    {
        switch (itemID)
        {
            case 7: //mushroom
                numMushroom++;
                numItems = numMushroom;
                break;
          
            case 8: //Honeycomb    
                numHoneycomb++;
                numItems = numHoneycomb;
                break;

            case 9: //Carrot   
                numCarrot++;
                numItems = numCarrot;
                break;

            case 10: //Appel    
                numApple++;
                numItems = numApple;
                break;

            case 11: //Bread    
                numBread++;
                numItems = numBread;
                break;

            case 12: //Cheese Hunk  
                numCheese++;
                numItems = numCheese;
                break;

            case 13: //raw meat         
                numMeat++;
                numItems = numMeat;
                break;

            case 14: //meat chunk 
                numSteak++;
                numItems = numSteak;
                break;

            case 15: //small health  
                numHealth++;
                numItems = numHealth;
                break;

            case 16: //small mana 
                numMana++;
                numItems = numMana;
                break;

            case 17: //large health  
                numLHealth++;
                numItems = numLHealth;
                break;

            case 18: //large mana    
                numLMana++;
                numItems = numLMana;
                break;

            case 19: //super potion 
                numSuper++;
                numItems = numSuper;
                break;


            case 59: //blob          
                numBlob++;
                numItems = numBlob;
                break;


            case 139: //haste      
                numHaste++;
                numItems = numHaste;
                break;

            case 140: //rage 
                numRage++;
                numItems = numRage;
                break;

            case 141: //mystic
                numMystic++;
                numItems = numMystic;
                break;

            case 158: //poop          
                numPoop++;
                numItems = numPoop;
                break;

            case 159: //poison     
                numPoison++;
                numItems = numPoison;
                break;
        }
        // The value is also left in numItems, where callers assign it again before writing it to
        // the slot label.
        return numItems;

    }

    /// <summary>
    /// Mirror of IncreaseItems: lowers the counter for a stackable ID by one and returns the new
    /// total, which UseItem compares with 0 to decide when the slot's item is destroyed. There is
    /// no lower bound, so the value depends on callers only consuming items that are present.
    /// </summary>
    private int DecreaseItems(int itemID)
    {
        switch (itemID)
        {
            case 7: //mushroom
                numMushroom--;
                numItems = numMushroom;
                break;

            case 8: //Honeycomb              
                numHoneycomb--;
                numItems = numHoneycomb;
                break;

            case 9: //Carrot                
                numCarrot--;
                numItems = numCarrot;
                break;

            case 10: //Appel               
                numApple--;
                numItems = numApple;
                break;

            case 11: //Bread                
                numBread--;
                numItems = numBread;
                break;

            case 12: //Cheese Hunk                
                numCheese--;
                numItems = numCheese;
                break;

            case 13: //raw meat              
                numMeat--;
                numItems = numMeat;
                break;

            case 14: //meat chunk               
                numSteak--;
                numItems = numSteak;
                break;

            case 15: //small health             
                numHealth--;
                numItems = numHealth;
                break;

            case 16: //small mana              
                numMana--;
                numItems = numMana;
                break;

            case 17: //large health              
                numLHealth--;
                numItems = numLHealth;
                break;

            case 18: //large mana                
                numLMana--;
                numItems = numLMana;
                break;

            case 19: //super potion                
                numSuper--;
                numItems = numSuper;
                break;


            case 59: //blob              
                numBlob--;
                numItems = numBlob;
                break;


            case 139: //haste             
                numHaste--;
                numItems = numHaste;
                break;

            case 140: //rage                
                numRage--;
                numItems = numRage;
                break;

            case 141: //mystic
                numMystic--;
                numItems = numMystic;
                break;

            case 158: //poop              
                numPoop--;
                numItems = numPoop;
                break;

            case 159: //poison               
                numPoison--;
                numItems = numPoison;
                break;
        }
        return numItems;

    }


    /// <summary>
    /// Applies an item's effect, picking the branch first by equipType and then by itemID.
    /// Consumables follow one pattern: apply the effect, call DecreaseItems, write the new count
    /// into the slot label, and at zero destroy the item and free the slot. Value and ValueExt come
    /// from the caller; ValueExt is read only by the super potion, for the mana part.
    /// </summary>
    public void UseItem(InventoryItem item, int Value, int ValueExt)
    {      
            // The slot is found through the item's parent transform, which PickupItem and
            // RestoreItem set when instantiating, so the item must still be a child of its
            // InventorySlot when used.
            InventorySlot slot = item.transform.parent.GetComponent<InventorySlot>();

            // The numeric cases here are equipType values; only six of them have names in
            // ItemEquipType.
            switch (item.equipType)      
            {
                // Type 0 mixes keys, notes, teleport scrolls and several counted consumables, each
                // picked out by itemID.
                case 0: //Quest Items
                    switch (item.itemID)
                    {
                        case 1: //blue key
                            InventoryLogText.Instance.Popup("This key is used when needed to!");
                            break;

                        case 2: //red key
                            InventoryLogText.Instance.Popup("This key is used when needed to!");
                            break;

                        case 3: //yellow key
                            InventoryLogText.Instance.Popup("This key is used when needed to!");
                            break;

                        case 4: //green key
                            InventoryLogText.Instance.Popup("This key is used when needed to!");
                            break;

                        case 5: //purple key
                            InventoryLogText.Instance.Popup("This key is used when needed to!");
                            break;

                        case 6: //orange key
                            InventoryLogText.Instance.Popup("This key is used when needed to!");
                            break;

                        // Mushrooms under type 0 call TakeDamage with the caller's Value rather
                        // than healing, and are then consumed like other stackables.
                        case 7: //mushroom - default
                            AudioManager.Instance.PlaySound2D("Crunch");

                            HealthSystem.Instance.TakeDamage(Value);

                            numItems = DecreaseItems(item.itemID);
                            slot.currentItem.Amount.text = numItems.ToString();

                            // Example: with numMushroom at 1, DecreaseItems returns 0, the label
                            // is set to "0", and the item is destroyed and the slot marked empty.
                            if (numItems == 0)
                            {
                                Destroy(item.gameObject);
                                slot.isFull = false;
                            }
                            break;

                        case 60: //rope
                            InventoryLogText.Instance.Popup("This rope is used when needed to!");
                            break;

                        // Teleport scrolls are not counted or removed; each use calls the matching
                        // pyramid singleton's TeleportToOtherPyramid.
                        case 120: //spherescroll teleport to pyramid
                            AudioManager.Instance.PlaySound2D("DM-Teleport");
                            Pyramid1.Instance.TeleportToOtherPyramid();
                            break;

                        // The three timed potions pass a fixed 30 to HeroCastSpell and ignore
                        // Value.
                        case 139: //haste time play
                            AudioManager.Instance.PlaySound2D("Gulp");

                            HeroCastSpell.Instance.Haste(30);
                            numItems = DecreaseItems(item.itemID);
                            slot.currentItem.Amount.text = numItems.ToString();

                            if (numItems == 0)
                            {
                                Destroy(item.gameObject);
                                slot.isFull = false;
                            }
                            break;

                        case 140: //rage time  play
                            AudioManager.Instance.PlaySound2D("Gulp");

                            HeroCastSpell.Instance.Rage(30);
                            numItems = DecreaseItems(item.itemID);
                            slot.currentItem.Amount.text = numItems.ToString();

                            if (numItems == 0)
                            {
                                Destroy(item.gameObject);
                                slot.isFull = false;
                            }
                            break;

                        case 141: //mystic potion - invul time play
                            AudioManager.Instance.PlaySound2D("Gulp");

                            HeroCastSpell.Instance.Imortal(30);
                            numItems = DecreaseItems(item.itemID);
                            slot.currentItem.Amount.text = numItems.ToString();

                            if (numItems == 0)
                            {
                                Destroy(item.gameObject);
                                slot.isFull = false;
                            }
                            break;

                        // Notes stay in the inventory; each ID opens its own page number, 1 to 8,
                        // through Note.ChangeToNote.
                        case 142: //note 1
                            AudioManager.Instance.PlaySound2D("PageTurn");
                            Note.Instance.ChangeToNote(1);
                            break;

                        case 143: //craterscroll teleport toe pyramid                     
                            AudioManager.Instance.PlaySound2D("DM-Teleport");
                            Pyramid2.Instance.TeleportToOtherPyramid();
                            break;

                        case 151: //note 2
                            AudioManager.Instance.PlaySound2D("PageTurn");
                            Note.Instance.ChangeToNote(2);
                            break;

                        case 152: //note 3
                            AudioManager.Instance.PlaySound2D("PageTurn");
                            Note.Instance.ChangeToNote(3);
                            break;

                        case 153: //note 4
                            AudioManager.Instance.PlaySound2D("PageTurn");
                            Note.Instance.ChangeToNote(4);
                            break;

                        case 154: //note 5
                            AudioManager.Instance.PlaySound2D("PageTurn");
                            Note.Instance.ChangeToNote(5);
                            break;

                        case 155: //note 6
                            AudioManager.Instance.PlaySound2D("PageTurn");
                            Note.Instance.ChangeToNote(6);
                            break;

                        case 156: //note 7
                            AudioManager.Instance.PlaySound2D("PageTurn");
                            Note.Instance.ChangeToNote(7);
                            break;

                        case 157: //note 8
                            AudioManager.Instance.PlaySound2D("PageTurn");
                            Note.Instance.ChangeToNote(8);
                            break;

                        case 158: //poopie - default                           

                            AudioManager.Instance.PlaySound2D("Crunch");

                            HealthSystem.Instance.TakeDamage(Value);

                            numItems = DecreaseItems(item.itemID);
                            slot.currentItem.Amount.text = numItems.ToString();

                            if (numItems == 0)
                            {
                                Destroy(item.gameObject);
                                slot.isFull = false;
                            }
                            break;

                        // Uses HealthSystem.HealPoisoned and ignores Value.
                        case 159: //poison                          
                            AudioManager.Instance.PlaySound2D("Gulp");

                            HealthSystem.Instance.HealPoisoned();
                            numItems = DecreaseItems(item.itemID);
                            slot.currentItem.Amount.text = numItems.ToString();

                            if (numItems == 0)
                            {
                                Destroy(item.gameObject);
                                slot.isFull = false;
                            }
                            break;

                        // Any other type-0 ID only shows a log popup and consumes nothing.
                        default:
                            InventoryLogText.Instance.Popup("Unknown: ItemType: EquipmenID: " + item.itemID);
                            break;
                    }
                    break;


                // Food and the two health potions share the same check; they differ only in the
                // sound and in the message shown when hit points are already at the maximum.
                case 4: //Health Potion
                    switch (item.itemID)
                    {
                        case 8:  //Honeycomb                            
                        case 9: //Carrot  
                        case 10:  //Appel
                        case 11: //Bread
                        case 12: //Cheese Hunk                       
                        case 13: //raw meat
                        case 14: //meat chunk
                        case 59: //blob
                            // Nothing is consumed unless hit points are below the maximum, so
                            // using food at full health leaves the counter and slot unchanged.
                            if (HealthSystem.Instance.hitPoint < HealthSystem.Instance.maxHitPoint)
                            {

                                HealthSystem.Instance.HealDamage(Value);
                                AudioManager.Instance.PlaySound2D("Crunch");

                                numItems = DecreaseItems(item.itemID);
                                slot.currentItem.Amount.text = numItems.ToString();

                                if (numItems == 0)
                                {
                                    Destroy(item.gameObject);                                    
                                    slot.isFull = false;
                                }
                            }
                            else
                                InventoryLogText.Instance.Popup("You are stuffed! Save it for later..");
                            break;

                        case 15: //small health potion
                        case 17: //large health potion
                            if (HealthSystem.Instance.hitPoint < HealthSystem.Instance.maxHitPoint)
                            {
                                
                                HealthSystem.Instance.HealDamage(Value);
                                AudioManager.Instance.PlaySound2D("Gulp");

                                numItems = DecreaseItems(item.itemID);
                                slot.currentItem.Amount.text = numItems.ToString();

                                if (numItems == 0)
                               
                                {
                                    Destroy(item.gameObject);                                    
                                    slot.isFull = false;
                                }
                            }
                            else
                                InventoryLogText.Instance.Popup("You don't need this! Save it for later..");
                            break;

                        default:
                            InventoryLogText.Instance.Popup("Unknown: ItemType: EquipmenID: " + item.itemID);
                            break;
                    }
                    break;

                // Mana potions are consumed only when manaPoint is below maxManaPoint.
                case 5: //Mana Potion
                    switch (item.itemID)
                    {
                        case 16: //small mana potion
                        case 18: //large mana
                            if (HealthSystem.Instance.manaPoint < HealthSystem.Instance.maxManaPoint)
                            {
                                HealthSystem.Instance.RestoreMana(Value);
                                AudioManager.Instance.PlaySound2D("Gulp");

                                numItems = DecreaseItems(item.itemID);
                                slot.currentItem.Amount.text = numItems.ToString();

                                if (numItems == 0)
                                {
                                    Destroy(item.gameObject);
                                    slot.isFull = false;
                                }
                            }
                            else
                                InventoryLogText.Instance.Popup("You don't need this! Save it for later..");
                            break;

                        default:
                            InventoryLogText.Instance.Popup("Unknown: ItemType: EquipmenID: " + item.itemID);
                            break;
                    }
                    break;

                // The super potion restores both pools in one use: Value goes to hit points and
                // ValueExt to mana.
                case 6: //super
                    switch (item.itemID)
                    {
                        case 19: //super potion 
                            // Either pool being below its maximum is enough, so the potion is used
                            // up even if only one of the two needed topping up.
                            if (HealthSystem.Instance.hitPoint < HealthSystem.Instance.maxHitPoint || HealthSystem.Instance.manaPoint < HealthSystem.Instance.maxManaPoint)
                            {
                                HealthSystem.Instance.HealDamage(Value);
                                HealthSystem.Instance.RestoreMana(ValueExt);
                                AudioManager.Instance.PlaySound2D("Gulp");

                                numItems = DecreaseItems(item.itemID);
                                slot.currentItem.Amount.text = numItems.ToString();

                                if (numItems == 0)
                                {
                                    Destroy(item.gameObject);                                    
                                    slot.isFull = false;
                                }
                            }
                            else
                                InventoryLogText.Instance.Popup("You don't need this! Save it for later..");
                            break;

                        default:
                            InventoryLogText.Instance.Popup("Unknown: ItemType: EquipmenID: " + item.itemID);
                            break;
                    }
                    break;

                // Spell scrolls are single items: using one destroys it through OnCollect and
                // unlocks the spell by passing the scroll's own ID to ScrollEnable.
                case 10: //spell scrolls
                    // The break inside this if leaves the outer equipType switch, so without a
                    // spellbook the scroll stays in its slot and no spell is enabled.
                    if (!MagicSpellBook.Instance.SpellBook)
                    {
                        AudioManager.Instance.PlaySound2D("SpellFail");

                        InventoryLogText.Instance.Popup("You need a spellbook to learn this spell");
                        break;
                    }

                    switch (item.itemID)
                    {
                        // Each scroll case repeats the same three calls: play "Secret" and free
                        // the slot, enable the spell, then log its name.
                        case 22: //firebolt scrollFireBolt
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the firebolt spell");
                            break;

                        case 23: //rage scrollRage          
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the rage spell");
                            break;

                    case 24: //flame scrollFlame   
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the flame spell");

                        break;

                        case 25: //fireball scrollFireBall
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the fireball spell");

                            break;

                        case 26: //firerain scrollFireRain
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the firerain spell");

                            break;


                         case 27: //heal scrollHeal
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the healing spell");

                            break;

                        case 28: //healrain scrollHealRain
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the magic rain spell");

                            break;

                         case 29: //ice bolt scrollIceBolt
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the icebolt spell");

                            break;

                        case 127: //ice spike scrollIceSpikes
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the icespikes spell");

                            break;

                        case 128: //immortal scrollImortal
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the immortality spell");

                            break;

                        case 129: //magic footprint scrollMagicFootprint
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the magic footprint spell");

                            break;

                        case 130: //poisonbolt scrollPoisonBolt
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the poisonbolt spell");

                            break;

                        case 131: //secret scrollSlow
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the slow enemy spell");

                            break;

                        case 132: //secret Poison Cloud
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the poison cloud spell");

                            break;

                        case 133: //secret Earthquake
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the earthquake spell");

                            break;

                        case 134: //secret Haste
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the haste spell");

                            break;

                        case 135: //secret Invisible
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the invisible spell");

                            break;

                        case 136: //secret Lightning
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the lightning spell");

                            break;

                        case 137: //secret MagicBarrier
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the magic barrier spell");

                            break;

                        case 138: //secret Tornado
                            OnCollect(item.gameObject, "Secret");
                            MagicSpellBook.Instance.ScrollEnable(item.itemID);
                            InventoryLogText.Instance.Popup("You have learned the tornado spell");

                            break;

                        default:
                            InventoryLogText.Instance.Popup("Unknown: ItemType: EquipmenID: " + item.itemID);
                            break;
                    }
                    break;

                // Equipment types have no use action here; they fall into an empty case, so using
                // them changes nothing and shows no message.
                case ItemEquipType.Weapon:
                case ItemEquipType.Armor:
                case ItemEquipType.Magic:
                case ItemEquipType.Helmet:
                case ItemEquipType.Leg:
                case ItemEquipType.Boot:
                    break;
                
                 // Reached for any equipType without a case above, which reports both the type and
                 // the ID.
                 default:

                    InventoryLogText.Instance.Popup("Unknown: EquipmenType: " + item.equipType + " EquipmenID: " + item.itemID);
                    break;
            }
    }

    /// <summary>
    /// Plays the given sound, destroys the item and frees the slot that holds it. The slot is
    /// reached through the item's parent after Destroy is called, which works because Unity only
    /// destroys the object at the end of the current frame.
    /// </summary>
    protected virtual void OnCollect(GameObject item, string sound)
    {      
        AudioManager.Instance.PlaySound2D(sound);

        Destroy(item.gameObject);
        // Only isFull is cleared; the slot's currentItem still refers to the destroyed object
        // until a later pickup or restore replaces it.
        item.transform.parent.GetComponent<InventorySlot>().isFull = false;
    }

    /// <summary>
    /// Destroys the item and frees its parent slot without touching any counter.
    /// </summary>
    protected virtual void RemoveItem(GameObject item)
    {      
        Destroy(item.gameObject);
        item.transform.parent.GetComponent<InventorySlot>().isFull = false;
    }

    //save Inventory amounts
    [System.Serializable]
    private struct Inventory
    {       
        /// <summary>
        /// Mirrors the manager's nineteen counter fields one-to-one; only these amounts are saved,
        /// not which slot holds which item.
        /// </summary>
        public int numMushroom, numHoneycomb, numCarrot, numApple, numBread, numCheese, numMeat, numSteak, numHealth, numMana, numLHealth, numLMana, numSuper, numBlob;
        public int numHaste, numRage, numMystic, numPoop, numPoison;
    }


    // Saving / Loading system
    public virtual object SaveState()
    {
        // Copies every counter into a new Inventory struct and returns it boxed as object for the
        // save system.
        return new Inventory()
        {           
            numMushroom = numMushroom,
            numHoneycomb = numHoneycomb,
            numCarrot = numCarrot,
            numApple = numApple,
            numBread = numBread,
            numCheese = numCheese,
            numMeat = numMeat,
            numSteak = numSteak,
            numHealth = numHealth,
            numMana = numMana,
            numLHealth = numLHealth,
            numLMana = numLMana,
            numSuper = numSuper,
            numBlob = numBlob,
            numHaste = numHaste,
            numRage = numRage,
            numMystic = numMystic,
            numPoop = numPoop,
            numPoison = numPoison          
        };
    }

    public virtual void LoadState(object state)
    {   
        // The cast unboxes the saved struct; a state of any other type throws InvalidCastException
        // before any counter is changed.
        Inventory myState = (Inventory)state;
       
        // Only counters are restored here; existing slot labels are not refreshed, so a displayed
        // amount updates when the slot is rebuilt through RestoreItem or changed by a later pickup
        // or use.
        numMushroom = myState.numMushroom;
        numHoneycomb = myState.numHoneycomb;
        numCarrot = myState.numCarrot;
        numApple = myState.numApple;
        numBread = myState.numBread;
        numCheese = myState.numCheese;
        numMeat = myState.numMeat;
        numSteak = myState.numSteak;
        numHealth = myState.numHealth;
        numMana = myState.numMana;
        numLHealth = myState.numLHealth;
        numLMana = myState.numLMana;
        numSuper = myState.numSuper;
        numBlob = myState.numBlob;
        numHaste = myState.numHaste;
        numRage = myState.numRage;
        numMystic = myState.numMystic;
        numPoop = myState.numPoop;
        numPoison = myState.numPoison;
    }

    /// <summary>
    /// Returns true unconditionally, whatever the inventory currently holds.
    /// </summary>
    public bool NeedsToBeSaved()
    {
        return true;
    }

    /// <summary>
    /// Returns false unconditionally.
    /// </summary>
    public bool NeedsReinstantiation()
    {
        return false;
    }

    /// <summary>
    /// Left empty, so being added as a child has no effect on the inventory.
    /// </summary>
    public void GotAddedAsChild(GameObject obj, GameObject hisParent)
    {
        
    }

    public void PostInstantiation(object state)
    {
        // Unboxes the state as Inventory, so a mismatched state type throws here as well; the
        // value is not used further.
        Inventory myState = (Inventory)state;
        
    }
}
