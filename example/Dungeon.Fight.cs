/*
 * The fighting block: an armoury corridor with a sword, a fire staff and a spider that bites
 * (poison), a corridor watched by an archer, a corridor with an ice wand, a flame orb and a fire
 * imp (fire heals it), and a library with the spell book and the spell scrolls. The hero's spell
 * prefabs are set in the setup, as the inspector would set them on HeroCastSpell.
 */
using UnityEngine;

public static partial class DungeonScene
{
    /// <summary>
    /// Holds the area that AddArea returned for this block. It stays null until AddFightArea has
    /// run, and it is public, so code outside this class can read it.
    /// </summary>
    public static Area FightArea;

    // The scrolls on the library's shelves, west to east, north row first.
    static readonly int[] ScrollIds = { 25, 24, 27, 23, 134, 128, 135, 129, 138, 26, 28, 29, 127, 130, 131, 132, 133, 136, 137 };
    /// <summary>
    /// Pairs with ScrollIds by index: entry 0 is ScrollFireBall with id 25, and entry 18 is
    /// ScrollMagicBarrier with id 137. Both arrays hold 19 entries, matching the 19 '?' cells in
    /// the map. A new '?' cell needs a new name and id here, or the index runs past the end.
    /// </summary>
    static readonly string[] ScrollNames =
    {
        "ScrollFireBall", "ScrollFlame", "ScrollHeal", "ScrollRage", "ScrollHaste", "ScrollImortal", "ScrollInvisible",
        "ScrollMagicFootprint", "ScrollTornado", "ScrollFireRain", "ScrollHealRain", "ScrollIceBolt", "ScrollIceSpikes",
        "ScrollPoisonBolt", "ScrollSlow", "ScrollPoisonCloud", "ScrollEarthquake", "ScrollLightning", "ScrollMagicBarrier"
    };

    static partial void AddFightArea()
    {
        // Filled in by setup. Enemy is handed whatever array this variable holds when the enemy's
        // cell is handled. An enemy placed before the assignment keeps null as its Loot, and one
        // placed after gets the dagger, axe and mace array.
        GameObject[] loot = null;
        // The shared index into ScrollIds and ScrollNames. It advances once for each '?' cell, in
        // the order the layout callback meets them.
        int scroll = 0;
        FightArea = AddArea(new[]
        {
            "#.#############",
            "#.#############",
            "#.sf.....k#####",
            "#.#############",
            "#.#############",
            "#.#############",
            "#..........a###",
            "#.#############",
            "#.#############",
            "#.#############",
            "#.wo.....e#####",
            "#.#############",
            "#.#############",
            "#.#############",
            "#.b??????????##",
            "#.?????????...#",
            "#.#############",
            "#.#############"
        }, (c, p) =>
        {
            // Cells with no case here, such as '#' and '.', get nothing from this callback.
            switch (c)
            {
                case 's': WorldItem("Sword", 91, p); break;
                case 'f': WorldItem("FireStaff", 90, p); break;
                case 'w': WorldItem("IceWand", 100, p); break;
                case 'o': WorldItem("FlameOrb", 101, p); break;
                // C# evaluates arguments left to right, so both arrays are read at the same index
                // before it goes up. The first '?' gets ScrollFireBall with id 25, and the second
                // gets ScrollFlame with id 24.
                case '?': WorldItem(ScrollNames[scroll], ScrollIds[scroll++], p); break;
                // The spell book is built here rather than through WorldItem: a sprite with a 1.5
                // by 2.5 by 1.5 trigger box and a MagicItems component of type SpellBook.
                case 'b':
                    var book = Make.Obj("SpellBook", Level, p);
                    book.AddComponent<SpriteRenderer>();
                    Make.Box(book, new Vector3(1.5f, 2.5f, 1.5f), true);
                    book.AddComponent<MagicItems>().Type = MagicItems.LootType.SpellBook;
                    break;
                case 'k':
                    // Enemy sets health, attack delay and XP but not EnemyDamage, so each enemy
                    // case sets its own damage: 4 for the spider, 3 for the archer and 6 for the
                    // imp.
                    var spider = Enemy("Spider", p, loot);
                    spider.poisonAttack = true;
                    spider.EnemyDamage = 4;
                    break;
                case 'a':
                    var archer = Enemy("Archer", p, loot);
                    // A yaw of -90 degrees turns the archer's forward from +z to -x, west down its
                    // corridor towards the hall. The projectile point, 2 units along local +z,
                    // therefore sits 2 units west of the archer.
                    archer.transform.eulerAngles = new Vector3(0f, -90f, 0f);
                    archer.maxHealth = 20;
                    archer.EnemyDamage = 3;
                    archer.projectilePoint = Make.Obj("ArcherProjectilePoint", archer.transform, new Vector3(0f, 0f, 2f)).transform;
                    // Each archer builds its own arrow prefab: a small trigger sprite with a
                    // Rigidbody and EnemyProjectile that deals 3 damage, with an ArrowImpact
                    // sprite prefab as its impact.
                    var arrow = Make.Prefab("Arrow", typeof(SpriteRenderer), typeof(Rigidbody), typeof(EnemyProjectile));
                    Make.Box(arrow, new Vector3(0.5f, 0.5f, 0.5f), true);
                    var shot = arrow.GetComponent<EnemyProjectile>();
                    shot.projectileDamage = 3;
                    shot.projectileSound = "Arrow";
                    shot.impactSound = "Impact";
                    shot.projectileImpact = Make.Prefab("ArrowImpact", typeof(SpriteRenderer));
                    archer.projectilePrefab = arrow;
                    break;
                case 'e':
                    var imp = Enemy("FireImp", p, loot);
                    imp.fire = true;
                    imp.Shake = true;
                    imp.EnemyDamage = 6;
                    break;
            }
        }, () =>
        {
            Hero.GetComponent<HealthSystem>().poisonDamagePoints = 2f;
            var cast = Hero.GetComponent<HeroCastSpell>();
            // These two are kept in locals because each prefab is used twice. Firebolt is
            // fireSpell1 and the fire staff's projectile; Icebolt is waterSpell3 and the ice
            // wand's projectile.
            var firebolt = Bolt("Firebolt", 5, 10, b => b.fire = true);
            var icebolt = Bolt("Icebolt", 5, 12, b => { });
            cast.fireSpell1 = firebolt;
            // Spell takes mana cost, then damage. Flame costs 10 mana and deals 2, and its
            // callback marks it as fire.
            cast.fireSpell3 = Spell("Flame", 10, 2, s => s.fire = true);
            cast.fireSpell4 = Bolt("Fireball", 10, 20, b => b.fire = true);
            cast.fireSpell5 = Spell("FireRain", 20, 4, s => s.fire = true);
            cast.waterSpell2 = Spell("MagicRain", 15, 3, s => { });
            cast.waterSpell3 = icebolt;
            cast.waterSpell4 = Spell("IceSpikes", 10, 3, s => { });
            cast.earthSpell2 = Bolt("PoisonBolt", 5, 10, b => b.poison = true);
            cast.earthSpell3 = Spell("Slow", 10, 0, s => s.SlowSpell = true);
            cast.earthSpell4 = Spell("PoisonCloud", 15, 3, s => s.poison = true);
            cast.earthSpell5 = Spell("Earthquake", 20, 5, s => { });
            cast.airSpell3 = Spell("Lightning", 10, 4, s => s.air = true);
            cast.airSpell4 = Spell("MagicBarrier", 15, 3, s => s.air = true);
            cast.airSpell5 = Spell("Tornado", 20, 4, s => s.air = true);
            // Tornado is the only prefab here that gets a second component, HeroTornadoSpell,
            // alongside its HeroAreaSpell.
            cast.airSpell5.AddComponent<HeroTornadoSpell>();

            // Weapon returns the catalogue entry, so the staff's projectile is set on the result.
            // The staff's own Damage is 2 with a cooldown of 1.
            Weapon(90, "FireStaff", 2, 1f).Projectile = firebolt;
            // The rest of the staff's settings go through the catalogue lookup for id 90: it is a
            // projectile weapon, has noSwordEffect set and costs 5 mana.
            var staff = Items[90].inventoryItem.GetComponent<InventoryItem>();
            (staff.projectileWeapon, staff.noSwordEffect, staff.manaCost) = (true, true, 5);
            // Dagger, Axe and Mace have no cell in this map. In this document they reach the world
            // only through the loot array handed to enemies.
            Weapon(91, "Sword", 10, 1f);
            Weapon(92, "Dagger", 5, 0.5f);
            Weapon(93, "Axe", 14, 1.5f);
            Weapon(94, "Mace", 12, 1.2f);
            var wand = ItemPrefab(100, "IceWand", InventoryManager.ItemEquipType.Magic);
            (wand.Projectile, wand.manaCost, wand.coolDownTimer, wand.worldItem) = (icebolt, 5, 1f, WorldItemPrefab("IceWand", 100));
            // The orb's Projectile is the Flame area spell, not a bolt, and areaSpell is true. It
            // costs 10 mana with a cooldown of 3.
            var orb = ItemPrefab(101, "FlameOrb", InventoryManager.ItemEquipType.Magic);
            (orb.Projectile, orb.areaSpell, orb.manaCost, orb.coolDownTimer, orb.worldItem) = (cast.fireSpell3, true, 10, 3f, WorldItemPrefab("FlameOrb", 101));
            // Each scroll gets a catalogue entry with equip type 10 and a world item of the same
            // name. The 19 shelf pickups and their entries therefore match by id.
            for (int i = 0; i < ScrollIds.Length; i++)
            {
                ItemPrefab(ScrollIds[i], ScrollNames[i], 10).worldItem = WorldItemPrefab(ScrollNames[i], ScrollIds[i]);
            }
            loot = new[] { WorldItemPrefab("Dagger", 92), WorldItemPrefab("Axe", 93), WorldItemPrefab("Mace", 94) };
        });
    }

    /// <summary>
    /// Enters a weapon in the catalogue with its damage, its cooldown and a world item named after
    /// it. It returns the entry so callers can set more on it.
    /// </summary>
    static InventoryItem Weapon(int id, string name, int damage, float coolDown)
    {
        var item = ItemPrefab(id, name, InventoryManager.ItemEquipType.Weapon);
        (item.Damage, item.coolDownTimer, item.worldItem) = (damage, coolDown, WorldItemPrefab(name, id));
        return item;
    }

    // A hero projectile: flies forward from the hero's projectile point and bursts on what it hits.
    static GameObject Bolt(string name, float manaCost, int damage, System.Action<HeroProjectile> element)
    {
        // Every bolt shares the "Fireball" and "Impact" sounds and gets an impact prefab named
        // after itself. The element callback runs last, so it can set flags or override any
        // default above; PoisonBolt's callback, for example, sets poison.
        var go = Make.Prefab(name, typeof(SpriteRenderer), typeof(Rigidbody), typeof(HeroProjectile));
        Make.Box(go, new Vector3(0.5f, 0.5f, 0.5f), true);
        var bolt = go.GetComponent<HeroProjectile>();
        (bolt.manaCost, bolt.projectileDamage, bolt.projectileSound, bolt.impactSound) = (manaCost, damage, "Fireball", "Impact");
        bolt.projectileImpact = Make.Prefab(name + "Impact", typeof(SpriteRenderer));
        element(bolt);
        return go;
    }

    // An area spell: a tile-sized trigger in front of the hero that hurts what stands in it.
    static GameObject Spell(string name, float manaCost, int damage, System.Action<HeroAreaSpell> kind)
    {
        // Every area spell gets SpellStart and SpellEnd animator states and a 3-unit trigger cube.
        // The kind callback runs after the mana cost and damage are set, so it can change them as
        // well as set flags.
        var go = Make.Prefab(name, typeof(SpriteRenderer), typeof(HeroAreaSpell));
        Make.Box(go, new Vector3(3f, 3f, 3f), true);
        var spell = go.GetComponent<HeroAreaSpell>();
        spell.spellAnimator = Make.Animator(go, "SpellStart", "SpellEnd");
        (spell.manaCost, spell.areaSpellDamage, spell.endSpellSound) = (manaCost, damage, "SpellEnd");
        kind(spell);
        return go;
    }

    // An enemy standing on its tile, tall enough for spells cast high to meet it, with its
    // animators, health bar, map marker, death effect and loot.
    static EnemyAI Enemy(string name, Vector3 p, GameObject[] loot)
    {
        // The enemy's 3 by 5 by 3 box is solid, not a trigger. Health 30, attack delay 0.5 and 60
        // XP are defaults that callers change after Enemy returns, as the archer's case lowers
        // health to 20.
        var go = Make.Obj(name, Level, p);
        go.tag = "Enemy";
        go.AddComponent<SpriteRenderer>();
        Make.Box(go, new Vector3(3f, 5f, 3f));
        var enemy = go.AddComponent<EnemyAI>();
        enemy.animator = Make.Animator(go, "Idle", "Move", "Attack");
        enemy.weaponAnimator = Make.Animator(Make.Obj(name + "Weapon", go.transform), "Attack");
        enemy.BloodAnim = Make.Animator(Make.Obj(name + "Blood", go.transform), "Splash");
        enemy.HeartAnim = Make.Animator(Make.Obj(name + "Heart", go.transform), "Heart");
        enemy.maxHealth = 30;
        enemy.attackDelay = 0.5f;
        enemy.HeroXP = 60;
        (enemy.awakeSound, enemy.attackSound, enemy.moveSound) = ("Growl", "Hit", "EnemyStep");
        // tempCollider is a separate prefab with a solid 3-unit box, handed to EnemyAI rather than
        // placed in the level.
        var temp = Make.Prefab("EnemyTempCollider");
        Make.Box(temp, new Vector3(3f, 3f, 3f));
        enemy.tempCollider = temp;
        enemy.DieEffect = Make.Prefab("EnemyDieEffect", typeof(SpriteRenderer));
        enemy.Loot = loot;
        enemy.MapTile = Make.Obj(name + "MapTile", go.transform);
        enemy.MapTile.AddComponent<SpriteRenderer>();
        // The map marker is created inactive, and nothing in this method turns it on.
        enemy.MapTile.SetActive(false);
        var bar = Make.Obj(name + "HealthBar", go.transform, new Vector3(0f, 1.5f, 0f));
        bar.AddComponent<MeshRenderer>();
        bar.AddComponent<EnemyHealthBar>();
        return enemy;
    }
}
