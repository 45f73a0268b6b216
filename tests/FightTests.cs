/*
 * Fighting, health and experience (jobs 5 and 14 to 19), played in the fighting block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : GameTest
{
    /// <summary>
    /// A short name for the hero's health singleton, which holds health, mana, armour, strength and
    /// luck.
    /// </summary>
    static HealthSystem Hero_ => HealthSystem.Instance;

    // A tile of the block in tiles, and the hero standing a tile west of it facing east.
    static (float x, float z) T(char c) { Vector3 p = DungeonScene.FightArea.At(c); return (p.x / 4f, p.z / 4f); }
    /// <summary>
    /// Back defaults to one tile, so Before('k', 2f) stands two tiles west of k.
    /// </summary>
    static void Before(char c, float back = 1f) { var (x, z) = T(c); PlaceHero(x - back, z, 90f); }
    static EnemyAI Enemy(string name) => Find(name).GetComponent<EnemyAI>();
    /// <summary>
    /// Counts exact matches, so repeated sounds can be told apart from a single one.
    /// </summary>
    static int Count(string line) => Runtime.Lines.Count(l => l == line);

    // Picks up the item in front and drags it from the backpack onto a slot.
    void Equip(char c, string slot) { Before(c); Do("click", "press I", "drag Backpack1 " + slot, "press I", "wait 0.3"); }

    // Learns a spell as its scroll would, picks it in the book and casts it.
    void Cast(int scrollId, int spell, string wait = "wait 0.1")
    {
        MagicSpellBook.Instance.ScrollEnable(scrollId);
        // Opens the book, chooses the spell, closes the book and clicks the spell hand. The final
        // wait gives the spell time to take effect.
        Do("click SpellBookButton", "click Spell" + spell, "click SpellBookButton", "click SpellHand", wait);
    }

    [Fact]
    public void HeroDiesAtZeroHealth()
    {
        NewGame();
        Camera camera = Camera.main;
        Vector3 rest = camera.transform.localPosition;
        // Leaves the hero with 1 of 20 health, so the enemy at k finishes it quickly.
        Hero_.TakeDamage(19f);
        Before('k');
        // Polls every 0.03 seconds, at most 300 times (about 9 seconds), until the death sound
        // appears.
        for (int i = 0; i < 300 && !Said("sound HeroDies"); i++) Do("wait 0.03");
        Do("wait 0.6");
        // The death tilts the camera on z and moves it away from its resting place, then fades in
        // red over 2 seconds.
        Assert.NotEqual(0f, camera.transform.eulerAngles.z, 1);
        Assert.NotEqual(rest, camera.transform.localPosition);
        Assert.True(Said("fade in red 2"));
        Do("wait 3");
        Assert.Equal("HeroDies", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Do("click BackToMenu", "wait 1.5");
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Fact]
    public void WeaponHitsWithStrengthAndCooldownAndStaffSpendsMana()
    {
        NewGame();
        Equip('s', "WeaponSlot");
        Hero_.UpdateStrength(2);
        EnemyAI spider = Enemy("Spider");
        Before('k');
        Forget();
        // Two clicks in a row give only one sword sound, because the second falls within the
        // cooldown.
        Do("click WeaponHand", "click WeaponHand");
        Assert.Equal(1, Count("sound Sword"));
        // The spider starts at 30 health, and the sword with strength 2 takes 11 to 12 of it.
        Assert.InRange(30 - spider.currentHealth, 11, 12);
        Assert.True(Find("SpiderHealthBar").GetComponent<MeshRenderer>().enabled);
        // After waiting 1 second the cooldown is over, and a third click swings again.
        Do("wait 1", "click WeaponHand");
        Assert.Equal(2, Count("sound Sword"));

        Do("wait 1");
        Equip('f', "WeaponSlot");
        // Equipping the staff swaps the sword back into the first backpack slot.
        Assert.Equal("Sword(Clone)", Find("Backpack1").GetComponentInChildren<InventoryItem>().name);
        int before = spider.currentHealth;
        Before('k', 2f);
        Do("click WeaponHand", "wait 1");
        // The staff reaches from two tiles away and costs 5 of the 20 mana.
        Assert.Equal(15f, Hero_.manaPoint, 0);
        Assert.InRange(before - spider.currentHealth, 9, 10);
        // Spending 20 more leaves too little mana for another staff hit.
        Hero_.UseMana(20f);
        Do("click WeaponHand");
        Assert.True(Said("text HeroText: You need more Mana"));
        NoErrors();
    }

    [Fact]
    public void MagicHandFiresItsItemWithManaAndCooldown()
    {
        NewGame();
        Do("click MagicHand");
        Assert.True(Said("text HeroText: You need a staff to use magic.."));
        Equip('w', "MagicSlot");
        EnemyAI imp = Enemy("FireImp");
        Before('e', 2f);
        // Two clicks fire once because of the cooldown: 5 mana spent and 11 to 13 damage to the
        // imp's 30 health.
        Do("click MagicHand", "click MagicHand", "wait 1");
        Assert.Equal(15f, Hero_.manaPoint, 0);
        Assert.InRange(30 - imp.currentHealth, 11, 13);

        Equip('o', "MagicSlot");
        // Facing north from tile o, the spell from the item found at o has no room and is refused.
        PlaceHero(T('o').x, T('o').z, 0f);
        Do("click MagicHand", "wait 0.5");
        Assert.True(Said("text HeroText: Need more space for this spell!"));
        PlaceHero(imp.transform.position.x / 4f - 1f, T('e').z, 90f);
        int hurt = imp.currentHealth;
        // After a 3-second wait the item fires at the imp for 10 mana (15 down to 5). It heals the
        // imp, and the heart animation plays.
        Do("wait 3", "click MagicHand", "wait 1");
        Assert.Equal(5f, Hero_.manaPoint, 0);
        Assert.True(imp.currentHealth > hurt);
        Assert.True(Said("anim FireImpHeart Heart"));
        NoErrors();
    }

    [Fact]
    public void SpellBookAndScrollsEnableSpellsThatCast()
    {
        NewGame();
        Before('b');
        Do("click");
        Assert.True(Said("text HeroText: You found an old Spellbook"));
        Assert.True(Find("SpellBookButton").activeSelf);
        // One step forward and a click take the fire-ball scroll. Clicking the scroll in the
        // inventory teaches the spell.
        Do("press UpArrow", "wait 0.4", "click", "press I", "click ScrollFireBall(Clone)", "press I");
        Assert.True(Said("text InventoryLogText: You have learned the fireball spell"));
        Assert.True(Find("Spell4").activeSelf);
        Do("click SpellBookButton", "click Spell4", "click SpellBookButton");
        Assert.Equal("Spell4", Find("SpellHand").GetComponent<Image>().sprite.name);
        // The first cast is followed by a click within the cooldown that does nothing. The third
        // click casts again, and the fourth is refused because the mana is gone, so two casts
        // spent all 20.
        Do("click SpellHand", "click SpellHand", "wait 2.1", "click SpellHand", "wait 2.1", "click SpellHand");
        Assert.Equal(0f, Hero_.manaPoint, 0);
        Assert.Equal(2, Count("sound Fireball"));
        Assert.True(Said("text HeroText: You need more Mana"));
        NoErrors();
    }

    [Theory]
    [InlineData(23, 2, "SpellText3", "Rage 29", 50f)]
    [InlineData(27, 6, null, null, 50f)]
    [InlineData(128, 10, "SpellText4", "Imortal 29", 10f)]
    [InlineData(129, 11, "SpellText1", "Magic Footprint 119", 53f)]
    [InlineData(134, 16, "SpellText2", "Haste 29", 50f)]
    [InlineData(135, 17, "SpellText5", "Invisible 29", 40f)]
    public void SelfSpellsCostManaAndCountDown(int scroll, int spell, string text, string countdown, float mana)
    {
        NewGame();
        (Hero_.maxManaPoint, Hero_.manaPoint, Hero_.hitPoint) = (60f, 60f, 5f);
        Cast(scroll, spell, "wait 1.05");
        Assert.Equal(mana, Hero_.manaPoint, 0);
        // A spell without a countdown here (spell 6) heals instead: health goes from 5 to 15.
        if (text != null) Assert.Equal(countdown, Find(text).GetComponent<Text>().text);
        else Assert.Equal(15f, Hero_.hitPoint, 0);
        NoErrors();
    }

    [Fact]
    public void HasteEndsAndTornadoSeeksEnemies()
    {
        NewGame();
        // After 31 seconds, haste has ended: its value is back to 1 and its countdown text is
        // empty.
        Cast(134, 16, "wait 31");
        Assert.Equal(1f, HeroCastSpell.Instance.HasteValue);
        Assert.Equal("", Find("SpellText2").GetComponent<Text>().text);
        EnemyAI spider = Enemy("Spider");
        Before('k', 2f);
        Hero_.RestoreMana(20f);
        Cast(138, 20, "wait 3.5");
        // After 3.5 seconds the tornado stands at the spider's x, to within 0.1, and has hurt it.
        Assert.Equal(spider.transform.position.x, Find("Tornado(Clone)").transform.position.x, 1);
        Assert.True(spider.currentHealth < 30);
        NoErrors();
    }

    [Theory]
    [InlineData(22, 1, true)]
    [InlineData(29, 8, false)]
    public void ProjectileOfTheEnemysElementHealsIt(int scroll, int spell, bool heals)
    {
        NewGame();
        EnemyAI imp = Enemy("FireImp");
        // Health is set to 20 of 30 so that both healing and damage can be seen.
        imp.currentHealth = 20;
        Before('e', 3f);
        Cast(scroll, spell, "wait 1.5");
        Assert.Equal(heals, imp.currentHealth > 20);
        Assert.Equal(heals, Said("anim FireImpHeart Heart"));
        Assert.Equal(!heals, imp.currentHealth < 20);
        NoErrors();
    }

    [Fact]
    public void EnemiesWakeChaseAttackShootAndDieWithLoot()
    {
        NewGame();
        EnemyAI spider = Enemy("Spider");
        // Only the first loot entry is kept, so the drop after the kill is known.
        spider.Loot = new[] { spider.Loot[0] };
        var (kx, kz) = T('k');
        // From tile x 1, far from the spider, it does not wake within 2 seconds.
        PlaceHero(1f, kz, 90f);
        Do("wait 2");
        Assert.False(Said("sound Growl"));
        PlaceHero(kx - 3, kz, 90f);
        Do("wait 8");
        Assert.True(Said("sound Growl"));
        // Three tiles west of k, the spider wakes and stops one tile ahead of the hero, at k minus
        // 2, then attacks.
        Assert.Equal((kx - 2) * 4f, spider.transform.position.x, 1);
        Assert.True(Hero_.hitPoint < 20f);

        // Strength 40 kills the spider with one hit, which gives 60 XP and counts one kill.
        Hero_.UpdateStrength(40);
        Do("click WeaponHand", "wait 0.6");
        Assert.True(Said("sound EnemyDie"));
        Assert.True(Said("text PopupText: 60 XP"));
        Assert.True(Said("text XPStat: XP/Next 60/100"));
        Assert.True(Said("text KillsStat: Enemies killed 1"));
        // The plain click picks up the dropped loot in front of the hero.
        Do("click");
        Assert.NotNull(Find("Backpack1").GetComponentInChildren<InventoryItem>());

        var (ax, az) = T('a');
        // Four tiles from the archer, the hero is shot within 7 seconds.
        PlaceHero(ax - 4, az, 90f);
        float hp = Hero_.hitPoint;
        Do("wait 7");
        Assert.True(Said("sound Arrow"));
        Assert.True(Hero_.hitPoint < hp);
        NoErrors();
    }

    [Fact]
    public void AreaSpellsHoldAndHurtEachEnemyInThemOnItsOwn()
    {
        NewGame();
        // God mode keeps the hero alive while standing next to both enemies.
        GameManager.Instance.godMode = true;
        EnemyAI spider = Enemy("Spider"), archer = Enemy("Archer");
        Vector3 archerPlace = archer.transform.position;
        // The archer is moved onto the spider so that one area spell covers both.
        archer.transform.position = spider.transform.position;
        Before('k');
        Cast(131, 13, "wait 5.5");
        // After 5.5 seconds neither enemy is still frozen.
        Assert.False(spider.Freeze || archer.Freeze);

        Equip('o', "MagicSlot");
        archer.transform.position = spider.transform.position;
        Before('k');
        Do("click MagicHand", "wait 1");
        // The archer is moved out after 1 second, yet the spider keeps losing health, so each
        // enemy is hurt on its own.
        archer.transform.position = archerPlace;
        Do("wait 0.1");
        int health = spider.currentHealth;
        Do("wait 1.5");
        Assert.True(spider.currentHealth < health);
        GameManager.Instance.godMode = false;
        NoErrors();
    }

    [Theory]
    [InlineData(131, 13)]
    [InlineData(135, 17)]
    public void SlowedOrBlindEnemyDoesNotChase(int scroll, int spell)
    {
        NewGame();
        EnemyAI spider = Enemy("Spider");
        Before('k');
        Cast(scroll, spell);
        Before('k', 2f);
        Do("wait 4");
        // Even after the hero steps back, the spider stays on tile k.
        Assert.Equal(T('k').x * 4f, spider.transform.position.x, 1);
        NoErrors();
    }

    [Theory]
    [InlineData(6, 8f)]
    [InlineData(60, 1f)]
    public void ArmourLessensDamageToAtLeastOne(int armour, float lost)
    {
        NewGame();
        Hero_.UpdateArmor(armour);
        Hero_.TakeDamage(10f);
        Assert.Equal(20f - lost, Hero_.hitPoint, 3);
        // The health text is the current value over the maximum, for example "12/20" for armour 6.
        Assert.Equal((20f - lost) + "/20", Find("HealthText").GetComponent<Text>().text);
    }

    [Fact]
    public void HealthAndManaClampRegenerateAndPoisonEnds()
    {
        NewGame();
        Hero_.HealDamage(50f);
        Hero_.UseMana(50f);
        // Healing stops at the maximum of 20, and spending stops at 0.
        Assert.Equal((20f, 0f), (Hero_.hitPoint, Hero_.manaPoint));
        Do("wait 6.1");
        // About 6 seconds of regeneration gives back 0.1 mana.
        Assert.Equal(0.1f, Hero_.manaPoint, 3);
        Hero_.GetPoisoned();
        Do("wait 5.1");
        Assert.True(Find("PoisonDrop").activeSelf);
        // Within 5.1 seconds the poison takes 2 health, and its drop icon shows.
        Assert.Equal(18f, Hero_.hitPoint, 0);
        Do("wait 25");
        Assert.False(Hero_.Poisoned);
        Assert.False(Find("PoisonDrop").activeSelf);
        // Within another 25 seconds the poison has ended and health has fallen to between 10 and
        // 11.
        Assert.InRange(Hero_.hitPoint, 10f, 11f);
        GameManager.Instance.godMode = true;
        Do("wait 0.1");
        // God mode refills health and mana to 20 within one 0.1-second wait.
        Assert.Equal((20f, 20f), (Hero_.hitPoint, Hero_.manaPoint));
        GameManager.Instance.godMode = false;
        NoErrors();
    }

    [Theory]
    [InlineData(100, "Level 2", 26f, 0, 0)]
    [InlineData(600, "Level 4", 38f, 1, 1)]
    [InlineData(5000000, "Level 200", 1214f, 66, 66)]
    public void ExperienceLevelsUp(int xp, string level, float maxHealth, int luck, int strength)
    {
        NewGame();
        XPSystem.Instance.GainExp(xp);
        Assert.Equal(level, Find("LevelStat").GetComponent<Text>().text);
        Assert.Equal((maxHealth, maxHealth), (Hero_.maxHitPoint, Hero_.maxManaPoint));
        Assert.Equal((luck, strength), (Hero_.luckTotal, Hero_.strengthTotal));
        Do("wait 0.6");
        // The max-level popup appears only in the 5,000,000 case, the one above 1,000,000.
        Assert.Equal(xp > 1000000, Said("text PopupText: Max level reached!"));
        NoErrors();
    }
}
