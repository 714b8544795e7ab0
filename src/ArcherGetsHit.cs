/*
 * Tracks the health of a player-side archer unit and shows it in a UI fill image. Health drops on
 * hits from enemy wizard fireballs, their blast areas, enemy arrows and skeleton warrior swords.
 * Update watches the fill amount rather than the health field. Once the fill reaches zero, Update
 * plays the death effects, starts the Death coroutine (which frees the unit's slab and destroys it
 * after the die animation) and sets archerDead so this happens only once. OnTriggerStay latches
 * the row the archer stands in, and OnTriggerEnter uses it to accept sword hits only from a
 * warrior charging in that same row. While the shared destroy-button flag is set, hovering over
 * and clicking the archer let the player remove it and leave a mana pickup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ArcherGetsHit : MonoBehaviour {

	public GameObject hitFXPrefab;
	public Transform getsHitFXPos;
	public Image unitHealthBG;
	public Image unitHealthFill;
    
    /// <summary>
    /// Cleared by the first row trigger seen in OnTriggerStay, so the archer's row is set once and
    /// does not change afterwards.
    /// </summary>
    private bool setRowActive = true;
    /// <summary>
    /// Starts at 1 to match the health bar's fillAmount range of 0 to 1; each hit copies it
    /// straight into the fill.
    /// </summary>
    public float archerHealth = 1f;
    /// <summary>
    /// Set in OnTriggerEnter from the enemy detector trigger that touched this archer; its
    /// attackArcher flag is cleared when the archer dies or is removed, so that detector stops
    /// targeting it.
    /// </summary>
    public GameObject enemyDetectorEvilBridge;
	/// <summary>
	/// The slab the archer stands on, taken from the last slab trigger entered; its
	/// SlabCollider.occupied is cleared on death or removal so the slab counts as free again.
	/// </summary>
	public GameObject mySlab;
    public GameObject explosionUnitDeathFX;
    public Transform deathFXPos;
    private Animation archerAnims;
    /// <summary>
    /// Length of the die clip, read when death starts so the Death coroutine waits until the clip
    /// has played out.
    /// </summary>
    private float animTime;
    public bool archerDead = false;
    /// <summary>
    /// Root object of the last skeleton warrior whose sword hit this archer; after the archer dies,
    /// Update tells it to hide its health display.
    /// </summary>
    public GameObject skeletonWarrior;

    /// <summary>
    /// At most one of these five becomes true, because OnTriggerStay stops after the first row tag
    /// it sees; a sword hit counts only when the warrior's matching charger flag is also true.
    /// </summary>
    private bool rowTop02Active;
    private bool rowTop01Active;
    private bool rowCenterActive;
    private bool rowBottom01Active;
    private bool rowBottom02Active;
    private Projector shadow01, shadow02;
    public GameObject fireBallEvilDamageRange, soulFX;
    /// <summary>
    /// Scene marker that is moved onto the archer on hover in destroy mode and parked at y -25 when
    /// the mouse leaves or the unit is removed.
    /// </summary>
    private GameObject destroySelectorSingleUnitGO;
    public GameObject manaPickupPref;


    // Use this for initialization
    void Awake () {
        // Looked up by name, so an object with this name must exist in the scene when the archer
        // is created.
        destroySelectorSingleUnitGO = GameObject.Find("DestroySelector_SingleUnit").gameObject;
        // The children at indexes 15 and 16 must carry Projector components; both shadows are
        // switched off when the archer dies.
        shadow01 = transform.GetChild(15).GetComponent<Projector>();
        shadow02 = transform.GetChild(16).GetComponent<Projector>();
        archerAnims = this.GetComponent<Animation>();
	}
    /// <summary>
    /// Damage entry point for other scripts, ignored once the archer is dead. Health is copied into
    /// the fill, so health 1 and damage 0.3 leave a 70% bar; Update then detects death once the
    /// fill is 0 or below.
    /// </summary>
    public void ReduceHealth(float damage)
    {
        if(archerDead == false)
        {
            archerHealth = archerHealth - damage;
            unitHealthFill.fillAmount = archerHealth;
            archerAnims.Play("take damage");
        }           
    }

    void Update ()
    {
        // Checked every frame so the archer's raycast layer follows the global destroy-button flag
        // as it is toggled.
        if (Cursors.destroyButtonActive)
        {
            gameObject.layer = 0;
        } else
        {
            gameObject.layer = 2;
        }

        // Death is detected from the bar's fill, not from archerHealth, so every damage path that
        // writes the fill ends here; setting archerDead at the end makes this block run only once.
        if (unitHealthFill.fillAmount <= 0 && archerDead == false)
		{
			HideHealthBar ();
            // The box collider is switched off here only when an enemy detector is attached; Death
            // switches it off in every case once the animation ends.
            if (enemyDetectorEvilBridge != null)
            {
                GetComponent<BoxCollider>().enabled = false;
                enemyDetectorEvilBridge.GetComponent<EnemyDetectorAI>().attackArcher = false;
            }
            GameObject.Find("UnitVanishGlobalSFX").GetComponent<AudioSource>().Play();
            Instantiate(explosionUnitDeathFX, deathFXPos.position, Quaternion.identity);
            archerAnims.Play("die");
            // Read right after Play so the coroutine started below waits for the whole die clip.
            animTime = archerAnims["die"].length;
            shadow01.enabled = false;
            shadow02.enabled = false;
            StartCoroutine(Death());
            archerDead = true;
        }

        // Runs every frame after death for as long as this object exists, so the last warrior to
        // attack keeps its health display hidden.
        if(skeletonWarrior != null && archerDead == true)
        {
            skeletonWarrior.GetComponent<skeletonWarriorScript>().HideUnitHealthDisplay();
        }
        
    }

    /// <summary>
    /// Waits out the die animation, then marks the slab as free and destroys the archer; mySlab
    /// must have been set by a slab trigger before this point.
    /// </summary>
    IEnumerator Death()
    {
        yield return new WaitForSeconds(animTime);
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
    /// Each check is independent, so one collider can match several of them; the fireball detector
    /// and the sword are matched by object name, and the rest by tag.
    /// </summary>
    void OnTriggerEnter(Collider other) 
	{
        // The enemy fireball detector is disabled on first contact, and this archer's position is
        // written into EvilWizard's static fields as the fireball's aim point.
        if (other.gameObject.name == "FireBallEnemyDetector")
        {
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            EvilWizard.enemyDetected = true;
            EvilWizard.enemyPositionFireballAttack = this.transform.position;
        }
        // A direct hit from the enemy wizard's projectile sets health and fill to 0, so the next
        // Update runs the death sequence. Before that, a damage-range object is spawned on the
        // slab and the impact point is recorded at height 1.
        if (other.gameObject.tag == "ProjectileWizardEvil")
        {
            if (enemyDetectorEvilBridge != null)
            {
                enemyDetectorEvilBridge.GetComponent<EnemyDetectorAI>().attackArcher = false;
            }
            GameObject.Find("FireBallSpellExplosionSFX").GetComponent<AudioSource>().Play();
            Instantiate(fireBallEvilDamageRange, mySlab.transform.position, fireBallEvilDamageRange.transform.rotation);
            EvilWizard.fireBallEvilcollisionPoint = this.transform.position;
            EvilWizard.fireBallEvilcollisionPoint.y = 1;
            archerHealth = 0;
            unitHealthFill.fillAmount = archerHealth;
            Instantiate(soulFX, this.transform.position, soulFX.transform.rotation);
        }

        // A blast-area hit takes half of the full bar, so an archer at full health is left at 0.5
        // by one blast and dies on the second.
        if (other.gameObject.tag == "FireBallDamageRangeEvil")
		{
			ShowHealthBar ();
			archerHealth = archerHealth - 0.5f;
			unitHealthFill.fillAmount = archerHealth;
		}

        // Remembered so that death or removal can tell this detector to stop attacking the archer.
        if (other.gameObject.tag == "EnemyDetectorEvil")
        {
            enemyDetectorEvilBridge = other.gameObject;
            ShowHealthBar();
        }

        // Only one row flag can be true, so at most one of the blocks below applies. Each hit
        // takes a fifth of the full bar, and the sword collider is disabled so that one swing
        // lands only once.
        if (other.name == "SwordColliderSkeletonWarrior" && archerDead == false)
        {
            // The warrior is taken as the root of the sword's hierarchy and kept so Update can
            // hide its display after the archer dies.
            skeletonWarrior = other.gameObject.transform.root.gameObject;
            if (rowTop02Active && skeletonWarrior.GetComponent<skeletonWarriorScript>().chargerTop02Active)
            {
                Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                archerAnims.Play("take damage");
                archerAnims.PlayQueued("idle");
                skeletonWarrior.GetComponent<skeletonWarriorScript>().RandomSwordSFX();
                archerHealth = archerHealth - 0.2f;
                unitHealthFill.fillAmount = archerHealth;
                other.enabled = false;
            }

            if (rowTop01Active && skeletonWarrior.GetComponent<skeletonWarriorScript>().chargerTop01Active)
            {
                Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                archerAnims.Play("take damage");
                archerAnims.PlayQueued("idle");
                skeletonWarrior.GetComponent<skeletonWarriorScript>().RandomSwordSFX();
                archerHealth = archerHealth - 0.2f;
                unitHealthFill.fillAmount = archerHealth;
                other.enabled = false;
            }

            if (rowCenterActive && skeletonWarrior.GetComponent<skeletonWarriorScript>().chargerCenterActive)
            {
                Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                archerAnims.Play("take damage");
                archerAnims.PlayQueued("idle");
                skeletonWarrior.GetComponent<skeletonWarriorScript>().RandomSwordSFX();
                archerHealth = archerHealth - 0.2f;
                unitHealthFill.fillAmount = archerHealth;
                other.enabled = false;
            }

            if (rowBottom01Active && skeletonWarrior.GetComponent<skeletonWarriorScript>().chargerBottom01Active)
            {
                Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                archerAnims.Play("take damage");
                archerAnims.PlayQueued("idle");
                skeletonWarrior.GetComponent<skeletonWarriorScript>().RandomSwordSFX();
                archerHealth = archerHealth - 0.2f;
                unitHealthFill.fillAmount = archerHealth;
                other.enabled = false;
            }

            if (rowBottom02Active && skeletonWarrior.GetComponent<skeletonWarriorScript>().chargerBottom02Active)
            {
                Instantiate(hitFXPrefab, getsHitFXPos.position, Quaternion.identity);
                archerAnims.Play("take damage");
                archerAnims.PlayQueued("idle");
                skeletonWarrior.GetComponent<skeletonWarriorScript>().RandomSwordSFX();
                archerHealth = archerHealth - 0.2f;
                unitHealthFill.fillAmount = archerHealth;
                other.enabled = false;
            }


        }

        // An enemy arrow takes a quarter of the bar; setting hitActive makes the arrow play its
        // impact and then remove itself.
        if (other.gameObject.tag == "ArrowEvil" && archerDead == false)
		{
			ShowHealthBar ();
			other.gameObject.GetComponent<ArrowScript>().hitActive = true;
            archerAnims.Play("take damage");
            archerAnims.PlayQueued("idle");
            archerHealth = archerHealth - 0.25f;
			unitHealthFill.fillAmount = archerHealth;
		}

        // Each slab trigger overwrites mySlab, so the last slab entered is the one freed on death
        // or removal.
        if (other.gameObject.tag == "EvilSlabs" || other.gameObject.tag == "GoodSlabs")
        {
            mySlab = other.gameObject;
        }
    }

    /// <summary>
    /// Checked on every physics step until a row tag is seen; after that setRowActive is false and
    /// the row stays fixed for the archer's life.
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

    /// <summary>
    /// The selector is snapped onto the archer only while destroy mode is on.
    /// </summary>
    private void OnMouseEnter()
    {
        if (Cursors.destroyButtonActive)
        {
            destroySelectorSingleUnitGO.transform.position = this.transform.position;
        }
    }

    /// <summary>
    /// The selector is parked out of view at y -25 when the pointer leaves, but only in destroy
    /// mode.
    /// </summary>
    private void OnMouseExit()
    {
        if (Cursors.destroyButtonActive)
        {
            destroySelectorSingleUnitGO.transform.position = new Vector3(0, -25, 0);
        }

    }


    /// <summary>
    /// Only reachable while the destroy button is active, because the layer is Ignore Raycast
    /// otherwise; the unit leaves a mana pickup at height 2 and frees its slab at once. A dying
    /// archer is left to its death.
    /// </summary>
    private void OnMouseDown()
    {
        if (archerDead)
        {
            return;
        }
        if (enemyDetectorEvilBridge != null)
        {
            enemyDetectorEvilBridge.GetComponent<EnemyDetectorAI>().attackArcher = false;
        }
        HideHealthBar();
        GameObject.Find("UnitVanishGlobalSFX").GetComponent<AudioSource>().Play();
        Instantiate(manaPickupPref, new Vector3(this.transform.position.x, 2, this.transform.position.z), Quaternion.identity);
        Instantiate(soulFX, this.transform.position, soulFX.transform.rotation);
        Instantiate(explosionUnitDeathFX, deathFXPos.position, Quaternion.identity);
        destroySelectorSingleUnitGO.transform.position = new Vector3(0, -25, 0);
        mySlab.GetComponent<SlabCollider>().occupied = false;
        GetComponent<BoxCollider>().enabled = false;
        Destroy(gameObject);
    }

}
