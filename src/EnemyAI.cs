/*
 * Drives one enemy that moves in fixed steps, using per-frame distance checks in Update. Within
 * awakeDistance it wakes and turns to face the hero. It chases while farther than
 * areaAttackDistance, attacks in melee inside it, and fires projectiles in the ranged band when a
 * prefab is set. Chase, melee and ranged attacks each run as a coroutine guarded by its own bool,
 * which is set on entry and cleared at the end, so Update starts at most one of each at a time.
 * Death parks the enemy at blackHole instead of destroying it, and the ISaveable members store and
 * restore position, health and the dead flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SaveLoadSystem;
using UnityEngine.SceneManagement;

[RequireComponent (typeof(SaveableEntity))]
public class EnemyAI : MonoBehaviour, ISaveable
{
    public Animator animator;
    public Animator weaponAnimator;
    public Animator BloodAnim;
    public Animator HeartAnim;
    /// <summary>
    /// When false, MoveEnemy skips the "Move" animation but still plays "Idle" when a step ends.
    /// </summary>
    public bool moveAnim = true;

    [Header("Enemy Type")]
    public bool flying;
    /// <summary>
    /// fire, poison and air are read by HeroAreaSpell, which heals this enemy by 3 instead of
    /// hurting it when the spell carries the same flag.
    /// </summary>
    public bool fire;
    public bool poison;
    /// <summary>
    /// Each melee swing that still finds the hero after attackDelay has a 50% chance to poison,
    /// rolled whether or not the luck roll turned it into a miss.
    /// </summary>
    public bool poisonAttack;
    public bool air;
    public bool IQ;
    /// <summary>
    /// The shake fires once attackDelay has passed, before the second ray checks whether the hero
    /// is still in front.
    /// </summary>
    public bool Shake;

    /// <summary>
    /// True only while the hero is within areaAttackDistance and false in the chase band; beyond
    /// awakeDistance it keeps its last value.
    /// </summary>
    public bool showHealthBar {get; private set;}

    [Header("Enemy Health Damage XP")]
    public int maxHealth = 100;
    public int currentHealth;
    /// <summary>
    /// Seconds between the attack animation starting and the second raycast that decides whether
    /// the swing reaches the hero.
    /// </summary>
    public float attackDelay;
    public float EnemyDamage = 10f;
    public int HeroXP = 5;
    
    [Header("Enemy movement")]
    public float castDistance = 4f;
    public float moveDuration = 1f;
    public float delayBetweenMove = 2f;
    /// <summary>
    /// Destination of the latest step; SaveState stores this rather than the current position, so a
    /// save taken mid-step restores the enemy at its destination.
    /// </summary>
    private Vector3 newEnemyPos;
    public GameObject tempCollider;
    /// <summary>
    /// True from the start of a step until 0.5 s after arrival; while set, Update starts no melee
    /// attack.
    /// </summary>
    bool Moving;
    public int moveStep = 4;

    [Header("Enemy distances")]
    public float awakeDistance = 13f;
    public float sleepDistance = 25f;
    /// <summary>
    /// Ray length for the melee hit checks, separate from areaAttackDistance, which only decides
    /// when a melee attack starts.
    /// </summary>
    public float maxAreaAttackDistance = 4f;
    public float maxRangeAttackDistance = 17f;
    public float minRangeAttackDistance = 7f;
    public float areaAttackDistance = 5f;
    public float delayBetweenAttack = 1f;

    Transform hero;

    [Header("Enemy range attack")]
    public Transform projectilePoint;
    public GameObject projectilePrefab;

    bool enemyAwake;
    bool enemyChase;
    bool rangeAttack;
    bool areaAttack;
    bool canMoveFwd;
    bool canMoveBack;
    bool canMoveLeft;
    bool canMoveRight;

    [Header("Enemy sounds")]
    public string awakeSound;
    public string attackSound;
    public string moveSound;

    /// <summary>
    /// Dead enemies are moved here, 100 units below the origin, instead of being destroyed.
    /// </summary>
    private Vector3 blackHole = new Vector3(0,-100,0);
    bool enemyDead;

    [Header("DieEffect")]
    public GameObject DieEffect;
    public float y;

    [Header("Loot")]
    public GameObject[] Loot;
    /// <summary>
    /// Ends an in-progress MoveEnemy lerp early; MoveEnemy resets it to false once its loop exits.
    /// </summary>
    bool loading;
    /// <summary>
    /// Set by slowing area spells; it only stops new chases, and attacks still run.
    /// </summary>
    public bool Freeze;

    public GameObject MapTile;

    /// <summary>
    /// Needs an object tagged "Hero" in the scene; the health reset here is what ReapplySavedDamage
    /// later subtracts from.
    /// </summary>
    void Start() {
        newEnemyPos = transform.position;
        hero = GameObject.FindWithTag("Hero").transform;
        currentHealth = maxHealth;
    }

    void Update() {
        // Vector3 == in Unity is a near-equality, so this fires when enemy and hero occupy the
        // same spot, and the 1000 damage kills any enemy with up to 1000 health.
        if(transform.position == hero.transform.position) {
            StartCoroutine("Telefragged");
        }
        float heroDistance = Vector3.Distance(transform.position, hero.position);
        
        // enemyAwake is set inside WakeUp, so waking happens once per awake period rather than
        // every frame.
        if(heroDistance <= awakeDistance && !enemyAwake) {
            StartCoroutine("WakeUp");
            MapTile.SetActive(true);
            if(animator) {
                animator.enabled = true;
            }
        }
        else if(heroDistance > sleepDistance) {
            enemyAwake = false;
            MapTile.SetActive(false);
            if(animator) {
                animator.enabled = false;
            }
        }

        // With the defaults this is 5 < distance ≤ 13; an invisible hero or a frozen enemy starts
        // no new chase, though a chase already running finishes.
        if(heroDistance <= awakeDistance && heroDistance > areaAttackDistance) {
            if(!enemyChase && !Freeze && !HeroCastSpell.Instance.InvisibleActive) {
                StartCoroutine("Chase");
            }

            showHealthBar = false;
        }

        if(heroDistance <= areaAttackDistance) {
            if(!areaAttack && !Moving) {
                StartCoroutine("EnemyAreaAttack");
            }
            showHealthBar = true;
        }
        

        // enemyAwake is not checked here, so with the defaults the enemy can fire between 13 and
        // 17 units before it wakes; this band also overlaps the chase band.
        if(projectilePrefab && heroDistance <= maxRangeAttackDistance && heroDistance >= minRangeAttackDistance && !rangeAttack) {
            StartCoroutine("EnemyRangeAttack");
        }
    }

    IEnumerator Telefragged() {
        AudioManager.Instance.PlaySound2D("Buzz");
        TakeDamage(1000);
        yield return null;
    }

    IEnumerator WakeUp() {
        enemyAwake = true;
        if(awakeSound != "") {
            AudioManager.Instance.PlaySound2D(awakeSound);
        }
        
        EnemyRotate();
        yield return null;
    }

    /// <summary>
    /// Tries directions in a fixed order (forward, then the sides, then back) relative to the
    /// current facing, which EnemyRotate set on waking or after the last step.
    /// </summary>
    IEnumerator Chase() {
        enemyChase = true;
        RayCastCheck();
        if(canMoveFwd) {
            newEnemyPos = transform.position + transform.forward * moveStep;
        }
        else if(canMoveLeft && canMoveRight) {
            Vector3 rightPos = transform.position + transform.right * moveStep;
            Vector3 leftPos = transform.position - transform.right * moveStep;

            // When both sides are free, the enemy takes the side whose landing point is nearer the
            // hero; if the hero is to the right, rightPos is nearer and the right step is chosen,
            // and a tie also goes right.
            if(Vector3.Distance(rightPos, hero.position) > Vector3.Distance(leftPos, hero.position)) {
                newEnemyPos = transform.position - transform.right * moveStep;
            }
            else {
                newEnemyPos = transform.position + transform.right * moveStep;
            }
            
            
        }
        else if(canMoveLeft) {
            newEnemyPos = transform.position - transform.right * moveStep;
        }
        else if(canMoveRight) {
            newEnemyPos = transform.position + transform.right * moveStep;
        }
        else if(canMoveBack) {
            newEnemyPos = transform.position - transform.forward * moveStep;
        }
        else {
            // When every direction is blocked, clearing the flag lets Update try again on the next
            // frame.
            enemyChase = false;
            yield break;
        }

        // enemyChase stays true through the whole step and its cooldown and is cleared only at the
        // end of MoveEnemy.
        StartCoroutine("MoveEnemy", newEnemyPos);
        yield return null;
    }

    /// <summary>
    /// Moves linearly over moveDuration: with a duration of 1 s the enemy is halfway after 0.5 s,
    /// and Vector3.Lerp clamps t above 1, so it lands exactly on endPosition.
    /// </summary>
    IEnumerator MoveEnemy(Vector3 endPosition) {
        Moving = true;
        if(animator && moveAnim) {
            animator.Play("Move");
        }
        if(moveSound != "") {
            AudioManager.Instance.PlaySound2D(moveSound);
        }

        // A tempCollider copy sits on the destination for moveDuration seconds, which is as long
        // as the move takes.
        Destroy(Instantiate(tempCollider, endPosition, transform.rotation), moveDuration);

        Vector3 curPos = transform.position;
        var lerpStartTime = Time.time;
        var lerpComplete = 0f;
        while(lerpComplete < 1 && !loading) {
            var lerpTimer = Time.time - lerpStartTime;
            lerpComplete = lerpTimer/moveDuration;
            transform.position = Vector3.Lerp(curPos, endPosition, lerpComplete);
            yield return null;
        }

        loading = false;

        if(animator) {
            animator.enabled = false;
        }
        
        if(animator) {
            animator.enabled = true;
        }

        if(animator) {
            animator.Play("Idle");
        }

        // After a 0.5 s pause the enemy may melee again and turns toward the hero, then it waits
        // between delayBetweenMove and twice that (2–4 s for a value of 2) before another chase.
        yield return new WaitForSeconds(0.5f);
        Moving = false;
        EnemyRotate();

        yield return new WaitForSeconds(UnityEngine.Random.Range(delayBetweenMove, delayBetweenMove*2));
        enemyChase = false;
    }

    IEnumerator EnemyAreaAttack() {
        areaAttack = true;
        EnemyRotate();
        RaycastHit hit;
        // If the ray hits something other than the hero, the attack ends at once with no cooldown;
        // if it hits nothing, the code falls through to the cooldown wait.
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, maxAreaAttackDistance)) {
            if(hit.transform.tag == "Hero") {
                if(animator) {
                    animator.SetTrigger("Attack");
                }
                if(weaponAnimator) {
                    weaponAnimator.SetTrigger("Attack");
                }
                if(attackSound != "") {
                    AudioManager.Instance.PlaySound2D(attackSound);
                }

                yield return new WaitForSeconds(attackDelay);

                if(Shake) {
                    Shaker.Instance.Shake (0.5f, 0.03f);
                }

                // The ray is cast again after attackDelay, so a hero who stepped out of line
                // during the wind-up takes no damage.
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, maxAreaAttackDistance)) {
                    if(hit.transform.tag == "Hero") {

                        // Random.Range(0,100) returns an int from 0 to 99, so with luckTotal 20
                        // the values 21–99 hit, which is 79 of 100.
                        if(UnityEngine.Random.Range(0,100) > HealthSystem.Instance.luckTotal) {
                            StartCoroutine(HeroHurt(EnemyDamage));
                        }
                        else {
                            HeroText.Instance.hero("The enemy missed his attack!", 0.5f);
                        }
                        
                        if(poisonAttack && UnityEngine.Random.value < 0.5f) {
                            HeroText.Instance.hero("You are poisoned!", 0.5f);
                            HealthSystem.Instance.GetPoisoned();
                        }
                        
                    }
                }
            }
            else {
                areaAttack = false;
                yield break;
            }
            
        }

        // Melee cooldown is a random float from delayBetweenAttack to delayBetweenAttack + 4.
        yield return new WaitForSeconds(UnityEngine.Random.Range(delayBetweenAttack, delayBetweenAttack + 4));
        areaAttack = false;
        yield return null;
    }

    /// <summary>
    /// Waits before aiming. A ray that hits anything still leads to the cooldown, and the
    /// projectile is spawned only when that thing is the hero; a ray that hits nothing resets the
    /// flag at once.
    /// </summary>
    IEnumerator EnemyRangeAttack() {
        rangeAttack = true;

        yield return new WaitForSeconds(UnityEngine.Random.Range(delayBetweenAttack, delayBetweenAttack + 2));

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, maxRangeAttackDistance)) {
            if(hit.transform.tag == "Hero") {
                if(animator) {
                    animator.SetTrigger("Attack");
                }
                Instantiate(projectilePrefab, projectilePoint.position, projectilePoint.rotation);
            }
        }
        else {
            rangeAttack = false;
            yield break;
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(delayBetweenAttack, delayBetweenAttack + 2));
        rangeAttack = false;
        yield return null;
    }

    /// <summary>
    /// Snaps to the world axis with the larger gap to the hero. With the hero 3 units off in x and
    /// 5 ahead in z, the enemy faces 0°; when the gaps are equal, the facing stays as it was.
    /// </summary>
    void EnemyRotate() {
        float xDif = Mathf.Abs(hero.transform.position.x - transform.position.x);
        float zDif = Mathf.Abs(hero.transform.position.z - transform.position.z);

        if(xDif > zDif) {
            if(hero.transform.position.x > transform.position.x) {
                transform.eulerAngles = new Vector3(0f, 90f, 0f);
            }
            else {
                transform.eulerAngles = new Vector3(0f, -90f, 0f);
            }
        }
        
        if(zDif > xDif) {
            if(hero.transform.position.z > transform.position.z) {
                transform.eulerAngles = new Vector3(0f, 0f, 0f);
            }
            else {
                transform.eulerAngles = new Vector3(0f, 180f, 0f);
            }
            
        }

    }

    /// <summary>
    /// Directions are taken from the current rotation, so the results depend on the facing
    /// EnemyRotate last set.
    /// </summary>
    void RayCastCheck() {
        if(CheckObsticle(castDistance, transform.TransformDirection(Vector3.forward))) {
            canMoveFwd = false;
        }
        else {
            canMoveFwd = true;
        }

        if(CheckObsticle(castDistance, transform.TransformDirection(Vector3.left))) {
            canMoveLeft = false;
        }
        else {
            canMoveLeft = true;
        }

        if(CheckObsticle(castDistance, transform.TransformDirection(Vector3.right))) {
            canMoveRight = false;
        }
        else {
            canMoveRight = true;
        }

        if(CheckObsticle(castDistance, transform.TransformDirection(Vector3.back))) {
            canMoveBack = false;
        }
        else {
            canMoveBack = true;
        }
    }

    /// <summary>
    /// Any collider counts as an obstacle, including the hero and other enemies; no tag is checked.
    /// </summary>
    bool CheckObsticle(float Distance, Vector3 endPos) {
        RaycastHit hit;
        if(Physics.Raycast( transform.position, endPos, out hit, Distance)) {
            if(hit.collider != null) {
                return true;
            }
            else {
                return false;
            }
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Health below 1 means death: 5 health taking 5 damage reaches 0 and dies. Dead enemies ignore
    /// further damage, and only a survivor shows the damage popup and blood splash.
    /// </summary>
    public void TakeDamage (int damage) {
        if(!enemyDead) {
            currentHealth -= damage;
            if(currentHealth < 1) {
                enemyDead = true;
                EnemyDead();
                transform.position = blackHole;
                return;
            }
            else {
                PopupText.Instance.Popup(damage.ToString() + " HP");
                BloodAnim.SetTrigger("Splash");
            }
        }
        
    }

    /// <summary>
    /// Clamps at maxHealth, so 98 + 3 becomes 100; the heart animation plays even when health was
    /// already full.
    /// </summary>
    public void HealEnemy(int health) {
        if(!enemyDead && currentHealth <= maxHealth) {
            currentHealth += health;
            if(currentHealth > maxHealth) {
                currentHealth = maxHealth;
            }
            HeartAnim.SetTrigger("Heart");
        }
        
    }

    /// <summary>
    /// StopAllCoroutines also cancels a pending HeroHurt, so a hit already rolled against the hero
    /// is dropped when the enemy dies.
    /// </summary>
    void EnemyDead() {
        GameObject die = Instantiate(DieEffect, new Vector3(transform.position.x, transform.position.y + y, transform.position.z), transform.rotation);
        XPSystem.Instance.GainExp(HeroXP);
        CreateLoot();
        
        AudioManager.Instance.PlaySound2D("EnemyDie");
        Destroy(die, 0.5f);
        StopAllCoroutines();
        transform.position = blackHole;
        HealthSystem.Instance.UpdateKills(1);
    }

    void CreateLoot() {
        // The int Random.Range excludes its upper bound, so every index can be picked. An empty
        // array or a null entry drops nothing, and the loot spawns at height 1.
        GameObject loot = Loot.Length > 0 ? Loot[UnityEngine.Random.Range(0, Loot.Length)] : null;
        if(loot) {
            Instantiate(loot, new Vector3(transform.position.x, 1, transform.position.z), transform.rotation);
        }
    }

    /// <summary>
    /// After 0.3 s the hero takes a random float in [Damage−1, Damage+1]; for example, 10 gives 9
    /// to 11.
    /// </summary>
    IEnumerator HeroHurt(float Damage) {
        yield return new WaitForSeconds(0.3f);
        HealthSystem.Instance.TakeDamage(UnityEngine.Random.Range(Damage-1, Damage+1));
        yield return null;
    }

    /// <summary>
    /// Saved payload: the step destination, the health and the dead flag.
    /// </summary>
    [Serializable]
    private struct EnemyData {
        public SaveableEntity.Vector3Data position;
        public int currentHealth;
        public bool enemyDead;
    }

    [SerializeField]
    private SaveableEntity.Vector3Data position;

    public virtual object SaveState() {
        return new EnemyData() {
            position = new SaveableEntity.Vector3Data(newEnemyPos),
            currentHealth = currentHealth,
            enemyDead = enemyDead
        };
    }

    /// <summary>
    /// Restores position and health, then starts ReapplySavedDamage with the saved shortfall. A
    /// dead enemy is put straight back at blackHole.
    /// </summary>
    public virtual void LoadState(object state) {
        var loadedData = (EnemyData)state;
        transform.position = loadedData.position.ToVector3();
        currentHealth = loadedData.currentHealth;
        StartCoroutine(ReapplySavedDamage(maxHealth-currentHealth));
        enemyDead = loadedData.enemyDead;
        if(enemyDead) {
            transform.position = blackHole;
        }
    }

    /// <summary>
    /// Subtracts the saved shortfall from whatever currentHealth holds 0.3 s later. If Start has
    /// reset health to 100 in between, a saved 60 gives a shortfall of 40, and 100 − 40 restores
    /// 60.
    /// </summary>
    IEnumerator ReapplySavedDamage(int Damage) {
        yield return new WaitForSeconds(0.3f);
        currentHealth -= Damage;
        yield return null;
    }

    public bool NeedsToBeSaved() {
		return true;
	}

	public bool NeedsReinstantiation() {
		return false;
	}

	public void GotAddedAsChild(GameObject obj, GameObject hisParent) {
	}

	public void PostInstantiation(object state) {
        // The unboxing cast throws if state is not an EnemyData, and nothing else happens here.
        var loadedData = (EnemyData)state;
	}

}
