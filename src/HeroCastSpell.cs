/*
 * Turns the hero's selected spell number into a cast. CastSpell routes numbers 1 to 20 to a
 * projectile, an area effect or a timed self effect. Every casting method needs the left mouse
 * button held, no running cooldown and unfrozen player input. A successful cast writes its
 * cooldown length into GameManager and starts ImageCoolDown, which reads that value every frame to
 * fill the cooldown image and blocks further casts until it ends. Self effects run one-second
 * countdown coroutines that set their Active flags and multipliers and show the remaining seconds
 * in the spellText labels. Through ISaveable, the selection and each effect's flag and remaining
 * seconds are saved, and loading restarts those countdowns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class HeroCastSpell : MonoBehaviour,ISaveable
{

    /// <summary>
    /// Set in Awake, so other scripts reach the caster without a reference; with two instances in a
    /// scene the later Awake wins.
    /// </summary>
    public static HeroCastSpell Instance;



    public Image image;
    /// <summary>
    /// Indexed directly by spell number in ChangeActionSprite, so selecting spell 20 reads element
    /// 20 and the array needs at least 21 entries.
    /// </summary>
    public Sprite[] SpellSprite;
    
    /// <summary>
    /// Selected spell number; CastSpell handles 1 to 20, and any other value, including the
    /// starting 0, falls to the unknown-spell popup.
    /// </summary>
    public int Spell;

    /// <summary>
    /// Position and rotation given to every projectile prefab spawned by HeroProjectileAttack.
    /// </summary>
    public Transform projectilePoint;
    /// <summary>
    /// Spawn point for area prefabs; HeroAreaAttack raises it 2.1 units on Y when called with
    /// higher set.
    /// </summary>
    public Transform areaSpellPoint;

    public Image imageCoolDown;
    /// <summary>
    /// True while ImageCoolDown runs; every casting method checks it first, so one cooldown blocks
    /// all spells, not just the one cast.
    /// </summary>
    bool isCoolDown = false;


    /// <summary>
    /// Each timed effect has an Active flag, true for the whole countdown, and a Counter holding
    /// the seconds shown at the last tick. The Counter keeps its last shown value, 1, after the
    /// countdown ends. The two Value fields rest at 1 and are changed only while their effect runs.
    /// </summary>
    bool HasteActive;
    int HasteCounter;
    public float HasteValue = 1f;
    bool RageActive;
    int RageCounter;
    public float RageValue = 1f;
    public bool ImortalActive;
    int ImortalCounter;
    public bool InvisibleActive;
    int InvisibleCounter;
    public bool MagicFootPrintActive;
    int MagicFootPrintCounter;

    [Header("Spells")]

    public GameObject fireSpell1;
    public GameObject fireSpell2;
    public GameObject fireSpell3;
    public GameObject fireSpell4;
    public GameObject fireSpell5;

    public GameObject waterSpell1;
    public GameObject waterSpell2;
    public GameObject waterSpell3;
    public GameObject waterSpell4;
    public GameObject waterSpell5;

    public GameObject earthSpell1;
    public GameObject earthSpell2;
    public GameObject earthSpell3;
    public GameObject earthSpell4;
    public GameObject earthSpell5;

    public GameObject airSpell1;
    public GameObject airSpell2;
    public GameObject airSpell3;
    public GameObject airSpell4;
    public GameObject airSpell5;

    /// <summary>
    /// Countdown labels: spellText1 for Magic Footprint, 2 for Haste, 3 for Rage, 4 for Imortal and
    /// 5 for Invisible; each is set to an empty string when its effect ends.
    /// </summary>
    public Text spellText1;
    public Text spellText2;
    public Text spellText3;
    public Text spellText4;
    public Text spellText5;



    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Updates the icon and the selected spell together, so the icon shows what CastSpell will use;
    /// an index outside SpellSprite throws before Spell changes.
    /// </summary>
    public void ChangeActionSprite(int spell)
    {
        image.sprite = SpellSprite[spell];
        Spell = spell;
    }

    /// <summary>
    /// Dispatches only: each case hands a prefab or the spell number, a cooldown in seconds and,
    /// for self effects, a mana cost to a method that does its own input, cooldown and mana checks.
    /// Example: spell 5 spawns fireSpell5 at areaSpellPoint and blocks casting for 10 seconds.
    /// </summary>
    public void CastSpell()
    {
       
            switch (Spell)
            {
                //Casting fire spells

                //Fire projectile low
                case 1:
                    
                        HeroProjectileAttack(fireSpell1,2f);
                    break;
                
                //Explosion fire buff

                case 2:
                    
                        // Spell 2 costs 10 mana and has a 2 second cooldown; HeroSelfMagic gives
                        // it a 30 second duration.
                        HeroSelfMagic(Spell,2f,10);
                    
                        
                    break;

                // area attack (sending flame forward)
                case 3:
                    
                        HeroAreaAttack(fireSpell3, 2f,false);
                        
                        
                    break;

                // fire projectile high
                case 4:
                   
                        HeroProjectileAttack(fireSpell4, 2f);
                    break;

                //big explosion bigger then Q
                case 5:
                    
                        HeroAreaAttack(fireSpell5, 10f,false);
                    
                        
                    break;

                //Casting water spells

                //Heal

                case 6:
                    
                        // Heal costs 10 mana; it has no active flag, so it can be cast again after
                        // each cooldown.
                        HeroSelfMagic(Spell,2f,10);



                    break;

                //Snowstorm ground attack 

                case 7:
                    
                        HeroAreaAttack(waterSpell2, 10f,false);

                      
                    break;

                //water projectile high
                case 8:
                    
                        HeroProjectileAttack(waterSpell3, 2f);
                    break;

                //water attack
                case 9:
                    
                        HeroAreaAttack(waterSpell4, 3f,false);
                    break;

                //Imortal

                case 10:
                    
                        // Imortal costs 50 mana, the highest self-effect cost here, and lasts 30
                        // seconds.
                        HeroSelfMagic(Spell, 2f, 50);

                    
                    
                    break;

                //Casting Earth Spells

                //Magic footprint
                case 11:
                    
                        // Magic Footprint costs 7 mana and lasts 120 seconds.
                        HeroSelfMagic(Spell,2f,7);



                    break;

                //earth attack low
                case 12:
                    
                        HeroProjectileAttack(earthSpell2, 2f);
                    break;

                //earth attack from bottom up
                case 13:
                    
                        HeroAreaAttack(earthSpell3, 4f, false);


                    break;

                //earth attack high
                case 14:
                   
                        HeroAreaAttack(earthSpell4, 10f,false);

                    
                        break;

                //earth attack boss
                case 15:
                    
                        HeroAreaAttack(earthSpell5, 10f, false);
                    break;

                //Casting Air Spells

                //Haste

                case 16:
                    
                        // Haste costs 10 mana and lasts 30 seconds.
                        HeroSelfMagic(Spell,2f,10);



                    break;

                //Invisible

                case 17:
                    
                        // Invisible costs 20 mana and lasts 30 seconds.
                        HeroSelfMagic(Spell,2f,20);
                   
                        break;

                //air attack
                case 18:
                    
                        HeroAreaAttack(airSpell3, 2f,false);
                    break;

                //high air attack
                case 19:
                    
                        // Passing true makes HeroAreaAttack raise the spawn 2.1 units and play the
                        // cast sound.
                        HeroAreaAttack(airSpell4, 3f,true);
                    
                    break;

                //boss air attack
                case 20:
                    
                        HeroAreaAttack(airSpell5, 10f,true);
                    
                    break;

                // Reached for 0, negatives or anything above 20.
                default:
                    InventoryLogText.Instance.Popup("Unknown spell! " + Spell.ToString());
                    break;

            }
            
        
    }


    /// <summary>
    /// GetMouseButton stays true on every frame the button is held, so a held button passes this
    /// gate again as soon as the cooldown ends. Mana is only compared here, not spent. The cost is
    /// read from the prefab's HeroProjectile component.
    /// </summary>
    public void HeroProjectileAttack(GameObject Spell, float coolDownTimer)
    {
        if (!isCoolDown&&Input.GetMouseButton(0)&&!GameManager.Instance.freezePlayerInput)
        {
            
            // The 0.5 tolerance lets a cast through when mana is just short: with a manaCost of
            // 10, 9.5 mana passes and 9.4 fails.
            if(HealthSystem.Instance.manaPoint>= Spell.GetComponent<HeroProjectile>().manaCost - 0.5f)
            {
                // Written before ImageCoolDown starts because that coroutine divides by this
                // shared GameManager value on every frame it runs.
                GameManager.Instance.coolDownTimerSpellSlot = coolDownTimer;
                Instantiate(Spell, projectilePoint.position, projectilePoint.rotation);
                StartCoroutine(ImageCoolDown());
            }
            else
            {
                AudioManager.Instance.PlaySound2D("SpellFail");
                HeroText.Instance.hero("You need more Mana",.5f);
            }
            
        }


    }

    /// <summary>
    /// Uses the same gates and mana tolerance as HeroProjectileAttack. The cost comes from the
    /// prefab's HeroAreaSpell component, and the spawn is at areaSpellPoint.
    /// </summary>
    public void HeroAreaAttack(GameObject Spell, float coolDownTimer,bool higher)
    {
        if (!isCoolDown && Input.GetMouseButton(0) && !GameManager.Instance.freezePlayerInput)
        {
            if (HealthSystem.Instance.manaPoint >= Spell.GetComponent<HeroAreaSpell>().manaCost - 0.5f)
            {
                GameManager.Instance.coolDownTimerSpellSlot = coolDownTimer;
                if(higher== true)
                {
                    AudioManager.Instance.PlaySound2D("Spell");
                    // Only Y moves; the raised spawn keeps the point's x, z and rotation.
                    Instantiate(Spell, new Vector3(areaSpellPoint.position.x, areaSpellPoint.position.y+2.1f,
                    areaSpellPoint.position.z), areaSpellPoint.rotation);
                }
                else
                {
                    // The unraised path plays no sound in this method.
                    Instantiate(Spell, areaSpellPoint.position, areaSpellPoint.rotation);
                }
                
               
                StartCoroutine(ImageCoolDown());
            }
            else
            {
                AudioManager.Instance.PlaySound2D("SpellFail");
                HeroText.Instance.hero("You need more Mana", .5f);
            }

        }


    }

    /// <summary>
    /// Spell here is the parameter, though CastSpell passes the field's value. Each timed case
    /// refuses while its effect is active, showing a message without spending mana or starting a
    /// cooldown. Otherwise it spends manaCost, starts the cooldown and starts the effect's
    /// countdown. Example: Haste with 12 mana spends 10, leaving 2, and runs 30 seconds.
    /// </summary>
    public void HeroSelfMagic(int Spell,float coolDownTimer, int manaCost)
    {
        if (!isCoolDown && Input.GetMouseButton(0) && !GameManager.Instance.freezePlayerInput)
        {
            

            switch (Spell)
            {
                //rage
                case 2:
                    if (RageActive == false)
                    {
                        // UseMana is called with the full cost even when the 0.5 tolerance let a
                        // slightly short total through.
                        if (HealthSystem.Instance.manaPoint >= manaCost-0.5f)
                        {
                            HealthSystem.Instance.UseMana(manaCost);
                            GameManager.Instance.coolDownTimerSpellSlot = coolDownTimer;
                            StartCoroutine(StartRage(30));
                            StartCoroutine(ImageCoolDown());
                            AudioManager.Instance.PlaySound2D("Spell");
                        }
                        else
                        {
                            AudioManager.Instance.PlaySound2D("SpellFail");
                            HeroText.Instance.hero("You need more Mana", .5f);
                        }


                    }
                    else
                    {
                        HeroText.Instance.hero("Rage allready active!", .5f);
                    }
                    break;
                //Heal
                case 6:
                    if (HealthSystem.Instance.manaPoint >= manaCost-0.5f)
                    {
                        HealthSystem.Instance.UseMana(manaCost);
                        GameManager.Instance.coolDownTimerSpellSlot = coolDownTimer;
                        // The heal amount is fixed at 10 whatever manaCost is passed in.
                        HealthSystem.Instance.HealDamage(10f);
                        StartCoroutine(ImageCoolDown());
                        AudioManager.Instance.PlaySound2D("Spell");
                    }
                    else
                    {
                        AudioManager.Instance.PlaySound2D("SpellFail");
                        HeroText.Instance.hero("You need more Mana", .5f);
                    }
                    break;


                // Imortal
                
                case 10:
                    if (ImortalActive == false)
                    {
                        if (HealthSystem.Instance.manaPoint >= manaCost-0.5f)
                        {
                            HealthSystem.Instance.UseMana(manaCost);
                            GameManager.Instance.coolDownTimerSpellSlot = coolDownTimer;
                            StartCoroutine(StartImortal(30));
                            StartCoroutine(ImageCoolDown());
                            AudioManager.Instance.PlaySound2D("Spell");
                        }
                        else
                        {
                            AudioManager.Instance.PlaySound2D("SpellFail");
                            HeroText.Instance.hero("You need more Mana", .5f);
                        }


                    }
                    else
                    {
                        HeroText.Instance.hero("Imortal allready active!", .5f);
                    }
                    break;

                // MagicFootprint

                case 11:
                    if (MagicFootPrintActive == false)
                    {
                        if (HealthSystem.Instance.manaPoint >= manaCost-0.5f)
                        {
                            HealthSystem.Instance.UseMana(manaCost);
                            GameManager.Instance.coolDownTimerSpellSlot = coolDownTimer;
                            // Magic Footprint runs 120 seconds, four times the 30 given to the
                            // other timed effects.
                            StartCoroutine(StartMagicFootPrint(120));
                            StartCoroutine(ImageCoolDown());
                            AudioManager.Instance.PlaySound2D("Spell");
                        }
                        else
                        {
                            AudioManager.Instance.PlaySound2D("SpellFail");
                            HeroText.Instance.hero("You need more Mana", .5f);
                        }


                    }
                    else
                    {
                        HeroText.Instance.hero("Magic Footprint allready active!", .5f);
                    }
                    break;

                

                //Haste
                case 16:
                    if (HasteActive == false)
                    {
                        if (HealthSystem.Instance.manaPoint >= manaCost-0.5f)
                        {
                            HealthSystem.Instance.UseMana(manaCost);
                            GameManager.Instance.coolDownTimerSpellSlot = coolDownTimer;
                            StartCoroutine(StartHaste(30));
                            StartCoroutine(ImageCoolDown());
                            AudioManager.Instance.PlaySound2D("Spell");
                        }
                        else
                        {
                            AudioManager.Instance.PlaySound2D("SpellFail");
                            HeroText.Instance.hero("You need more Mana", .5f);
                        }


                    }
                    else
                    {
                        HeroText.Instance.hero("Haste allready active!", .5f);
                    }
                    break;

                //Invisible

                case 17:
                    if (InvisibleActive == false)
                    {
                        if (HealthSystem.Instance.manaPoint >= manaCost-0.5f)
                        {
                            HealthSystem.Instance.UseMana(manaCost);
                            GameManager.Instance.coolDownTimerSpellSlot = coolDownTimer;
                            StartCoroutine(StartInvisible(30));
                            StartCoroutine(ImageCoolDown());
                            AudioManager.Instance.PlaySound2D("Spell");
                        }
                        else
                        {
                            AudioManager.Instance.PlaySound2D("SpellFail");
                            HeroText.Instance.hero("You need more Mana", .5f);
                        }


                    }
                    else
                    {
                        HeroText.Instance.hero("Invisible allready active!", .5f);
                    }
                    break;

                // CastSpell only sends 2, 6, 10, 11, 16 and 17 to this method.
                default:
                    InventoryLogText.Instance.Popup("Unknown spell! " + Spell.ToString());
                    break;

            }


        }
            
    }


  

    /// <summary>
    /// Fills from 0 to 1 over coolDownTimerSpellSlot seconds: with a 2 second cooldown the image is
    /// a quarter filled after 0.5 seconds. Mathf.Lerp clamps its factor, so the last frame sets
    /// exactly 1 and ends the loop. The image is then emptied and casting is allowed again.
    /// </summary>
    IEnumerator ImageCoolDown()
    {
        float timeStartLerp = Time.time;
        // Set before the first yield, so a second cast attempt in the same frame is already
        // blocked.
        isCoolDown = true;
        
        
        
       
        // The loop needs fillAmount to start below 1; each run leaves it at 0 for the next one.
        while (imageCoolDown.fillAmount < 1)
        {
            float timeSinceStarted = Time.time - timeStartLerp;
            float percentageComplete = (timeSinceStarted / GameManager.Instance.coolDownTimerSpellSlot);
            imageCoolDown.fillAmount = Mathf.Lerp(0, 1, percentageComplete);

            yield return null;
        }
        imageCoolDown.fillAmount = 0;
        isCoolDown = false;
        yield return null;
        
    }

    /// <summary>
    /// Starts Rage for the given number of seconds without spending mana or starting a cooldown.
    /// </summary>
    public void Rage(int counter)
    {
        RageCounter = counter;
        StartCoroutine(StartRage(RageCounter));

    }

    /// <summary>
    /// Each pass shows the remaining seconds, waits one second and counts down. A 30 second rage
    /// shows 30 down to 1 and ends about 30 seconds later. RageValue is 0.5 for the duration and
    /// returns to 1 at the end.
    /// </summary>
    IEnumerator StartRage(int counter)
    {

        RageValue = 0.5f;
        RageActive = true;

        while (counter > 0)
        {
            // Copied each tick so SaveState records the seconds still shown. After the loop it
            // keeps 1, which LoadState ignores because the flag is then false.
            RageCounter = counter;
            spellText3.text = "Rage " + counter;
            // WaitForSeconds uses scaled time, so a time scale of 0 also halts the countdown.
            yield return new WaitForSeconds(1);
            counter--;
        }

        spellText3.text = "";

        RageValue = 1f;

        RageActive = false;

        yield return null;
    }

    public void Imortal(int counter)
    {
        ImortalCounter = counter;
        StartCoroutine(StartImortal(ImortalCounter));

    }

    /// <summary>
    /// Follows the StartRage pattern with its label in spellText4; only ImortalActive is set, and
    /// no multiplier changes.
    /// </summary>
    IEnumerator StartImortal(int counter)
    {


        ImortalActive = true;

        while (counter > 0)
        {
            ImortalCounter = counter;
            spellText4.text = "Imortal " + counter;
            yield return new WaitForSeconds(1);
            counter--;
        }

        spellText4.text = "";

        ImortalActive = false;

        yield return null;
    }

    public void Invisible(int counter)
    {
        InvisibleCounter = counter;
        StartCoroutine(StartInvisible(InvisibleCounter));

    }

    /// <summary>
    /// Follows the StartRage pattern with its label in spellText5; only InvisibleActive changes.
    /// </summary>
    IEnumerator StartInvisible(int counter)
    {


        InvisibleActive = true;

        while (counter > 0)
        {
            InvisibleCounter = counter;
            spellText5.text = "Invisible " + counter;
            yield return new WaitForSeconds(1);
            counter--;
        }

        spellText5.text = "";

        InvisibleActive = false;

        yield return null;
    }

    /// <summary>
    /// Follows the StartRage pattern with its label in spellText1. This class has no public starter
    /// for it, so only HeroSelfMagic and LoadState start it.
    /// </summary>
    IEnumerator StartMagicFootPrint(int counter)
    {


        MagicFootPrintActive = true;

        while (counter > 0)
        {
            MagicFootPrintCounter = counter;
            spellText1.text = "Magic Footprint " + counter;
            yield return new WaitForSeconds(1);
            counter--;
        }

        spellText1.text = "";

        MagicFootPrintActive = false;

        yield return null;
    }

    /// <summary>
    /// Starts Haste for the given seconds without mana or a cooldown.
    /// </summary>
    public void Haste(int counter)
    {
        HasteCounter = counter;
        StartCoroutine(StartHaste(HasteCounter));

    }

    /// <summary>
    /// Raises HasteValue to 1.3 for the countdown. Unlike StartRage, it clears the flag before
    /// restoring the value, though both happen in the same frame.
    /// </summary>
    IEnumerator StartHaste(int counter)
    {
        HasteValue = 1.3f;
        HasteActive = true;

        while (counter>0)
        {
            HasteCounter = counter;
            spellText2.text = "Haste " + counter;
            yield return new WaitForSeconds(1);
            counter--;
        }

        spellText2.text = "";

        HasteActive = false;

        HasteValue = 1f;
        yield return null;
    }

    //SAVE STATE

    public object SaveState()
    {
        // Snapshot of the selection and every timed effect. RageValue, HasteValue and the cooldown
        // are not stored, because the restarted countdowns set the multipliers again.
        return new SpellData()
        {
            Spell = Spell,
            HasteActive = HasteActive,
            HasteCounter = HasteCounter,
            RageActive = RageActive,
            RageCounter = RageCounter,
            ImortalActive = ImortalActive,
            ImortalCounter = ImortalCounter,
            InvisibleActive = InvisibleActive,
            InvisibleCounter = InvisibleCounter,
            MagicFootPrintActive = MagicFootPrintActive,
            MagicFootPrintCounter = MagicFootPrintCounter
            
        };
    }

    /// <summary>
    /// Each flag and counter is assigned before its restart, and the restarted coroutine writes the
    /// counter again on its first tick. Restoring Rage with 12 seconds left shows 'Rage 12' at once
    /// and clears it about 12 seconds later.
    /// </summary>
    public void LoadState(object state)
    {

        // Unboxing cast: a state of any other type, or null, throws.
        var spell = (SpellData)state;

        Spell = spell.Spell;
        // Goes through ChangeActionSprite so the icon matches; a saved value outside SpellSprite
        // throws here and stops the rest of the load.
        ChangeActionSprite(Spell);

        HasteActive = spell.HasteActive;
        HasteCounter = spell.HasteCounter;
        if(HasteActive == true)
        {
            StartCoroutine(StartHaste(HasteCounter));
        }

        RageActive = spell.RageActive;
        RageCounter = spell.RageCounter;
        if(RageActive == true)
        {
            StartCoroutine(StartRage(RageCounter));
        }

        ImortalActive = spell.ImortalActive;
        ImortalCounter = spell.ImortalCounter;
        if(ImortalActive == true)
        {
            StartCoroutine(StartImortal(ImortalCounter));
        }

        InvisibleActive = spell.InvisibleActive;
        InvisibleCounter = spell.InvisibleCounter;
        if(InvisibleActive == true)
        {
            StartCoroutine(StartInvisible(InvisibleCounter));
        }

        MagicFootPrintActive = spell.MagicFootPrintActive;
        MagicFootPrintCounter = spell.MagicFootPrintCounter;
        if(MagicFootPrintActive == true)
        {
            StartCoroutine(StartMagicFootPrint(MagicFootPrintCounter));
        }

    }

    /// <summary>
    /// Marked Serializable; holds exactly the fields SaveState copies.
    /// </summary>
    [System.Serializable]
    struct SpellData
    {
        public int Spell;
        public bool HasteActive;
        public int HasteCounter;
        public bool RageActive;
        public int RageCounter;
        public bool ImortalActive;
        public int ImortalCounter;
        public bool InvisibleActive;
        public int InvisibleCounter;
        public bool MagicFootPrintActive;
        public int MagicFootPrintCounter;

    }



    /// <summary>
    /// These ISaveable members return constants or do nothing; all restoring happens in LoadState.
    /// </summary>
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

        var spell = (SpellData)state;
    }

}
