/*
 * The traps block, off the hall. A loop runs east past a lever that switches a fire trap off,
 * floor spikes, floor fire and a saw, and back west past a crushing pillar, spikes, a blinking
 * electric field, a bomb and an arrow trap. Below it, a corridor holds a rope and lava boots to
 * pick up, a pressure plate over lava, and a hatch over a pit that drops the hero into the
 * corridor above, which leads back west past a poison dart trap and a repeating dart trap with
 * its start and stop triggers.
 */
using SaveLoadSystem;
using UnityEngine;

public static partial class DungeonScene
{
    static partial void AddTrapsArea()
    {
        // Declared first so the layout lambda can capture it. The lambda reads the variable, not a
        // copy, so its area.At lookups need AddArea to have returned and this assignment to have
        // run before those cells are handled.
        Area area = null;
        area = AddArea(new[]
        {
            "#.###########",
            "#.###########",
            "#.a.b.e.k.c.#",
            "#.#########.#",
            "#.lF.f.r.w..#",
            "#.###########",
            "#.n.x.m.o.t##",
            "#.###########",
            "#.RB.p.h#####",
            "#.###########",
            "#.###########"
        }, (c, p) =>
        {
            switch (c)
            {
                // The 'F' cell has no case. The fire trap is placed from here, one Make.Tile east
                // of the lever along x, which is F's cell, and handed to the lever as its Trap.
                case 'l': Lever(p, Fire(p + Vector3.right * Make.Tile)); break;
                case 'f':
                    // Each cycling trap gets its own trigger box as the collider it works through,
                    // plus a clip and an animator state. Spikes, floor fire and the saw all deal
                    // 2.
                    var spikes = Trap<FloorSpikesTrap>("FloorSpikesTrap", p, true);
                    (spikes.CrushCollider, spikes.Spikes, spikes.TrapDamage) = (spikes.GetComponent<Collider>(), Make.Clip("Spikes"), 2f);
                    spikes.SpikesAnimator = Make.Animator(spikes.gameObject, "Spike");
                    break;
                case 'r':
                    var fire = Trap<FloorFireTrap>("FloorFireTrap", p, true);
                    (fire.CrushCollider, fire.Flames, fire.TrapDamage) = (fire.GetComponent<Collider>(), Make.Clip("Flames"), 2f);
                    fire.FireAnimator = Make.Animator(fire.gameObject, "Fire");
                    break;
                case 'w':
                    var saw = Trap<SawTrap>("SawTrap", p, true);
                    (saw.TrapCollider, saw.Saw, saw.TrapDamage) = (saw.GetComponent<Collider>(), Make.Clip("Saw"), 2f);
                    saw.SawAnimator = Make.Animator(saw.gameObject, "Saw");
                    break;
                case 'c':
                    var crush = Trap<CrushPillarTrap>("CrushPillarTrap", p, true);
                    (crush.CrushCollider, crush.CrushClip, crush.TrapDamage) = (crush.GetComponent<Collider>(), Make.Clip("Crush"), 3f);
                    crush.DustAnimator = Make.Animator(crush.gameObject, "Dust");
                    // The pillar starts distanceToMove above the trap. The value is read from the
                    // just-added component, so a change to that field's default also changes the
                    // starting height.
                    crush.pillarTransform = Make.Obj("Pillar", crush.transform, new Vector3(0f, crush.distanceToMove, 0f)).transform;
                    break;
                case 'k':
                    // Unlike the traps above, this spike trap's box is on from the start.
                    var spike = Trap<SpikeTrap>("SpikeTrap", p, false);
                    (spike.trapCollider, spike.Spikes, spike.TrapDamage) = (spike.GetComponent<Collider>(), Make.Clip("Spikes"), 2f);
                    spike.animator = Make.Animator(spike.gameObject, "Spikes");
                    break;
                case 'e':
                    var blink = Make.Add<ElectricRandom>(Make.Obj("ElectricRandom", Level, p));
                    // The field is a child trigger at the blinker's position. ElectricRandom
                    // reaches it through Electric, while the field's own ElectricField holds the
                    // damage, 2.
                    var field = Make.Trigger("ElectricField", blink.transform, Vector3.zero);
                    Make.Add<ElectricField>(field).TrapDamage = 2f;
                    blink.Electric = field;
                    break;
                case 'b':
                    // The bomb's trigger, audio source, TickTock clip and BombExplode animator all
                    // sit on one object, and the bomb deals 4 damage.
                    var bomb = Make.Add<Bomb>(Make.Trigger("Bomb", Level, p));
                    Make.Add<SpriteRenderer>(bomb.gameObject);
                    (bomb.BombAudio, bomb.TickTock, bomb.TrapDamage) = (Make.Audio(bomb.gameObject), Make.Clip("TickTock"), 4f);
                    bomb.trapCollider = bomb.GetComponent<Collider>();
                    bomb.animator = Make.Animator(bomb.gameObject, "BombExplode");
                    break;
                case 'a': Shooter("ArrowTrap", p, Dart("Arrow", false)); break;
                case 'o': Shooter("PoisonTrap", p, Dart("PoisonDart", true)); break;
                case 'x':
                    // Built from the 'x' cell, with start and stop triggers on other cells. Going
                    // west from the pit bottom at 't', the hero crosses the poison trap at 'o',
                    // the start trigger at 'm', the dart trap at 'x' and the stop trigger at 'n'.
                    var multi = Make.Add<WallProjectileTrapMulti>(Make.Obj("DartTrapMulti", Level, p));
                    Make.Add<SaveableEntity>(multi.gameObject);
                    multi.projectilePoint = DartPoint(multi.transform);
                    multi.projectilePrefab = Dart("MultiDart", false);
                    // The world difference is used as a local position under the trap, which holds
                    // only while the trap object is unrotated and unscaled. 'm' is two cells east
                    // of 'x' and 'n' is two cells west, so the offsets are plus and minus two
                    // tiles along x.
                    Make.Add<WallProjectileTrapMultiTrigger>(Make.Trigger("DartTrapStart", multi.transform, area.At('m') - p)).triggerStart = true;
                    // The stop trigger leaves triggerStart at its default.
                    Make.Add<WallProjectileTrapMultiTrigger>(Make.Trigger("DartTrapStop", multi.transform, area.At('n') - p));
                    break;
                case 'p':
                    // The lava and its pressure plate share the 'p' tile. The lava's box starts
                    // off, and the plate holds that box as its trapCollider.
                    var lava = Make.Add<HatchLavaTrap>(Make.Trigger("HatchLavaTrap", Level, p));
                    lava.TrapDamage = 2f;
                    lava.GetComponent<Collider>().enabled = false;
                    var plate = Make.Add<HatchTrapPressurePlate>(Make.Trigger("HatchTrapPressurePlate", Level, p));
                    (plate.HatchAudio, plate.HatchOpen, plate.HatchClose) = (Make.Audio(plate.gameObject), Make.Clip("HatchOpen"), Make.Clip("HatchClose"));
                    plate.trapCollider = lava.GetComponent<Collider>();
                    plate.animator = Make.Animator(plate.gameObject, "HatchOpen", "HatchClose");
                    break;
                case 'h':
                    var hole = Make.Add<HatchHoleTrap>(Make.Trigger("HatchHoleTrap", Level, p));
                    hole.TrapDamage = 4f;
                    // The fall target is placed on the 't' cell at the east end of the corridor
                    // above.
                    hole.Target = Make.Obj("PitBottom", Level, area.At('t'));
                    hole.GetComponent<Collider>().enabled = false;
                    var hatch = Make.Add<HatchTrap>(Make.Trigger("HatchTrap", Level, p));
                    (hatch.HatchAudio, hatch.HatchOpen, hatch.HatchClose) = (Make.Audio(hatch.gameObject), Make.Clip("HatchOpen"), Make.Clip("HatchClose"));
                    hatch.trapCollider = hole.GetComponent<Collider>();
                    hatch.animator = Make.Animator(hatch.gameObject, "HatchOpen", "HatchClose");
                    break;
                case 'R': WorldItem("RopePickup", 60, p); break;
                case 'B': WorldItem("LavaBootsPickup", 84, p); break;
            }
        }, () =>
        {
            // The rope is entered with equip type 0, and the lava boots with ItemEquipType.Boot.
            ItemPrefab(60, "Rope", 0).itemDescription = "A rope";
            ItemPrefab(84, "LavaBoots", InventoryManager.ItemEquipType.Boot).itemDescription = "Boots that walk on lava";
        });
    }

    // A trap with its trigger box on the tile and its audio source; cycling traps start with the
    // box off.
    static T Trap<T>(string name, Vector3 p, bool startsOff) where T : Component
    {
        // The collider's start state is set before the component is added. Unity runs Awake inside
        // AddComponent, so code in Awake already sees the box on or off.
        var go = Make.Trigger(name, Level, p);
        go.GetComponent<Collider>().enabled = !startsOff;
        Make.Audio(go);
        return Make.Add<T>(go);
    }

    // The fire trap the lever switches; it starts with its box off.
    static GameObject Fire(Vector3 p)
    {
        var fire = Trap<FireTrap>("FireTrap", p, true);
        (fire.TrapCollider, fire.Flames, fire.TrapDamage) = (fire.GetComponent<Collider>(), Make.Clip("Flames"), 2f);
        fire.FireAnimator = Make.Animator(fire.gameObject, "Fire");
        return fire.gameObject;
    }

    // A lever set just inside the north wall of its tile.
    static void Lever(Vector3 p, GameObject trap)
    {
        // The lever sits 2.15 units north of its tile's centre, with a thin 0.5 by 1 by 0.2 box as
        // its click target.
        var lever = Make.Obj("TrapLever", Level, p + new Vector3(0f, 0f, 2.15f));
        var trapLever = Make.Add<ClickableTrap>(lever);
        trapLever.clickableCollider = Make.Box(lever, new Vector3(0.5f, 1f, 0.2f));
        trapLever.animator = Make.Animator(lever, "Lever");
        trapLever.Trap = trap;
    }

    // A dart trap: the trigger on the tile, the dart leaves the north wall and flies south across it.
    static void Shooter(string name, Vector3 p, GameObject dart)
    {
        // Each dart trap is a trigger on its tile; the WallProjectileTrap on it gets a dart point
        // and the dart prefab to fire.
        var trap = Make.Add<WallProjectileTrap>(Make.Trigger(name, Level, p));
        trap.projectilePoint = DartPoint(trap.transform);
        trap.projectilePrefab = dart;
    }

    /// <summary>
    /// Shared by the single and multi dart traps. The point sits 1.5 units along the trap's +z, and
    /// its yaw of 180 degrees makes its forward -z.
    /// </summary>
    static Transform DartPoint(Transform trap)
    {
        var point = Make.Obj("DartPoint", trap, new Vector3(0f, 0f, 1.5f)).transform;
        point.rotation = Quaternion.Euler(0f, 180f, 0f);
        return point;
    }

    /// <summary>
    /// Poison darts use EnemyProjectile, which carries the poisonAttack flag, and deal 1. Plain
    /// darts use TrapProjectile and deal 2. Both share Flash as their impact and the same two
    /// sounds.
    /// </summary>
    static GameObject Dart(string name, bool poison)
    {
        var dart = Make.Prefab(name, typeof(Rigidbody), poison ? typeof(EnemyProjectile) : typeof(TrapProjectile));
        Make.Box(dart, new Vector3(0.2f, 0.2f, 0.6f), true);
        if (poison)
        {
            var projectile = dart.GetComponent<EnemyProjectile>();
            (projectile.projectileDamage, projectile.poisonAttack, projectile.projectileImpact) = (1, true, Flash);
            (projectile.projectileSound, projectile.impactSound) = ("Arrow", "Impact");
        }
        else
        {
            var projectile = dart.GetComponent<TrapProjectile>();
            (projectile.projectileDamage, projectile.projectileImpact) = (2f, Flash);
            (projectile.projectileSound, projectile.impactSound) = ("Arrow", "Impact");
        }
        return dart;
    }
}
