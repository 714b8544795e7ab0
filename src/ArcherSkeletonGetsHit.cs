/*
 * Tracks the health of an enemy skeleton archer and shows it in a UI fill image. Health drops on
 * hits from the player's fireball and its blast area, player arrows and knight swords. Update
 * watches the fill. At zero it plays the death animation and effects, lowers EvilWizard's archer
 * count, adds 10 to the score and starts Death, which frees the slab and destroys the unit once
 * the clip ends. A direct fireball hit takes the DeathByProjectile path instead, which destroys
 * the archer at once and keeps Update's death block from running. The row latched in OnTriggerStay
 * decides which knight sword hits count, and clicking the archer while a fireball is selected aims
 * the fireball at it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ArcherSkeletonGetsHit : MonoBehaviour {

	public GameObject hitFXPrefab;
    public Transform getsHitFXPos;
    public Image unitHealthBG;
    public Image unitHealthFill;
    /// <summary>
    /// Cleared by the first row trigger seen in OnTriggerStay, so the row flags below are set only
    /// once.
    /// </summary>
    private bool setRowActive = true;
    public float archerHealth = 1f;
    public GameObject enemyDetectorGoodBridge;
	public GameObject mySlab;
    public GameObject explosionUnitDeathFX;
    public Transform deathFXPos;
    private Animation archerAnims;
    private float animTime;
    public bool archerDead = false;
    public GameObject knight;

    public bool rowTop02Active;
    public bool rowTop01Active;
    public bool rowCenterActive;
    public bool rowBottom01Active;
    public bool rowBottom02Active;
    private Projector shadow01, shadow02;
    /// <summary>
    /// Set by a direct fireball hit so that Update does not also run the animated death and
    /// scoring; a blast-area hit clears it again.
    /// </summary>
    private bool deathByProjectile;
    public GameObject fireBallGoodDamageRange, soulFX;


    // Use this for initialization
    void Awake () {
        shadow01 = transform.GetChild(12).GetComponent<Projector>();
        shadow02 = transform.GetChild(13).GetComponent<Projector>();
        archerAnims = this.GetComponent<Animation>();
	}
    /// <summary>
    /// Subtracts the damage from the current fill instead of copying archerHealth into it, so fill
    /// and health move by the same amount only while the two are equal.
    /// </summary>
    public void ReduceHealth(float damage)
    {
        archerHealth = archerHealth - damage;
        unitHealthFill.fillAmount = unitHealthFill.fillAmount - damage;
    }

    void Update ()
    {
        // While a fireball is selected the archer sits on layer 0 and can be clicked as a target;
        // otherwise it sits on layer 2, Ignore Raycast.
        if (SpawnUnitsScript.fireBallSelected)
        {
            gameObject.layer = 0;
        } else
        {
            gameObject.layer = 2;
        }

        // Runs once per archer. The score goes up by 10 and the text is rebuilt from it, so two
        // deaths starting from 0 show "Score: 20".
        if (unitHealthFill.fillAmount <= 0 && archerDead == false && deathByProjectile == false)
		{
			HideHealthBar ();
			if(enemyDetectorGoodBridge != null)
			{
				GetComponent<BoxCollider>().enabled = false;
				enemyDetectorGoodBridge.GetComponent<EnemyDetector>().attackEvilArcher = false;
			}
            GameObject.Find("UnitVanishGlobalSFX").GetComponent<AudioSource>().Play();
            Instantiate(explosionUnitDeathFX, deathFXPos.position, Quaternion.identity);
            archerAnims.Play("Death");
            animTime = archerAnims["Death"].length;
            shadow01.enabled = false;
            shadow02.enabled = false;
            StartCoroutine(Death());
            // Lowers EvilWizard's count of spawned archers by one per death.
            EvilWizard.archersSpawned--;
            SpawnUnitsScript.score = SpawnUnitsScript.score + 10;
            SpawnUnitsScript.scoreDisplay.text = "Score: " + SpawnUnitsScript.score;
            archerDead = true;

        }
    }
    IEnumerator Death()
    {
        yield return new WaitForSeconds(animTime);
        // Raised only after the death clip has finished, together with freeing the slab.
        EvilWizard.haltSpawn = true;
        mySlab.GetComponent<SlabCollider>().occupied = false;
        GetComponent<BoxCollider>().enabled = false;
        Destroy(gameObject);
    }

    void ShowHealthBar()
    {
        unitHealthBG.enabled = true;
        unitHealthFill.enabled = true;
    }
    void HideHealthBar()
    {
        unitHealthBG.enabled = false;
        unitHealthFill.enabled = false;
    }

    /// <summary>
    /// Removes the archer at once, without the death animation: shadows off, slab marked free and
    /// not walked on, detector told to stop attacking, soul effect spawned at height 1, then the
    /// object is destroyed. The archer count and the score are not changed on this path.
    /// </summary>
    void DeathByProjectile()
    {
        shadow01.enabled = false;
        shadow02.enabled = false;
        if (mySlab != null)
        {
            mySlab.GetComponent<SlabCollider>().occupied = false;
            mySlab.GetComponent<SlabCollider>().skelWarriorIsWalkingHere = false;
        }
        if (enemyDetectorGoodBridge != null)
        {
            GetComponent<BoxCollider>().enabled = false;
            enemyDetectorGoodBridge.GetComponent<EnemyDetector>().attackEvilArcher = false;
        }
        GetComponent<BoxCollider>().enabled = false;
        Instantiate(soulFX, new Vector3(this.transform.position.x, 1, this.transform.position.z), soulFX.transform.rotation);
        Destroy(gameObject);
    }

    /// <summary>
    /// Writes this archer's position as the fireball target and clears the selection, so one click
    /// aims one fireball.
    /// </summary>
    private void OnMouseDown()
    {
        if (SpawnUnitsScript.fireBallSelected)
        {
            SpawnUnitsScript.enemyPositionFireballAttack = this.transform.position;
            SpawnUnitsScript.tappedEnemy = true;
            SpawnUnitsScript.fireBallSelected = false;
        }
    }

    void OnTriggerEnter(Collider other) {
        // archerDead and deathByProjectile are set before DeathByProjectile runs, so Update's
        // death block does not also run for this archer.
        if (other.gameObject.tag == "ProjectileWizardGood")
        {
            GameObject.Find("FireBallSpellExplosionSFX").GetComponent<AudioSource>().Play();
            archerDead = true;
            Instantiate(fireBallGoodDamageRange, mySlab.transform.position, fireBallGoodDamageRange.transform.rotation);
            SpawnUnitsScript.fireBallGoodcollisionPoint = this.transform.position;
            SpawnUnitsScript.fireBallGoodcollisionPoint.y = 1;
            SpawnUnitsScript.fireBallGoodCollision = true;
            deathByProjectile = true;
            archerHealth = 0;
            unitHealthFill.fillAmount = archerHealth;
            DeathByProjectile();
        }

        // A blast-area hit takes a quarter of the bar and clears deathByProjectile, so an archer
        // killed by splash dies through Update's animated path.
        if (other.gameObject.tag == "FireBallDamageRangeGood")
		{
			ShowHealthBar ();
            archerAnims.Play("GetHit");
            archerHealth = archerHealth - 0.25f;
			unitHealthFill.fillAmount = archerHealth;
            deathByProjectile = false;
        }

        if (other.gameObject.tag == "EnemyDetectorGood" && archerDead == false)
        {
            enemyDetectorGoodBridge = other.gameObject;
            ShowHealthBar();
        }

        // A hit counts only while the knight's attacking flag is set and its charging row matches
        // the archer's latched row; each hit takes 0.2 and plays a random sword sound on the
        // knight.
        if (other.name == "SwordColliderKnight" && archerDead == false)
        {
            knight = other.gameObject.transform.root.gameObject;
            if(knight.GetComponent<Knight>().attacking)
            {
                if (rowTop02Active && knight.GetComponent<Knight>().chargerTop02Active)
                {
                    Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                    archerAnims.Play("GetHit");
                    archerAnims.PlayQueued("Idle");
                    knight.GetComponent<Knight>().RandomSwordSFX();
                    archerHealth = archerHealth - 0.2f;
                    unitHealthFill.fillAmount = archerHealth;
                }

                if (rowTop01Active && knight.GetComponent<Knight>().chargerTop01Active)
                {
                    Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                    archerAnims.Play("GetHit");
                    archerAnims.PlayQueued("Idle");
                    knight.GetComponent<Knight>().RandomSwordSFX();
                    archerHealth = archerHealth - 0.2f;
                    unitHealthFill.fillAmount = archerHealth;
                }

                if (rowCenterActive && knight.GetComponent<Knight>().chargerCenterActive)
                {
                    Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                    archerAnims.Play("GetHit");
                    archerAnims.PlayQueued("Idle");
                    knight.GetComponent<Knight>().RandomSwordSFX();
                    archerHealth = archerHealth - 0.2f;
                    unitHealthFill.fillAmount = archerHealth;
                }

                if (rowBottom01Active && knight.GetComponent<Knight>().chargerBottom01Active)
                {
                    Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                    archerAnims.Play("GetHit");
                    archerAnims.PlayQueued("Idle");
                    knight.GetComponent<Knight>().RandomSwordSFX();
                    archerHealth = archerHealth - 0.2f;
                    unitHealthFill.fillAmount = archerHealth;
                }

                if (rowBottom02Active && knight.GetComponent<Knight>().chargerBottom02Active)
                {
                    Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                    archerAnims.Play("GetHit");
                    archerAnims.PlayQueued("Idle");
                    knight.GetComponent<Knight>().RandomSwordSFX();
                    archerHealth = archerHealth - 0.2f;
                    unitHealthFill.fillAmount = archerHealth;
                }

            }

        }

        // Each player arrow takes a quarter of the bar; hitActive makes the arrow play its impact
        // and then remove itself.
        if (other.gameObject.tag == "ArrowGood" && archerDead == false)
		{
			ShowHealthBar ();
			other.gameObject.GetComponent<ArrowScript>().hitActive = true;
            archerAnims.Play("GetHit");
            archerAnims.PlayQueued("Idle");
            archerHealth = archerHealth - 0.25f;
			unitHealthFill.fillAmount = archerHealth;
		}


        // Each slab trigger overwrites mySlab, so the last slab entered is the one freed on death.
        if (other.gameObject.tag == "EvilSlabs" || other.gameObject.tag == "GoodSlabs")
        {
            mySlab = other.gameObject;
        }


    }

    /// <summary>
    /// Checked on every physics step until a row tag is seen; after that the row stays fixed.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (setRowActive)
        {
            if (other.gameObject.tag == "RowTop02")
            {
                rowTop02Active = true;
                setRowActive = false;
            }
            if (other.gameObject.tag == "RowTop01")
            {
                rowTop01Active = true;
                setRowActive = false;
            }
            if (other.gameObject.tag == "RowCenter")
            {
                rowCenterActive = true;
                setRowActive = false;
            }
            if (other.gameObject.tag == "RowBottom01")
            {
                rowBottom01Active = true;
                setRowActive = false;
            }
            if (other.gameObject.tag == "RowBottom02")
            {
                rowBottom02Active = true;
                setRowActive = false;
            }
        }
    }
}
