/*
 * Job 20, traps: played in the traps block of the Dungeon, then the rules they rest on: who they
 * hurt, which enemies they heal, what protects the hero, and the repeating dart trap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapsTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts in a fresh game.
    /// </summary>
    public TrapsTests() { NewGame(); }

    static float Health => HealthSystem.Instance.hitPoint;

    static Vector3 At(string name) => Find(name).transform.position;

    /// <summary>
    /// Divides world x and z by 4 to get tile coordinates; for example, a trap at x 36 puts the
    /// hero on tile 9.
    /// </summary>
    static void StandOn(string name, float facing = 0f) => PlaceHero(At(name).x / 4f, At(name).z / 4f, facing);

    // An enemy as the fight block would make one, asleep so that it stays where it is put.
    static EnemyAI Enemy(string trap, bool fire = false, bool air = false, bool iq = false)
    {
        var go = new GameObject("TestEnemy") { tag = "Enemy" };
        go.transform.position = At(trap);
        go.AddComponent<BoxCollider>();
        var enemy = go.AddComponent<EnemyAI>();
        (enemy.fire, enemy.air, enemy.IQ, enemy.awakeDistance) = (fire, air, iq, 0f);
        // One Animator serves as both the blood and the heart animator.
        enemy.BloodAnim = go.AddComponent<Animator>();
        enemy.HeartAnim = enemy.BloodAnim;
        enemy.MapTile = new GameObject("TestEnemyMapTile");
        return enemy;
    }

    [Fact]
    public void TheLeverSwitchesTheFireOffAndTheFloorSpikesHurtTheHero()
    {
        // Starts on tile x 1 in the fire trap's row, facing east; one step and a left turn bring
        // the lever in front.
        PlaceHero(1, At("FireTrap").z / 4f, 90f);
        Do("press UpArrow", "wait 0.5", "press LeftArrow", "wait 0.5", "click", "wait 0.5");
        Assert.True(Said("anim TrapLever Lever") && Said("sound Lever"));
        Assert.False(Find("FireTrap").activeSelf);

        Do("press RightArrow", "wait 0.5", "press UpArrow", "wait 4");
        // With the fire off, four seconds in its row leave health at 20.
        Assert.Equal(20f, Health);
        Do("press UpArrow", "wait 0.5", "press UpArrow", "wait 2.5", "look");
        Assert.True(Health < 20f);
        // Farther on, the floor spikes take 2 points: 18/20.
        Assert.True(Said("text HealthText: 18/20"));
        NoErrors();
    }

    [Theory]
    [InlineData("SpikeTrap", 0.5f)]
    [InlineData("FloorSpikesTrap", 2.5f)]
    [InlineData("FloorFireTrap", 2.5f)]
    [InlineData("SawTrap", 2.5f)]
    [InlineData("CrushPillarTrap", 8f)]
    [InlineData("ElectricField", 3f)]
    [InlineData("FireTrap", 3.5f)]
    [InlineData("ArrowTrap", 1f)]
    [InlineData("PoisonTrap", 1f)]
    public void EachTrapHurtsTheHeroStandingOnIt(string trap, float seconds)
    {
        // Each test case waits long enough for its trap to land a hit, from 0.5 s for spikes to 8
        // s for the crushing pillar.
        StandOn(trap);
        Do("wait " + seconds);
        Assert.True(Health < 20f, trap);
        NoErrors();
    }

    [Theory]
    [InlineData(false, 20f)]
    [InlineData(true, 16f)]
    public void TheBombHurtsOnlyAHeroWhoStays(bool stay, float health)
    {
        Vector3 bomb = At("Bomb");
        // Starts one tile east of the bomb facing west, so the first UpArrow steps onto it;
        // without stay, a second UpArrow walks off it westward before it goes off.
        PlaceHero(bomb.x / 4f + 1, bomb.z / 4f, 270f);
        Do("press UpArrow", "wait 1");
        if (!stay) Do("press UpArrow");
        Do("wait 4");
        Assert.True(Said("sound TickTock") && Said("anim Bomb BombExplode"));
        // Staying costs 4 hit points (20 to 16), and leaving in time costs none; either way the
        // bomb's collider ends disabled.
        Assert.Equal(health, Health);
        Assert.False(Find("Bomb").GetComponent<Collider>().enabled);
        NoErrors();
    }

    [Fact]
    public void TrapsThatHurtEnemiesHurtThemAndHeroOnlyTrapsIgnoreThem()
    {
        EnemyAI spiked = Enemy("SpikeTrap");
        Do("wait 0.5");
        // The spike trap takes the enemy's health to 98.
        Assert.Equal(98, spiked.currentHealth);

        Enemy("HatchTrap");
        Enemy("HatchTrapPressurePlate");
        Enemy("ArrowTrap");
        Do("wait 1");
        // The hatch trap stays shut under an enemy, while the lava pressure plate opens its hatch.
        Assert.False(Find("HatchTrap").GetComponent<HatchTrap>().hatchIsOpen);
        Assert.True(Find("HatchTrapPressurePlate").GetComponent<HatchTrapPressurePlate>().hatchIsOpen);
        // No arrow fires for the enemy without IQ; the enemy with IQ on the poison trap brings the
        // arrow sound.
        Assert.False(Said("sound Arrow"));
        Enemy("PoisonTrap", iq: true);
        Do("wait 1");
        Assert.True(Said("sound Arrow"));
        NoErrors();
    }

    [Theory]
    [InlineData("FloorFireTrap", true, false, true)]
    [InlineData("FloorFireTrap", false, false, false)]
    [InlineData("SawTrap", true, false, false)]
    [InlineData("ElectricField", false, true, true)]
    [InlineData("ElectricField", true, false, false)]
    [InlineData("HatchTrapPressurePlate", true, false, true)]
    [InlineData("ArrowTrap", true, false, true)]
    public void FireAndAirEnemiesAreHealedByTheirElement(string trap, bool fire, bool air, bool healed)
    {
        // IQ is on in every case, so the arrow trap case fires as well.
        EnemyAI enemy = Enemy(trap, fire, air, iq: true);
        Do("wait 0.1");
        // Health is set to 50 after a first short wait, and the change is measured from there.
        enemy.currentHealth = 50;
        Do("wait 3.4");
        // Together with the next assert, healed cases must end above 50 and the others below it. A
        // fire enemy heals on floor fire, the lava plate and the arrow trap, and an air enemy on
        // the electric field; a plain enemy on floor fire, a fire enemy on the saw and a fire
        // enemy on the field are hurt.
        Assert.Equal(healed, enemy.currentHealth > 50);
        Assert.NotEqual(50, enemy.currentHealth);
        NoErrors();
    }

    [Theory]
    [InlineData(false, 16f)]
    [InlineData(true, 20f)]
    public void TheRopeSparesTheFallIntoThePit(bool rope, float health)
    {
        // Item 60 is the rope.
        if (rope) InventoryManager.Instance.PickupItem(60);
        StandOn("HatchTrap");
        Do("wait 3");
        // The hero lands on PitBottom either way; the fall costs 4 without the rope and nothing
        // with it, and input is free afterward.
        Assert.Equal(At("PitBottom"), Hero.transform.position);
        Assert.Equal(health, Health);
        Assert.Equal(rope, Said("text HeroText: You use the rope and climb down the pit"));
        Assert.False(GameManager.Instance.freezePlayerInput);
        NoErrors();
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, true)]
    public void LavaBootsProtectOnlyFromAnEquipmentSlot(bool equip, bool safe)
    {
        InventoryManager.Instance.PickupItem(84);
        // Item 84 lands in the first backpack slot, and only dragging it to the feet slot gives
        // protection.
        if (equip) Do("drag Backpack1 FeetSlot");
        StandOn("HatchTrapPressurePlate");
        Do("wait 2");
        Assert.Equal(safe, Health == 20f);
        // Protection shows as full health plus the Fizz sound.
        Assert.Equal(safe, Said("sound Fizz"));
        NoErrors();
    }

    [Fact]
    public void SteppingOffTheLavaAndBackHurtsOnceATickAndKeepsTheHatchOpen()
    {
        StandOn("HatchTrapPressurePlate");
        Do("wait 0.5");
        // The hero steps one tile west and straight back onto the plate, with no wait in between.
        PlaceHero(At("HatchTrapPressurePlate").x / 4f - 1f, At("HatchTrapPressurePlate").z / 4f);
        StandOn("HatchTrapPressurePlate");
        float health = Health;
        Do("wait 1.5");
        // After 1.5 s back on the lava, the loss stays between 8 and 10, so re-entering does not
        // add a second run of damage.
        Assert.InRange(health - Health, 8f, 10f);
        Assert.True(Find("HatchTrapPressurePlate").GetComponent<HatchTrapPressurePlate>().hatchIsOpen);
        NoErrors();
    }

    [Fact]
    public void TheMultiDartTrapStartsAndStopsWithItsTriggersAndTheDistance()
    {
        var trap = Find("DartTrapMulti").GetComponent<WallProjectileTrapMulti>();
        // Counts every logged arrow sound, one per dart.
        int Darts() => Runtime.Lines.Count(l => l == "sound Arrow");
        StandOn("DartTrapStart");
        Do("wait 6");
        Assert.True(trap.ProjectileActive);
        // Standing on the start trigger sets the trap firing, with at least two darts in 6 s.
        Assert.True(Darts() >= 2);

        StandOn("DartTrapStop");
        Forget();
        Do("wait 4");
        Assert.False(trap.ProjectileActive);
        // The stop trigger ends the firing: once the log is cleared, no dart is logged in 4 s.
        Assert.Equal(0, Darts());

        StandOn("DartTrapStart");
        Do("wait 1");
        // Nine tiles east of the trap is far enough for it to stop without the stop trigger.
        PlaceHero(At("DartTrapMulti").x / 4f + 9, At("DartTrapMulti").z / 4f);
        Forget();
        Do("wait 4");
        Assert.False(trap.ProjectileActive);
        Assert.Equal(0, Darts());
        NoErrors();
    }
}
