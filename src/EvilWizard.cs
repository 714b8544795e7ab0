/*
 * Runs the enemy wizard's spawning AI. Every frame, Update reads the shared evil mana pool, turns
 * mana and cooldowns into per-unit availability flags and, while spawn is true, switches on
 * spellSwitcher to place crystals, skeleton warriors, archers or catapults on random slabs tagged
 * "EvilSlabs", or to arm a fireball. Each placement spends mana, starts a cooldown coroutine and
 * starts SpawnBreak, which clears spawn and restores it after a pause that depends on the level.
 * SetRandomSpell and rollTheDice pick the next spellSwitcher value. From level 3 on, Update also
 * counts enemy slabs per row, and a row that drops below three queues an emergency skeleton that
 * SpawnBreak places first. Several flags are static, so other scripts can set them to steer this
 * one, for example haltSpawn, hitRestart, enemyDetected and fireBallEvilCollision.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EvilWizard : MonoBehaviour {

    /// <summary>
    /// When true, Update advances animTimer and runs evilWizIdles each frame. Nothing in this class
    /// sets it.
    /// </summary>
    public bool startIdles;

    /// <summary>
    /// Seconds since the last Idle02 variation. evilWizIdles resets it to 0 once it reaches 24 and
    /// Idle02 actually plays.
    /// </summary>
    float animTimer;

    float randomTime;
    float randomTimeCrystal;

    /// <summary>
    /// The slab picked by the latest random draw in SpawnCrystal, SpawnAskeleton, SpawnArcher or
    /// SpawnCatapult. The repeat-chunk helpers read it, so they must run after a draw in the same
    /// call.
    /// </summary>
    public GameObject currentSlab;
    /// <summary>
    /// Refreshed from the "EvilSlabs" tag before each draw and on restart, so it holds the slabs
    /// carrying that tag at that moment.
    /// </summary>
    public GameObject[] evilSlabs;
    int evilSlabsMinusOne;
    int index;
    /// <summary>
    /// Gates the spell switch in Update. SpawnBreak clears it at once and sets it again after a
    /// pause. Update clears it for an emergency or when only one enemy slab remains.
    /// </summary>
    public bool spawn;
    bool spawningIsIllegal;

    /// <summary>
    /// Static pause request. The next Update starts one SpawnBreak and clears the flag, so each set
    /// gives exactly one break.
    /// </summary>
    public static bool haltSpawn;

    Animation evilWizAnims;

    public GameObject skeletonWarrior;
    public GameObject skeletonArcher;
    public GameObject catapultSnakeEvil;

    public Transform gameCam;
    public Transform firstSpawnCam;
    public Transform level01GameView;

    public static bool firstUnitSpawn;
    /// <summary>
    /// Crystals placed since the last restart. This count gates skeletons (more than 1), fireball
    /// arming (3, then 4), and the per-level crystal cap in Update.
    /// </summary>
    public static int spawnedEvilCrystals;
    /// <summary>
    /// Skeletons placed. Archers, catapults and the fireball case all wait for at least one.
    /// </summary>
    public static int spawnedSkeletons;

    public GameObject evilCrystalPrefab;

    public bool spawningSkeletonWarrior;
    /// <summary>
    /// Availability flags are raised in Update when mana and cooldown allow, and lowered only by a
    /// placement. A flag can therefore stay true after mana drops, which is why the spawn methods
    /// check mana again before spending.
    /// </summary>
    public bool skeletonWarriorAvailable;
    bool spawningArcher;
    bool archerAvailable;
    bool catapultAvailable;
    bool spawningCatapult;
    bool spawningCrystal;
    /// <summary>
    /// Starts true so a crystal can be tried before Update's first mana check runs.
    /// </summary>
    bool crystalAvailable = true;

    /// <summary>
    /// Chooses the Update switch case: 1 crystal path, 2 skeleton, 3 archer, 4 fireball, 5
    /// catapult. It starts at 1, and hitRestart puts it back to 1, so the first attempt after a
    /// (re)start is the crystal path.
    /// </summary>
    int spellSwitcher = 1;

    /// <summary>
    /// Cooldown flags. Each is cleared by a placement and set again by its charge coroutine after a
    /// fixed delay: crystal 13 s, skeleton 20 s, archer 20 s, catapult 25 s.
    /// </summary>
    public bool skeletonCharged = true;
    public bool archerCharged = true;
    public bool crystalCharged = true;
    public bool catapultCharged = true;

    /// <summary>
    /// Cooldown lengths in seconds. The charge coroutines write 20 into these fields just before
    /// waiting.
    /// </summary>
    float skeletonChargeTimeVariation;
    float archerChargeTimeVariation;

    public static bool firstSkeleton = true;

    /// <summary>
    /// Static counters that SpawnArcher and SpawnCatapult compare against their per-level limits.
    /// </summary>
    public static int archersSpawned;
    public static int catapultsEvilSpawned;

    /// <summary>
    /// Enemy slabs found this frame for the emergency check. Update rebuilds the array every frame.
    /// </summary>
    GameObject[] redSlabs;
    /// <summary>
    /// Per-row counts of those slabs. They are zeroed at the start of each emergency check, so they
    /// only count the current frame.
    /// </summary>
    int rowTop02RedSlabAmount;
    int rowTop01RedSlabAmount;
    int rowCenterRedSlabAmount;
    int rowBottom01RedSlabAmount;
    int rowBottom02RedSlabAmount;

    /// <summary>
    /// True while a row emergency is pending. SpawnBreak uses it to choose between restoring spawn
    /// at once and the full level pause.
    /// </summary>
    bool emergencySkeleton;

    /// <summary>
    /// One flag per row. Update sets it when that row drops below three enemy slabs, and SpawnBreak
    /// clears it, so each row queues at most one emergency at a time.
    /// </summary>
    bool emergencySkeletonTop02;
    bool emergencySkeletonTop01;
    bool emergencySkeletonCenter;
    bool emergencySkeletonBottom01;
    bool emergencySkeletonBottom02;

    /// <summary>
    /// The slab each row's emergency skeleton is aimed at, taken from the front of that row's list.
    /// </summary>
    GameObject rowTop02EmergencySlab;
    GameObject rowTop01EmergencySlab;
    GameObject rowCenterEmergencySlab;
    GameObject rowBottom01EmergencySlab;
    GameObject rowBottom02EmergencySlab;

    /// <summary>
    /// Every slab ever seen in each row, in first-seen order. This class only adds to these lists,
    /// so entry 0 stays the earliest slab recorded for the row.
    /// </summary>
    List<GameObject> top02EvilSlabsList;
    List<GameObject> top01EvilSlabsList;
    List<GameObject> centerEvilSlabsList;
    List<GameObject> Bottom01EvilSlabsList;
    List<GameObject> Bottom02EvilSlabsList;

    public static bool hitRestart;
    /// <summary>
    /// True while a rollTheDice or WaitUntilEnemyDetection delay is pending. SetRandomSpell clears
    /// it, which lets Update start another roll.
    /// </summary>
    bool randomizeSpellActive;

    /// <summary>
    /// Sub-choice inside SpawnCrystal: 1 archer, 2 crystal, 3 catapult (below level 4 it is
    /// redirected to 1).
    /// </summary>
    int crystalOrArcher = 1;

    int randomCastSpellAnim;

    /// <summary>
    /// Current row-test step for crystal placement, from 1 to 6. See the switch in SpawnCrystal
    /// case 2.
    /// </summary>
    public int checkForConqueredRowCases = 1;

    public Transform wizardStaff;

    bool moveFireBallSpell;
    GameObject fireBallClone;

    public GameObject explosionPrefab;

    /// <summary>
    /// Static. When it is set while mana is at least 200 and the fireball is charged, Update
    /// launches a fireball at enemyPositionFireballAttack and clears the flag.
    /// </summary>
    public static bool enemyDetected;
    public static Vector3 enemyPositionFireballAttack;

    /// <summary>
    /// Static. Setting it makes the flying fireball explode at fireBallEvilcollisionPoint instead
    /// of at its target.
    /// </summary>
    public static bool fireBallEvilCollision;
    public static Vector3 fireBallEvilcollisionPoint;

    bool fireBallCharged = true;
    public GameObject fireBallPrefab;
    /// <summary>
    /// Its BoxCollider is enabled and its animation played when the fireball case arms detection.
    /// The animation is stopped again at launch.
    /// </summary>
    public Animation fireBallEnemyDetectorAnim;
    /// <summary>
    /// Set two seconds after the fireball conditions hold in Update. While true, the crystal case
    /// is skipped, and case 4 uses it up to arm the detector.
    /// </summary>
    public bool spawningFireBall;
    /// <summary>
    /// True while SpawningFireballInterval is waiting, so Update starts only one delay instead of
    /// one per frame.
    /// </summary>
    bool spawnFireBallBreather;

    public AudioSource spawnEvilUnits;


    // Use this for initialization
    void Start () {

        // The lists must exist before the first Update, because the level 3+ emergency check adds
        // to them every frame.
        top02EvilSlabsList = new List<GameObject>();
        top01EvilSlabsList = new List<GameObject>();
        centerEvilSlabsList = new List<GameObject>();
        Bottom01EvilSlabsList = new List<GameObject>();
        Bottom02EvilSlabsList = new List<GameObject>();

        evilWizAnims = this.GetComponent<Animation>();

    }

    // Update is called once per frame
    void Update () {

        // The pause request is used up on the frame it is seen: SpawnBreak starts and the flag is
        // cleared.
        if (haltSpawn == true)
        {
            StartCoroutine(SpawnBreak());
            haltSpawn = false;
        }

        // Fireball launch, costing 200 mana. The detector animation stops, the cast clip plays
        // with Idle01 queued after it, and the projectile appears at wizardStaff's position.
        // ChargeFireBall starts the 30 second cooldown, clearing enemyDetected allows one launch
        // per detection, and SpawnBreak pauses other spawns.
        if (enemyDetected == true && SpawnUnitsScript.evilMana >= 200 && fireBallCharged == true)
        {
            fireBallEnemyDetectorAnim.Stop();
            SpawnUnitsScript.evilMana -= 200;
            evilWizAnims.Play("FireBall_Center");
            evilWizAnims.PlayQueued("Idle01");
            fireBallClone = Instantiate(fireBallPrefab, wizardStaff.position, fireBallPrefab.transform.rotation);
            moveFireBallSpell = true;
            StartCoroutine(ChargeFireBall());
            enemyDetected = false;
            StartCoroutine(SpawnBreak());
        }

        if (moveFireBallSpell == true && fireBallClone != null)
        {
            // Moves the projectile 16 units per second toward the static target, which is read
            // again each frame. MoveTowards never overshoots and returns the target exactly once
            // it is within one step (about 0.27 units at 60 fps), so the equality test below does
            // fire.
            fireBallClone.transform.position = Vector3.MoveTowards(fireBallClone.transform.position,
                enemyPositionFireballAttack, 16 * Time.deltaTime);
            if (fireBallClone.transform.position == EvilWizard.enemyPositionFireballAttack)
            {
                Instantiate(explosionPrefab, fireBallClone.transform.position, explosionPrefab.transform.rotation);
                Destroy(fireBallClone);
                fireBallEvilCollision = false;
                moveFireBallSpell = false;
            }
            // Reached only if the arrival branch above has not already cleared the flag, so one
            // impact makes one explosion, placed at the reported point.
            if (fireBallEvilCollision == true)
            {
                Instantiate(explosionPrefab, fireBallEvilcollisionPoint, explosionPrefab.transform.rotation);
                Destroy(fireBallClone);
                fireBallEvilCollision = false;
                moveFireBallSpell = false;
            }
        }

        // Restart, set from outside as a static flag. Resets the spell choice, the in-progress
        // flags and the crystal count, and refreshes the cached slab list. The flag then clears
        // itself so this runs once per restart.
        if (hitRestart == true)
        {
            spellSwitcher = 1;
            spawningCrystal = false;
            spawningArcher = false;
            spawningSkeletonWarrior = false;
            spawningFireBall = false;
            spawnedEvilCrystals = 0;
            evilSlabs = GameObject.FindGameObjectsWithTag("EvilSlabs");
            hitRestart = false;
        }

        //Keep track of the mana for each units and then allow spawning
        if (SpawnUnitsScript.evilMana >= 50 && crystalCharged == true)
        {
            crystalAvailable = true;
        }
        if (SpawnUnitsScript.evilMana >= 100 && skeletonCharged == true)
        {
            skeletonWarriorAvailable = true;
        }
        // Archers unlock at level 2 and catapults at level 4. The fireball below needs level 3 and
        // at least three crystals placed.
        if (SpawnUnitsScript.evilMana >= 100 && archerCharged == true && FightModeScript.level >= 2)
        {
            archerAvailable = true;
        }
        if (SpawnUnitsScript.evilMana >= 150 && catapultCharged == true && FightModeScript.level >= 4)
        {
            catapultAvailable = true;
        }
        // When all fireball conditions hold, SpawningFireballInterval sets spawningFireBall after
        // two seconds. The breather flag stops a new delay from starting every frame.
        if (SpawnUnitsScript.evilMana >= 200 && fireBallCharged == true && FightModeScript.level >= 3 && spawnedEvilCrystals >= 3)
        {
            if (spawnFireBallBreather == false)
            {
                StartCoroutine(SpawningFireballInterval());
            }
        }

        if (startIdles == true)
        {
            animTimer += Time.deltaTime;
            evilWizIdles();
        }

        //Check what object to spawn
        if (spawn == true && Cinematic.playingVictoryCinematic == false)
        {
            // The victory cinematic stops all spawning. Cases that can place a unit call
            // SetRandomSpell themselves. rollTheDice adds a 1.5 second re-roll if none is pending,
            // so a failed attempt still moves on to another spell.
            switch (spellSwitcher)
            {
                case 1:
                    if (crystalAvailable == true && spawningFireBall == false)
                    {
                        // Crystal caps by level. Level 1 allows 3 and forces crystalOrArcher to 2,
                        // so only crystals. Levels 2 to 6 allow level + 2; at level 4, counts 0 to
                        // 5 pass, giving up to 6. Level 7 and above allow 9. From level 2 the
                        // sub-choice is re-rolled first, so the call may try an archer or catapult
                        // instead.
                        if (FightModeScript.level == 1 && spawnedEvilCrystals < 3)
                        {
                            crystalOrArcher = 2;
                            SpawnCrystal();
                        }
                        if (FightModeScript.level == 2 && spawnedEvilCrystals < 4)
                        {
                            crystalOrArcherRandom();
                            SpawnCrystal();
                        }
                        if (FightModeScript.level == 3 && spawnedEvilCrystals < 5)
                        {
                            crystalOrArcherRandom();
                            SpawnCrystal();
                        }
                        if (FightModeScript.level == 4 && spawnedEvilCrystals < 6)
                        {
                            crystalOrArcherRandom();
                            SpawnCrystal();
                        }
                        if (FightModeScript.level == 5 && spawnedEvilCrystals < 7)
                        {
                            crystalOrArcherRandom();
                            SpawnCrystal();
                        }
                        if (FightModeScript.level == 6 && spawnedEvilCrystals < 8)
                        {
                            crystalOrArcherRandom();
                            SpawnCrystal();
                        }
                        if (FightModeScript.level >= 7 && spawnedEvilCrystals < 9)
                        {
                            crystalOrArcherRandom();
                            SpawnCrystal();
                        }
                    }
                    if (randomizeSpellActive == false)
                    {
                        StartCoroutine(rollTheDice());
                    }
                    break;
                case 2:
                    // Skeletons need level 2 or above and at least two crystals already placed.
                    if (FightModeScript.level > 1 && spawnedEvilCrystals > 1 && skeletonWarriorAvailable == true)
                    {
                        SpawnAskeleton();
                    }
                    if (randomizeSpellActive == false)
                    {
                        StartCoroutine(rollTheDice());
                    }
                    break;
                case 3:
                    if (archerAvailable == true)
                    {
                        SpawnArcher();
                    }
                    if (randomizeSpellActive == false)
                    {
                        StartCoroutine(rollTheDice());
                    }
                    break;
                case 4:
                    // Fireball case. It needs mana, cooldown, at least four crystals and one
                    // skeleton. A pending spawningFireBall then arms the detector (enables its
                    // BoxCollider and plays its animation) and is cleared, and the next visit to
                    // this case re-rolls. Any failed condition re-rolls at once. Unlike the other
                    // cases, it starts no rollTheDice.
                    if (fireBallCharged == true && SpawnUnitsScript.evilMana >= 200 && spawnedEvilCrystals >= 4 && spawnedSkeletons >= 1)
                    {
                        if (spawningFireBall == true)
                        {
                            fireBallEnemyDetectorAnim.GetComponent<BoxCollider>().enabled = true;
                            fireBallEnemyDetectorAnim.Play("FireBallEnemyDetector");
                            spawningFireBall = false;
                        }
                        else
                        {
                            SetRandomSpell();
                        }
                    }
                    else
                    {
                        SetRandomSpell();
                        spawningFireBall = false;
                    }
                    break;
                case 5:
                    if (catapultAvailable == true)
                    {
                        SpawnCatapult();
                    }
                    if (randomizeSpellActive == false)
                    {
                        StartCoroutine(rollTheDice());
                    }
                    break;
            }
        }


        // ---- Emergency Skeleton ------

        rowTop02RedSlabAmount = 0;
        rowTop01RedSlabAmount = 0;
        rowCenterRedSlabAmount = 0;
        rowBottom01RedSlabAmount = 0;
        rowBottom02RedSlabAmount = 0;

        // Rebuilt from the tag every frame, so the per-row counts below reflect only the current
        // frame.
        redSlabs = GameObject.FindGameObjectsWithTag("EvilSlabs");

        // With exactly one enemy slab left, spawn is cleared every frame and spawningIsIllegal is
        // set.
        if (redSlabs.Length == 1)
        {
            spawn = false;
            spawningIsIllegal = true;
            //Loss Condition
        }

        // Emergency check from level 3. Each of the five blocks counts one row's slabs and records
        // new ones in that row's list. A row with fewer than three slabs and a clear flag gets its
        // earliest recorded slab as the target, stops spawning and starts SpawnBreak. Example: two
        // slabs left in the top02 row with emergencySkeletonTop02 false triggers once; later
        // frames skip that row until SpawnBreak clears the flag.
        if (FightModeScript.level >= 3)
        {
            if (redSlabs.Length > 0)
            {
                for (int i = 0; i < redSlabs.Length; i++)
                {
                    if (redSlabs[i].GetComponent<SlabCollider>().rowTop02 == true)
                    {
                        rowTop02RedSlabAmount++;

                        if (!top02EvilSlabsList.Contains(redSlabs[i]))
                        {
                            top02EvilSlabsList.Add(redSlabs[i]);
                        }
                    }
                }

                // The count comes from this frame's tagged slabs, but the target is list entry 0,
                // the earliest slab ever recorded for the row, which may no longer carry the tag.
                if (rowTop02RedSlabAmount < 3 && emergencySkeletonTop02 == false && top02EvilSlabsList.Count > 0)
                {
                    //at full can be = 6-7 max
                    rowTop02EmergencySlab = top02EvilSlabsList[0].gameObject;
                    spawn = false;
                    emergencySkeleton = true;
                    emergencySkeletonTop02 = true;
                    StartCoroutine(SpawnBreak());
                }
            }

            if (redSlabs.Length > 0)
            {
                for (int i = 0; i < redSlabs.Length; i++)
                {
                    if (redSlabs[i].GetComponent<SlabCollider>().rowTop01 == true)
                    {
                        rowTop01RedSlabAmount++;

                        if (!top01EvilSlabsList.Contains(redSlabs[i]))
                        {
                            top01EvilSlabsList.Add(redSlabs[i]);
                        }
                    }
                }

                // Same rule for the top01 row.
                if (rowTop01RedSlabAmount < 3 && emergencySkeletonTop01 == false && top01EvilSlabsList.Count > 0)
                {
                    //at full can be = 6-7 max
                    rowTop01EmergencySlab = top01EvilSlabsList[0].gameObject;
                    spawn = false;
                    emergencySkeleton = true;
                    emergencySkeletonTop01 = true;
                    StartCoroutine(SpawnBreak());
                }
            }

            if (redSlabs.Length > 0)
            {
                for (int i = 0; i < redSlabs.Length; i++)
                {
                    if (redSlabs[i].GetComponent<SlabCollider>().rowCenter == true)
                    {
                        rowCenterRedSlabAmount++;

                        if (!centerEvilSlabsList.Contains(redSlabs[i]))
                        {
                            centerEvilSlabsList.Add(redSlabs[i]);
                        }
                    }
                }

                // Same rule for the center row.
                if (rowCenterRedSlabAmount < 3 && emergencySkeletonCenter == false && centerEvilSlabsList.Count > 0)
                {
                    //at full can be = 6-7 max
                    rowCenterEmergencySlab = centerEvilSlabsList[0].gameObject;
                    spawn = false;
                    emergencySkeleton = true;
                    emergencySkeletonCenter = true;
                    StartCoroutine(SpawnBreak());
                }
            }

            if (redSlabs.Length > 0)
            {
                for (int i = 0; i < redSlabs.Length; i++)
                {
                    if (redSlabs[i].GetComponent<SlabCollider>().rowBottom01 == true)
                    {
                        rowBottom01RedSlabAmount++;

                        if (!Bottom01EvilSlabsList.Contains(redSlabs[i]))
                        {
                            Bottom01EvilSlabsList.Add(redSlabs[i]);
                        }
                    }
                }

                // Same rule for the bottom01 row.
                if (rowBottom01RedSlabAmount < 3 && emergencySkeletonBottom01 == false && Bottom01EvilSlabsList.Count > 0)
                {
                    //at full can be = 6-7 max
                    rowBottom01EmergencySlab = Bottom01EvilSlabsList[0].gameObject;
                    spawn = false;
                    emergencySkeleton = true;
                    emergencySkeletonBottom01 = true;
                    StartCoroutine(SpawnBreak());
                }
            }

            if (redSlabs.Length > 0)
            {
                for (int i = 0; i < redSlabs.Length; i++)
                {
                    if (redSlabs[i].GetComponent<SlabCollider>().rowBottom02 == true)
                    {
                        rowBottom02RedSlabAmount++;

                        if (!Bottom02EvilSlabsList.Contains(redSlabs[i]))
                        {
                            Bottom02EvilSlabsList.Add(redSlabs[i]);
                        }
                    }
                }
                // Same rule for the bottom02 row.
                if (rowBottom02RedSlabAmount < 3 && emergencySkeletonBottom02 == false && Bottom02EvilSlabsList.Count > 0)
                {
                    //at full can be = 6-7 max
                    rowBottom02EmergencySlab = Bottom02EvilSlabsList[0].gameObject;
                    spawn = false;
                    emergencySkeleton = true;
                    emergencySkeletonBottom02 = true;
                    StartCoroutine(SpawnBreak());
                }
            }
        }

    }//END OF UPDATE

    /// <summary>
    /// Two-second delay before the fireball case may arm the detector. spawnFireBallBreather stays
    /// true for the whole wait so Update starts only one delay at a time.
    /// </summary>
    IEnumerator SpawningFireballInterval()
    {
        spawnFireBallBreather = true;
        yield return new WaitForSeconds(2);
        spawningFireBall = true;
        spawnFireBallBreather = false;
    }

    /// <summary>
    /// Places an emergency skeleton at the slab's first child after rechecking occupied and
    /// knightIsWalkingOver. Like a normal skeleton it spends 100 mana and starts the 20 second
    /// cooldown. It starts no SpawnBreak, because it runs inside one, and it picks the next spell
    /// at the end.
    /// </summary>
    void SpawnEmergencySkeleton(GameObject emergencySlab)
    {
        if (!emergencySlab.GetComponent<SlabCollider>().occupied && !emergencySlab.GetComponent<SlabCollider>().knightIsWalkingOver)
        {
            spawningSkeletonWarrior = true;
            spawnedSkeletons++;

            spawnEvilUnits.Play();

            RandomCastSpellAnim();

            var targetLocation = emergencySlab.transform.GetChild(0).position;
            Instantiate(skeletonWarrior, targetLocation, skeletonWarrior.transform.rotation);

            StartCoroutine(chargeSkeletonWarrior());
            skeletonCharged = false;
            skeletonWarriorAvailable = false;
            SpawnUnitsScript.evilMana -= 100;

            SetRandomSpell();
        }
    }

    /// <summary>
    /// Clears spawn, then at level 3+ handles pending row emergencies in the order top02, top01,
    /// center, bottom01, bottom02. With 100 mana and a skeleton available, it tries the placement,
    /// waits 5 seconds and clears that row. Otherwise it clears that row and ends at once, leaving
    /// later rows flagged for a later run. Runs can overlap, since every placement and every new
    /// emergency starts one.
    /// </summary>
    IEnumerator SpawnBreak()
    {
        spawn = false;

        if (FightModeScript.level >= 3)
        {
            if (emergencySkeletonTop02 == true)
            {
                if (SpawnUnitsScript.evilMana >= 100 && skeletonWarriorAvailable == true)
                {
                    if (rowTop02EmergencySlab != null && !rowTop02EmergencySlab.GetComponent<SlabCollider>().occupied && !rowTop02EmergencySlab.GetComponent<SlabCollider>().knightIsWalkingOver
                    && rowTop02EmergencySlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false)
                    {
                        SpawnEmergencySkeleton(rowTop02EmergencySlab);
                    }
                    // The 5 second wait happens even when the slab was not free, so a blocked
                    // emergency keeps spawning paused for that time.
                    yield return new WaitForSeconds(5);
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonTop02 = false;

                }
                else
                {
                    //if there is no mana available, set the spawn to true again instead of waiting some long time to complete the routine
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonTop02 = false;
                    yield break;
                }

            }

            if (emergencySkeletonTop01 == true)
            {
                if (SpawnUnitsScript.evilMana >= 100 && skeletonWarriorAvailable == true)
                {
                    if (rowTop01EmergencySlab != null && !rowTop01EmergencySlab.GetComponent<SlabCollider>().occupied && !rowTop01EmergencySlab.GetComponent<SlabCollider>().knightIsWalkingOver
                        && rowTop01EmergencySlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false)
                    {
                        SpawnEmergencySkeleton(rowTop01EmergencySlab);
                    }
                    yield return new WaitForSeconds(5);
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonTop01 = false;
                }
                else
                {
                    //if there is no mana available, set the spawn to true again instead of waiting some long time to complete the routine
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonTop01 = false;
                    yield break;
                }
            }

            if (emergencySkeletonCenter == true)
            {
                if (SpawnUnitsScript.evilMana >= 100 && skeletonWarriorAvailable == true)
                {
                    if (rowCenterEmergencySlab != null && !rowCenterEmergencySlab.GetComponent<SlabCollider>().occupied && !rowCenterEmergencySlab.GetComponent<SlabCollider>().knightIsWalkingOver
                        && rowCenterEmergencySlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false)
                    {
                        SpawnEmergencySkeleton(rowCenterEmergencySlab);
                    }
                    yield return new WaitForSeconds(5);
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonCenter = false;
                }
                else
                {
                    //if there is no mana available, set the spawn to true again instead of waiting some long time to complete the routine
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonCenter = false;
                    yield break;
                }
            }

            if (emergencySkeletonBottom01 == true)
            {
                if (SpawnUnitsScript.evilMana >= 100 && skeletonWarriorAvailable == true)
                {
                    if (rowBottom01EmergencySlab != null && !rowBottom01EmergencySlab.GetComponent<SlabCollider>().occupied && !rowBottom01EmergencySlab.GetComponent<SlabCollider>().knightIsWalkingOver
                        && rowBottom01EmergencySlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false)
                    {
                        SpawnEmergencySkeleton(rowBottom01EmergencySlab);
                    }
                    yield return new WaitForSeconds(5);
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonBottom01 = false;
                }
                else
                {
                    //if there is no mana available, set the spawn to true again instead of waiting some long time to complete the routine
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonBottom01 = false;
                    yield break;
                }
            }

            if (emergencySkeletonBottom02 == true)
            {
                if (SpawnUnitsScript.evilMana >= 100 && skeletonWarriorAvailable == true)
                {
                    if (rowBottom02EmergencySlab != null && !rowBottom02EmergencySlab.GetComponent<SlabCollider>().occupied && !rowBottom02EmergencySlab.GetComponent<SlabCollider>().knightIsWalkingOver
                        && rowBottom02EmergencySlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false)
                    {
                        SpawnEmergencySkeleton(rowBottom02EmergencySlab);
                    }
                    yield return new WaitForSeconds(5);
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonBottom02 = false;
                }
                else
                {
                    //if there is no mana available, set the spawn to true again instead of waiting some long time to complete the routine
                    spawningSkeletonWarrior = false;
                    spawn = true;
                    emergencySkeleton = false;
                    emergencySkeletonBottom02 = false;
                    yield break;
                }
            }
        }

        // A handled emergency clears emergencySkeleton, so it falls through to here. Spawn was
        // already restored after the 5 seconds, but this run still waits the level pause and sets
        // spawn again.
        if (emergencySkeleton == false)
        {
            // Pause by level: 20 s for level 3 and below, then 11, 10, 9, 8, 5, 2 and 0 s for
            // levels 4 to 10. A level above 10 matches no branch, so this run does not set spawn
            // back.
            if (FightModeScript.level <= 3)
            {
                yield return new WaitForSeconds(20);
                spawn = true;
            }

            if (FightModeScript.level == 4)
            {
                yield return new WaitForSeconds(11);
                spawn = true;
            }

            if (FightModeScript.level == 5)
            {
                yield return new WaitForSeconds(10f);
                spawn = true;
            }

            if (FightModeScript.level == 6)
            {
                yield return new WaitForSeconds(9);
                spawn = true;
            }
            if (FightModeScript.level == 7)
            {
                yield return new WaitForSeconds(8);
                spawn = true;
            }
            if (FightModeScript.level == 8)
            {
                yield return new WaitForSeconds(5);
                spawn = true;
            }
            if (FightModeScript.level == 9)
            {
                yield return new WaitForSeconds(2);
                spawn = true;
            }
            if (FightModeScript.level == 10)
            {
                yield return new WaitForSeconds(0);
                spawn = true;
            }
        }
        else
        {
            // While an emergency is still flagged, spawn is restored immediately instead of after
            // the level pause.
            spawn = true;
            yield break;
        }
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound. So level 1 picks 1 or 2 (crystal
    /// or skeleton), level 2 adds 3 (archer), level 3 adds 4 (fireball), and level 4 and above adds
    /// 5 (catapult). Other level values keep the current choice. Clearing randomizeSpellActive lets
    /// Update start another roll.
    /// </summary>
    void SetRandomSpell()
    {
        if (FightModeScript.level == 1)
        {
            spellSwitcher = Random.Range(1, 3);
        }
        if (FightModeScript.level == 2)
        {
            spellSwitcher = Random.Range(1, 4);
        }
        if (FightModeScript.level == 3)
        {
            spellSwitcher = Random.Range(1, 5);
        }
        if (FightModeScript.level >= 4)
        {
            spellSwitcher = Random.Range(1, 6);
        }

        randomizeSpellActive = false;
    }

    /// <summary>
    /// Sets randomizeSpellActive for a 1.5 second wait, then picks again. If a spawn method calls
    /// SetRandomSpell in the meantime, the flag clears early and Update may start a second roll.
    /// Each roll simply picks again when it ends.
    /// </summary>
    IEnumerator rollTheDice()
    {
        randomizeSpellActive = true;
        yield return new WaitForSeconds(1.5f);

        SetRandomSpell();
    }

    /// <summary>
    /// Same pattern as rollTheDice with a 4 second wait.
    /// </summary>
    IEnumerator WaitUntilEnemyDetection()
    {
        randomizeSpellActive = true;
        yield return new WaitForSeconds(4);

        SetRandomSpell();
    }

    /// <summary>
    /// Runs only while Cinematic.moveEvilWizard is false. Idle01 is queued every frame. Once
    /// animTimer reaches 24 seconds, Idle02 plays unless the victory cinematic, a cast clip or
    /// CollectMana is running. The timer resets only when Idle02 plays, so a busy wizard plays
    /// Idle02 as soon as it is free.
    /// </summary>
    void evilWizIdles()
    {
        if (Cinematic.moveEvilWizard == false)
        {
            evilWizAnims.PlayQueued("Idle01");
            if (animTimer >= 24 && Cinematic.playingVictoryCinematic == false && evilWizAnims.IsPlaying("CastSpell") == false
                && evilWizAnims.IsPlaying("CastSpell02") == false && evilWizAnims.IsPlaying("CollectMana") == false)
            {
                evilWizAnims.Play("Idle02");
                animTimer = 0f;
            }
        }
    }

    void crystalOrArcherRandom()
    {
        // Yields 1, 2 or 3, matching the three SpawnCrystal cases.
        crystalOrArcher = Random.Range(1, 4);
    }

    void SpawnCrystal()
    {
        // Switches on crystalOrArcher. Case 1 tries an archer once a skeleton exists, case 2
        // places a crystal, and case 3 redirects to case 1 below level 4 or tries a catapult from
        // level 4. Each case re-rolls crystalOrArcher for the next call, and SetRandomSpell runs
        // after the switch in every case.
        switch (crystalOrArcher)
        {
            case 1:
                if (spawnedSkeletons >= 1)
                {
                    SpawnArcher();
                }
                crystalOrArcherRandom();
                break;
            case 2:
                // Placing a crystal also requires that no archer or skeleton placement is in
                // progress. spawningCrystal marks this attempt so the archer, catapult and
                // skeleton helpers hold off.
                if (SpawnUnitsScript.evilMana >= 50 && spawningArcher == false && spawningSkeletonWarrior == false)
                {
                    spawningCrystal = true;

                    evilSlabs = GameObject.FindGameObjectsWithTag("EvilSlabs");

                    if (evilSlabs != null && evilSlabs.Length > 0)
                    {
                        evilSlabsMinusOne = evilSlabs.Length - 1;
                        // With a single tile, Range(0, 1) returns 0.
                        index = Random.Range(0, evilSlabs.Length);
                        currentSlab = evilSlabs[index];

                        if (currentSlab.GetComponent<SlabCollider>().occupied == false 
                            && currentSlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false
                            && currentSlab.GetComponent<SlabCollider>().knightIsWalkingOver == false)
                        {
                            // Each call tests one row step. Steps 1 to 5 place the crystal only if
                            // the drawn slab is in that step's row and that row's FinalSlab flag
                            // in FightModeScript is true, then return to 1. Otherwise they advance
                            // one step without placing. Step 6 places only on slabs with x above 3
                            // and returns to 1, otherwise it stays at 6. Example: step 3 with a
                            // center slab and centerFinalSlab true places and resets; a top-row
                            // slab moves it to step 4.
                            switch (checkForConqueredRowCases)
                            {
                                //Rows
                                case 1:
                                    if (currentSlab.GetComponent<SlabCollider>().rowTop02 == true && FightModeScript.top02FinalSlab == true)
                                    {
                                        SpawnCrystalRepeatChunk();
                                        checkForConqueredRowCases = 1;
                                    }
                                    else
                                    {
                                        checkForConqueredRowCases++;
                                    }
                                    break;
                                case 2:
                                    if (currentSlab.GetComponent<SlabCollider>().rowTop01 == true && FightModeScript.top01FinalSlab == true)
                                    {
                                        SpawnCrystalRepeatChunk();
                                        checkForConqueredRowCases = 1;
                                    }
                                    else
                                    {
                                        checkForConqueredRowCases++;
                                    }
                                    break;
                                case 3:
                                    if (currentSlab.GetComponent<SlabCollider>().rowCenter == true && FightModeScript.centerFinalSlab == true)
                                    {
                                        SpawnCrystalRepeatChunk();
                                        checkForConqueredRowCases = 1;
                                    }
                                    else
                                    {
                                        checkForConqueredRowCases++;
                                    }
                                    break;
                                case 4:
                                    if (currentSlab.GetComponent<SlabCollider>().rowBottom01 == true && FightModeScript.bottom01FinalSlab == true)
                                    {
                                        SpawnCrystalRepeatChunk();
                                        checkForConqueredRowCases = 1;
                                    }
                                    else
                                    {
                                        checkForConqueredRowCases++;
                                    }
                                    break;
                                case 5:
                                    if (currentSlab.GetComponent<SlabCollider>().rowBottom02 == true && FightModeScript.bottom02FinalSlab == true)
                                    {
                                        SpawnCrystalRepeatChunk();
                                        checkForConqueredRowCases = 1;
                                    }
                                    else
                                    {
                                        checkForConqueredRowCases++;
                                    }
                                    break;
                                case 6:
                                    if (currentSlab.transform.position.x > 3f)
                                    {
                                        SpawnCrystalRepeatChunk();
                                        checkForConqueredRowCases = 0;
                                        checkForConqueredRowCases = 1;
                                    }
                                    break;
                            }
                        }
                    }
                    crystalOrArcherRandom();
                    spawningCrystal = false;
                }
                break;

            case 3:
                if (FightModeScript.level < 4)
                {
                    crystalOrArcher = 1;
                    // Below level 4, case 3 becomes case 1 through a recursive call. The inner
                    // call runs its own SetRandomSpell, and this call runs another one afterwards.
                    SpawnCrystal();
                }
                if (FightModeScript.level >= 4 && spawnedSkeletons >= 1)
                {
                    SpawnCatapult();
                }
                crystalOrArcherRandom();
                break;
        }

        SetRandomSpell();
    }

    /// <summary>
    /// Places a crystal at the first child of the slab the caller drew, so currentSlab must already
    /// be set. Starts a SpawnBreak pause, counts the crystal, starts the 13 second crystal cooldown
    /// and spends 50 mana.
    /// </summary>
    void SpawnCrystalRepeatChunk()
    {
        var targetLocation = currentSlab.transform.GetChild(0).position;
        RandomCastSpellAnim();
        spawnEvilUnits.Play();

        Instantiate(evilCrystalPrefab, targetLocation, evilCrystalPrefab.transform.rotation);
        StartCoroutine(SpawnBreak());
        spawnedEvilCrystals++;
        crystalCharged = false;
        StartCoroutine(chargeCrystal());
        SpawnUnitsScript.evilMana -= 50;
        crystalAvailable = false;
    }

    void RandomCastSpellAnim()
    {
        // Gives 1 or 2, choosing between the two cast clips; Idle01 is queued after either.
        randomCastSpellAnim = Random.Range(1, 3);

        switch (randomCastSpellAnim)
        {
            case 1:
                evilWizAnims.Play("CastSpell");
                evilWizAnims.PlayQueued("Idle01");
                break;
            case 2:
                evilWizAnims.Play("CastSpell02");
                evilWizAnims.PlayQueued("Idle01");
                break;
        }
    }

    /// <summary>
    /// Places a skeleton on currentSlab only while spawningSkeletonWarrior is still true, then
    /// clears that flag. SpawnAskeleton can reach this helper from several branches for one slab,
    /// and the flag lets at most one of them place a unit. It also requires no crystal or archer
    /// placement in progress and a free slab, then spends 100 mana and starts SpawnBreak and the 20
    /// second cooldown.
    /// </summary>
    void spawnSkeletonRepeatChunk()
    {
        if (spawningSkeletonWarrior == true)
        {
            if (spawningCrystal == false && spawningArcher == false && currentSlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false
                && currentSlab.GetComponent<SlabCollider>().knightIsWalkingOver == false && currentSlab.GetComponent<SlabCollider>().occupied == false)
            {
                spawnedSkeletons++;

                spawnEvilUnits.Play();

                RandomCastSpellAnim();

                var targetLocation = currentSlab.transform.GetChild(0).position;

                Instantiate(skeletonWarrior, targetLocation, skeletonWarrior.transform.rotation);

                StartCoroutine(SpawnBreak());
                spawningSkeletonWarrior = false;

                StartCoroutine(chargeSkeletonWarrior());
                skeletonCharged = false;
                skeletonWarriorAvailable = false;
                SpawnUnitsScript.evilMana -= 100;

                SetRandomSpell();
            }
        }
    }

    //do the only Row related stuff here in order to not mix up the Spawning logic.... you shouldnt have anything
    //or be able to define the rows outside of the Spawn Chunk. Otherwise you have to care about where slabs are in level1 - 10
    void SpawnAskeleton()
    {
        // Needs 100 mana and a charged skeleton. It draws a random slab that must be free, not
        // walked over and not marked dontSpawnWarriorBehindStillUnits. The branches below pair
        // each FightModeScript row flag with an exact root z value: top02 4.06, top01 2.03, center
        // 0, bottom01 -2.03, bottom02 -4.06.
        if (SpawnUnitsScript.evilMana >= 100 && skeletonCharged == true)
        {
            spawningSkeletonWarrior = true;

            evilSlabs = GameObject.FindGameObjectsWithTag("EvilSlabs");

            if (evilSlabs != null && evilSlabs.Length > 0)
            {
                evilSlabsMinusOne = evilSlabs.Length - 1;
                index = Random.Range(0, evilSlabs.Length);
                currentSlab = evilSlabs[index];
                Transform rootParent = currentSlab.transform.root;

                if (currentSlab.GetComponent<SlabCollider>().occupied == false && evilSlabs != null 
                    && currentSlab.GetComponent<SlabCollider>().knightIsWalkingOver == false && currentSlab.GetComponent<SlabCollider>().dontSpawnWarriorBehindStillUnits == false)
                {
                    //Spawn on (before final Slab is conquered) the remaining rows
                    if (FightModeScript.top02FinalSlab == true)
                    {
                        if (rootParent.position.z != 4.06f && FightModeScript.level >= 3 && spawningSkeletonWarrior == true)
                        {
                            if (FightModeScript.top01FinalSlab == false)
                            {
                                if (rootParent.position.z == 2.03f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.centerFinalSlab == false)
                            {
                                if (rootParent.position.z == 0f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.bottom01FinalSlab == false)
                            {
                                if (rootParent.position.z == -2.03f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.bottom02FinalSlab == false)
                            {
                                if (rootParent.position.z == -4.06f && FightModeScript.level >= 3)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                        }
                    }
                    else if (rootParent.position.z == 4.06f && FightModeScript.level >= 3 && spawningSkeletonWarrior == true)
                    {
                        spawnSkeletonRepeatChunk();
                    }
                    if (FightModeScript.top01FinalSlab == true)
                    {
                        if (rootParent.position.z != 2.03f && spawningSkeletonWarrior == true)
                        {
                            if (FightModeScript.top02FinalSlab == false)
                            {
                                if (rootParent.position.z == 4.06f && FightModeScript.level >= 3)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.centerFinalSlab == false)
                            {
                                if (rootParent.position.z == 0f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.bottom01FinalSlab == false)
                            {
                                if (rootParent.position.z == -2.03f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.bottom02FinalSlab == false)
                            {
                                if (rootParent.position.z == -4.06f && FightModeScript.level >= 3)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                        }
                    }
                    else if (rootParent.position.z == 2.03f && spawningSkeletonWarrior == true)
                    {
                        spawnSkeletonRepeatChunk();
                    }
                    if (FightModeScript.centerFinalSlab == true)
                    {
                        if (rootParent.position.z != 0f && spawningSkeletonWarrior == true)
                        {
                            if (FightModeScript.top02FinalSlab == false)
                            {
                                if (rootParent.position.z == 4.06f && FightModeScript.level >= 3)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.top01FinalSlab == false)
                            {
                                if (rootParent.position.z == 2.03f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.bottom01FinalSlab == false)
                            {
                                if (rootParent.position.z == -2.03f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.bottom02FinalSlab == false)
                            {
                                if (rootParent.position.z == -4.06f && FightModeScript.level >= 3)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                        }
                    }
                    else if (rootParent.position.z == 0f && spawningSkeletonWarrior == true)
                    {
                        spawnSkeletonRepeatChunk();
                    }
                    if (FightModeScript.bottom01FinalSlab == true)
                    {
                        if (rootParent.position.z != -2.03f && spawningSkeletonWarrior == true)
                        {
                            if (FightModeScript.top02FinalSlab == false)
                            {
                                if (rootParent.position.z == 4.06f && FightModeScript.level >= 3)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.top01FinalSlab == false)
                            {
                                if (rootParent.position.z == 2.03f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.centerFinalSlab == false)
                            {
                                if (rootParent.position.z == 0f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.bottom02FinalSlab == false)
                            {
                                if (rootParent.position.z == -4.06f && FightModeScript.level >= 3)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                        }
                    }
                    else if (rootParent.position.z == -2.03f && spawningSkeletonWarrior == true)
                    {
                        spawnSkeletonRepeatChunk();
                    }
                    if (FightModeScript.bottom02FinalSlab == true)
                    {
                        if (rootParent.position.z != -4.06f && FightModeScript.level >= 3 && spawningSkeletonWarrior == true)
                        {
                            if (FightModeScript.top02FinalSlab == false)
                            {
                                if (rootParent.position.z == 4.06f && FightModeScript.level >= 3)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.top01FinalSlab == false)
                            {
                                if (rootParent.position.z == 2.03f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.centerFinalSlab == false)
                            {
                                if (rootParent.position.z == 0f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                            if (FightModeScript.bottom01FinalSlab == false)
                            {
                                if (rootParent.position.z == -2.03f)
                                {
                                    spawnSkeletonRepeatChunk();
                                }
                            }
                        }
                    }
                    else if (rootParent.position.z == -4.06f && FightModeScript.level >= 3 && spawningSkeletonWarrior == true)
                    {
                        spawnSkeletonRepeatChunk();
                    }
                }
            }
        }
        // Whatever the outcome, the in-progress flag is cleared and a new spell is picked, so a
        // failed draw just moves on.
        spawningSkeletonWarrior = false;
        SetRandomSpell();
    }

    void SpawnArcher()
    {
        // Needs 100 mana, no crystal or skeleton placement in progress, and at least one skeleton
        // placed. The drawn slab must be free and have x of at least 2.92. The caps on
        // archersSpawned allow up to 3 archers at level 2, 4 at level 3 and 5 from level 4. At
        // level 1 none of the caps applies, so no archer is placed.
        if (SpawnUnitsScript.evilMana >= 100 && spawningCrystal == false && spawningSkeletonWarrior == false && spawnedSkeletons >= 1)
        {
            spawningArcher = true;

            evilSlabs = GameObject.FindGameObjectsWithTag("EvilSlabs");

            if (evilSlabs != null && evilSlabs.Length > 0)
            {
                evilSlabsMinusOne = evilSlabs.Length - 1;
                index = Random.Range(0, evilSlabs.Length);
                currentSlab = evilSlabs[index];



                if (currentSlab.GetComponent<SlabCollider>().occupied == false && evilSlabs != null)
                {
                    if (currentSlab.transform.position.x >= 2.92 && currentSlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false
                        && currentSlab.GetComponent<SlabCollider>().knightIsWalkingOver == false && archerAvailable == true)
                    {
                        if (archersSpawned <= 2 && FightModeScript.level == 2)
                        {
                            spawnArcherRepeatChunk();
                        }
                        if (archersSpawned <= 3 && FightModeScript.level == 3)
                        {
                            spawnArcherRepeatChunk();
                        }
                        if (archersSpawned <= 4 && FightModeScript.level >= 4)
                        {
                            spawnArcherRepeatChunk();
                        }

                    }
                }
            }
            spawningArcher = false;
        }
        else
        {
            // When the entry checks fail and the crystal is charged, this falls back to
            // SpawnCrystal with a fresh sub-choice. SpawnCrystal can call back here or into
            // SpawnCatapult, so the calls may repeat through several random rolls before one
            // reaches a case that calls neither back.
            if (crystalCharged == true)
            {
                crystalOrArcherRandom();
                SpawnCrystal();
            }
        }
    }

    /// <summary>
    /// Places the archer at the slab's first child; SpawnArcher already made the occupied test.
    /// Spends 100 mana, starts SpawnBreak and the 20 second archer cooldown, and counts the archer
    /// in the static archersSpawned. SetRandomSpell runs whether or not an archer was placed.
    /// </summary>
    void spawnArcherRepeatChunk()
    {
        if (spawningCrystal == false && spawningSkeletonWarrior == false && currentSlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false
            && currentSlab.GetComponent<SlabCollider>().knightIsWalkingOver == false)
        {

            spawnEvilUnits.Play();

            RandomCastSpellAnim();
            

            var targetLocation = currentSlab.transform.GetChild(0).position;

            Instantiate(skeletonArcher, targetLocation, skeletonArcher.transform.rotation);

            StartCoroutine(SpawnBreak());

            archerCharged = false;
            StartCoroutine(chargeArcher());
            SpawnUnitsScript.evilMana -= 100;
            archersSpawned++;
            spawningArcher = false;
            archerAvailable = false;
        }

        SetRandomSpell();
    }

    void SpawnCatapult()
    {
        // Needs 150 mana and no other placement in progress. The drawn slab must be free with x of
        // at least 2.92, the level 4 or above, and catapultsEvilSpawned at most 5 beforehand, so
        // up to 6 catapults. A placement starts SpawnBreak and the 25 second cooldown. If the
        // entry checks fail, it falls back to SpawnCrystal like SpawnArcher does.
        if (SpawnUnitsScript.evilMana >= 150 && spawningCrystal == false && spawningSkeletonWarrior == false && spawningArcher == false)
        {
            spawningCatapult = true;

            evilSlabs = GameObject.FindGameObjectsWithTag("EvilSlabs");

            if (evilSlabs != null && evilSlabs.Length > 0)
            {
                evilSlabsMinusOne = evilSlabs.Length - 1;
                index = Random.Range(0, evilSlabs.Length);
                currentSlab = evilSlabs[index];


                if (currentSlab.GetComponent<SlabCollider>().occupied == false && evilSlabs != null)
                {
                    if (currentSlab.transform.position.x >= 2.92 && currentSlab.GetComponent<SlabCollider>().knightEnemyDTonMe == false
                        && currentSlab.GetComponent<SlabCollider>().knightIsWalkingOver == false && catapultAvailable == true && catapultsEvilSpawned <= 5 && FightModeScript.level >= 4)
                    {
                        spawnEvilUnits.Play();
                        RandomCastSpellAnim();

                        var targetLocation = currentSlab.transform.GetChild(0).position;

                        Instantiate(catapultSnakeEvil, targetLocation, catapultSnakeEvil.transform.rotation);

                        StartCoroutine(SpawnBreak());
                        catapultCharged = false;
                        StartCoroutine(ChargeCatapult());
                        SpawnUnitsScript.evilMana -= 150;
                        catapultsEvilSpawned++;
                        spawningCatapult = false;
                        catapultAvailable = false;

                        SetRandomSpell();
                    }
                }
            }
            spawningCatapult = false;
        }
        else
        {
            if (crystalCharged == true)
            {
                crystalOrArcherRandom();
                SpawnCrystal();
            }
        }
    }

    /// <summary>
    /// After 13 seconds crystalCharged is true on both paths. The early exit only skips the write
    /// when something else has already set it.
    /// </summary>
    IEnumerator chargeCrystal()
    {
        yield return new WaitForSeconds(13);
        if (crystalCharged == true)
        {
            yield break;
        }
        crystalCharged = true;
    }

    IEnumerator chargeSkeletonWarrior()
    {
        skeletonChargeTimeVariation = 20;
        yield return new WaitForSeconds(skeletonChargeTimeVariation);
        skeletonCharged = true;
    }

    IEnumerator chargeArcher()
    {
        archerChargeTimeVariation = 20;
        yield return new WaitForSeconds(archerChargeTimeVariation);
        archerCharged = true;
    }

    /// <summary>
    /// Clears the flag immediately and picks a new spell so spellSwitcher leaves the fireball case,
    /// then restores the flag after 30 seconds.
    /// </summary>
    IEnumerator ChargeFireBall()
    {
        fireBallCharged = false;
        SetRandomSpell();
        yield return new WaitForSeconds(30);
        fireBallCharged = true;
    }

    IEnumerator ChargeCatapult()
    {
        yield return new WaitForSeconds(25);
        catapultCharged = true;
    }

    /// <summary>
    /// After 3 seconds, snaps gameCam to level01GameView's position and rotation and clears
    /// firstUnitSpawn and Cinematic.tipsActive.
    /// </summary>
    IEnumerator firstSkeletonCinematic()
    {
        yield return new WaitForSeconds(3);
        gameCam.position = level01GameView.position;
        gameCam.rotation = level01GameView.rotation;
        firstUnitSpawn = false;
        Cinematic.tipsActive = false;
    }
}
