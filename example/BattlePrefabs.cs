/*
 * Builds the battle's prefab objects in its constructor. The damage ranges, the shared effect, the
 * mana pickup and the coin come first because slabs, crystals and units store references to them;
 * slabs, crystals, melee units, arrows, archers, catapults and projectiles follow. Each unit
 * builder adds children in a fixed order, because its scripts, the Clears helper and the archer
 * code read children by index. Build.Fill runs after each script's explicit fields are set, and
 * the knight and skeleton read a charger bar right after it. One effect object is shared by most
 * effect slots.
 */
using UnityEngine;
using Xft;

/// <summary>
/// The battle's prefabs: slabs, units, pickups, coins, arrows, rocks and effects, with the
/// children, components, names and tags that the scripts read. Units face their enemies along x:
/// the player's towards +x, the evil side's towards -x.
/// </summary>
public class BattlePrefabs
{
	/// <summary>
	/// The fields are readonly and assigned once in the constructor. The order of assignment there
	/// matters, because later builders read earlier fields.
	/// </summary>
	public readonly GameObject damageRangeGood, damageRangeEvil, effect, manaPickUp, coin;
	public readonly GameObject slabGood01, slabGood02, slabEvil01, slabEvil02;
	public readonly GameObject goodCrystal, evilCrystal, knight, skeleton;
	public readonly GameObject arrowGood, arrowEvil, goodArcher, evilArcher, goodCatapult, evilCatapult;
	public readonly GameObject energyBall, evilFireBall, fireBallGoodFX, fireBallEvilFX, victoryExplosion;

	public BattlePrefabs()
	{
		// These ranges are built first because crystals, slabs, knights, skeletons and archers
		// take them. Each side gets the enemy's range; the good crystal, for example, gets
		// damageRangeEvil.
		damageRangeGood = DamageRange("FireBallDamageRangeGood");
		damageRangeEvil = DamageRange("FireBallDamageRangeEvil");
		effect = Build.Effect("Effect");
		manaPickUp = Build.Prefab("ManaPickUp");
		Build.Box(manaPickUp, 0.6f, 0.6f, 0.6f);
		manaPickUp.AddComponent<ManaPickUp>();
		// Coin stores effect as moneySignPrefab, so effect must already exist. Knights and
		// skeletons later take coin.
		coin = Coin();
		// The slabs are built before the knight and skeleton, which keep two of them as spawn
		// slabs.
		slabGood01 = Slab("SlabGood01", "GoodSlabs");
		slabGood02 = Slab("SlabGood02", "GoodSlabs");
		slabEvil01 = Slab("SlabEvil01", "EvilSlabs");
		slabEvil02 = Slab("SlabEvil02", "EvilSlabs");
		// Crystals use manaPickUp and effect, so they must come after both. Each side's crystal is
		// tagged like that side's units.
		goodCrystal = Crystal("PowerCystal_Good", "Units", damageRangeEvil);
		evilCrystal = Crystal("PowerCrystal_Evil", "EvilUnits", damageRangeGood);
		knight = Knight();
		skeleton = Skeleton();
		// Arrows must exist before the archers that take them as prefabs.
		arrowGood = Arrow("ArrowBlue", "ArrowGood");
		arrowEvil = Arrow("ArrowEvil", "ArrowEvil");
		goodArcher = GoodArcher();
		evilArcher = EvilArcher();
		goodCatapult = GoodCatapult();
		evilCatapult = EvilCatapult();
		energyBall = Projectile("EnergyBall", "ProjectileWizardGood", 0f, 0f);
		evilFireBall = Projectile("EvilFireBall", "ProjectileWizardEvil", 0f, 0f);
		// The victory and defeat fireballs fly along their local left: the player's turns round.
		fireBallGoodFX = Projectile("FireBallGoodFX", "Untagged", -9f, 180f);
		// Every projectile starts at y 2.5. The -9 matches the battle scene's FireBallGoodPos at
		// (-9, 2.5, 0), and 9 sits just short of the evil wizard at 9.5.
		fireBallEvilFX = Projectile("FireBallEvilFX", "Untagged", 9f, 0f);
		victoryExplosion = Build.Effect("VictoryExplosion");
	}

	static GameObject DamageRange(string tag)
	{
		// The name and tag are the same string, so scripts can tell the good range from the evil
		// one by tag.
		GameObject range = Build.Prefab(tag).Tagged(tag);
		Build.Box(range, 5.5f, 2f, 5.5f);
		range.AddComponent<DestroyGameObjectFast>();
		return range;
	}

	static GameObject Projectile(string name, string tag, float x, float yaw)
	{
		GameObject ball = Build.Prefab(name).Tagged(tag).At(x, 2.5f, 0f);
		// The yaw rotates about y. At 180 the local axes reverse, so local -x (left) points along
		// world +x.
		ball.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		Build.Box(ball, 0.4f, 0.4f, 0.4f);
		return ball;
	}

	/// <summary>
	/// Tags one child "ClearObjects", so that clearing the board removes the whole object.
	/// </summary>
	static void Clears(GameObject root, int child)
	{
		// GetChild throws if the index is out of range, so each caller's index must fit the
		// children it added before calling.
		root.transform.GetChild(child).gameObject.tag = "ClearObjects";
	}

	static void Sounds(GameObject unit, int count)
	{
		GameObject sounds = Build.Object("Sounds", unit.transform);
		// Children are named Sound00, Sound01 and so on; for a count of 21 the last is Sound20.
		for (int i = 0; i < count; i++)
			Build.Sound("Sound" + i.ToString("00"), sounds.transform);
	}

	GameObject Coin()
	{
		GameObject coin = Build.Prefab("Coin");
		coin.AddComponent<Rigidbody>();
		coin.AddComponent<MeshRenderer>();
		Build.Box(coin, 0.5f, 0.5f, 0.5f);
		// The glow particle system is both a child of the coin and the script's coinGlowFX.
		ParticleSystem glow = Build.Particles("GlowPointGeneral", coin.transform);
		Build.Object("GlowPointLight", coin.transform).AddComponent<Light>();
		CoinScript script = coin.AddComponent<CoinScript>();
		script.coinGlowFX = glow;
		script.moneySignPrefab = effect;
		return coin;
	}

	/// <summary>
	/// The root holds the tagged slab (with its spawn point), the mesh and the four row effects.
	/// </summary>
	GameObject Slab(string name, string tag)
	{
		// Children are added in order: the tagged slab (0), Mesh (1), then ConqueredFX0 to 3 (2 to
		// 5). Clears(root, 1) tags Mesh, so this order must hold.
		GameObject root = Build.Prefab(name);
		// The tag goes on this child, not the root, so Battle.Slab finds the child and compares
		// the child's position.
		GameObject slab = Build.Object(name + " (1)", root.transform).Tagged(tag);
		Build.Box(slab, 1.9f, 0.6f, 1.9f);
		Build.Clip(slab.AddComponent<Animation>(), "Sink", 0.5f);
		// Every slab, good or evil, gets damageRangeGood.
		slab.AddComponent<SlabCollider>().fireBallGoodDamageRange = damageRangeGood;
		Build.Object("SpawnPoint", slab.transform).At(0f, 0.142f, 0f);
		Build.Object("Mesh", root.transform).AddComponent<MeshRenderer>();
		for (int i = 0; i < 4; i++)
			Build.Particles("ConqueredFX" + i, root.transform, false);
		Clears(root, 1);
		return root;
	}

	GameObject Crystal(string name, string tag, GameObject damageRange)
	{
		GameObject root = Build.Prefab(name).Tagged(tag);
		Build.Box(root, 0.8f, 1.5f, 0.8f, 0.75f);
		root.AddComponent<Animation>();
		Build.Object("Base", root.transform);
		// Holder is nested under SpawnFX, and the second particle system is nested under the
		// first.
		GameObject holder = Build.Object("Holder", Build.Object("SpawnFX", root.transform).transform);
		Build.Object("Glow", holder.transform);
		Build.Particles("SpawnFX02", Build.Particles("SpawnFX01", holder.transform).transform);
		Build.Object("Part02", root.transform);
		Build.Object("Bloom", root.transform).AddComponent<MeshRenderer>();
		Build.Object("ManaSpawnPoint", root.transform).At(0f, 1.2f, 0f);
		Build.Object("Part05", root.transform);
		Build.Object("ExplodePos", root.transform).At(0f, 0.5f, 0f);
		Build.Object("Part07", root.transform);
		Build.Object("HitFXPos", root.transform).At(0f, 0.8f, 0f);
		PowerCrystal crystal = root.AddComponent<PowerCrystal>();
		crystal.mana = manaPickUp;
		crystal.crystalPop = effect;
		crystal.blueExplosion = effect;
		crystal.hitCrystalFXprefab = effect;
		crystal.fireBallDamageRange = damageRange;
		Build.Fill(crystal);
		// Clears tags Base, so Base must remain the first child added.
		Clears(root, 0);
		return root;
	}

	GameObject Knight()
	{
		GameObject root = Build.Prefab("Medieval Knight Blue").Tagged("Units");
		Build.Box(root, 0.6f, 1.5f, 0.6f, 0.75f);
		Animation animation = root.AddComponent<Animation>();
		foreach (string clip in new[] { "Attack 01", "Attack 02", "Attack 03", "ConqueredSlab" })
			Build.Clip(animation, clip, 0.8f);
		Build.Object("ChargerSpawnPos", root.transform).At(0f, 2f, 0f);
		// The sword box starts disabled at x 1.5, the same offset registered for
		// SwordColliderKnight in Battle.
		BoxCollider sword = Build.Box(Build.Object("SwordColliderKnight", root.transform).At(1.5f, 0.75f, 0f), 0.8f, 1f, 0.6f);
		sword.enabled = false;
		// The detector at x 1.95 is one slab step ahead; EnemyFarDetector below at 3.9 is two
		// steps (1.95 × 2).
		GameObject detector = Build.Object("EnemyDetector", root.transform).At(1.95f, 0.5f, 0f).Tagged("EnemyDetectorGood");
		Build.Box(detector, 0.5f, 1f, 0.5f);
		detector.AddComponent<EnemyDetector>().knightScript = root;
		Transform deathFXPos = Build.Object("DeathFXPos", root.transform).At(0f, 1f, 0f).transform;
		XWeaponTrail trail = Build.Object("WeaponTrail", root.transform).AddComponent<XWeaponTrail>();
		Build.Box(Build.Object("Shield", root.transform).At(1f, 0.75f, 0f).Tagged("HitSparks"), 0.3f, 1f, 0.6f);
		Build.Parts(root, 13);
		Build.Object("DeployFXAligner", root.transform).At(0f, 0.2f, 0f);
		Build.Parts(root, 20);
		Sounds(root, 21);
		GameObject far = Build.Object("EnemyFarDetector", root.transform).At(3.9f, 0.5f, 0f);
		Build.Box(far, 0.5f, 1f, 0.5f);
		far.AddComponent<EnemyFarDetector>();
		Knight knight = root.AddComponent<Knight>();
		knight.spawnSlab01GO = slabGood01;
		knight.spawnSlab02GO = slabGood02;
		knight.enemyDetectorScript = detector;
		knight.swordColliderCtrl = sword;
		knight.deathFXPos = deathFXPos;
		knight.deathFXPref = effect;
		knight.fireBallEvilDamageRange = damageRangeEvil;
		knight.soulFX = effect;
		knight.weaponTrailFX = trail;
		knight.coinPref = coin;
		knight.manaPickupPref = manaPickUp;
		knight.conqueredRowFX = effect;
		Build.Fill(knight);
		// ConqueringChargerBar is not assigned anywhere here, so it must come from Build.Fill. It
		// is set to start empty.
		knight.ConqueringChargerBar.fillAmount = 0f;
		Clears(root, 6);
		return root;
	}

	GameObject Skeleton()
	{
		GameObject root = Build.Prefab("SkeletonWarrior").Tagged("EvilUnits");
		Build.Box(root, 0.6f, 1.5f, 0.6f, 0.75f);
		Animation animation = root.AddComponent<Animation>();
		foreach (string clip in new[] { "Attack01", "Attack02", "Attack03", "Attack04" })
			Build.Clip(animation, clip, 0.8f);
		Build.Object("ChargerSpawnPos", root.transform).At(0f, 2f, 0f);
		// The skeleton mirrors the knight: sword at -1.5, front detector at -1.95 and a back
		// detector at +1.95, one slab step each way.
		BoxCollider sword = Build.Box(Build.Object("SwordColliderSkeletonWarrior", root.transform).At(-1.5f, 0.75f, 0f), 0.8f, 1f, 0.6f);
		Build.Object("Mesh", root.transform).AddComponent<SkinnedMeshRenderer>();
		GameObject detector = Build.Object("EnemyDetectorAI", root.transform).At(-1.95f, 0.5f, 0f).Tagged("EnemyDetectorEvil");
		Build.Box(detector, 0.5f, 1f, 0.5f);
		detector.AddComponent<EnemyDetectorAI>().skeletonWarriorScript = root;
		GameObject back = Build.Object("EnemyDetectorEvilBack", root.transform).At(1.95f, 0.5f, 0f);
		Build.Box(back, 0.5f, 1f, 0.5f);
		back.AddComponent<EnemyDetectorEvilBack>().parentSkeleton = root;
		Build.Box(Build.Object("dontSpawnWarriorHere", root.transform).At(1.95f, 0.3f, 0f), 0.5f, 0.6f, 0.5f);
		Build.Object("CoinSpawnPos", root.transform).At(0f, 1f, 0f);
		Build.Object("TapUIPos", root.transform).At(0f, 2.5f, 0f);
		Transform sparksPos = Build.Object("HitSparksPos", root.transform).At(-0.8f, 1f, 0f).transform;
		Transform goodSparksPos = Build.Object("HitGoodSparksPos", root.transform).At(-0.2f, 1f, 0f).transform;
		GameObject shield = Build.Object("Shield", root.transform).At(-1f, 0.75f, 0f);
		Build.Box(shield, 0.3f, 1f, 0.6f);
		SkeletonSwordSparks sparks = shield.AddComponent<SkeletonSwordSparks>();
		sparks.sparkFX = effect;
		sparks.fxPosition = sparksPos;
		Build.Parts(root, 13);
		Sounds(root, 21);
		skeletonWarriorScript skeleton = root.AddComponent<skeletonWarriorScript>();
		skeleton.swordCollider = sword;
		skeleton.enemyDetectionScript = detector;
		skeleton.spawnSlab01GO = slabEvil01;
		skeleton.spawnSlab02GO = slabEvil02;
		skeleton.hitFX = effect;
		skeleton.soulFX = effect;
		skeleton.deployFX = effect;
		skeleton.coin = coin;
		skeleton.hitSparksFX = effect;
		skeleton.hitGoodSparksFX = effect;
		skeleton.hitSparksPosition = sparksPos;
		skeleton.hitGoodSparksPosition = goodSparksPos;
		skeleton.fireBallGoodDamageRange = damageRangeGood;
		skeleton.weaponTrailFX = Build.Object("WeaponTrail", root.transform).AddComponent<XWeaponTrail>();
		skeleton.manaPickupPref = manaPickUp;
		skeleton.conqueredRowFX = effect;
		Build.Fill(skeleton);
		// chargerBar likewise comes only from Build.Fill and starts empty.
		skeleton.chargerBar.fillAmount = 0f;
		Clears(root, 11);
		return root;
	}

	GameObject Arrow(string name, string tag)
	{
		GameObject arrow = Build.Prefab(name).Tagged(tag);
		for (int i = 0; i < 3; i++)
			arrow.AddComponent<AudioSource>();
		Build.Box(arrow, 0.3f, 0.3f, 0.3f);
		// The mesh child gets its own Animation, separate from the arrow root.
		GameObject mesh = Build.Object("Mesh", arrow.transform);
		mesh.AddComponent<MeshRenderer>();
		mesh.AddComponent<Animation>();
		Build.Object("HitFXPos", arrow.transform);
		arrow.AddComponent<ArrowScript>().hitFX = effect;
		return arrow;
	}

	/// <summary>
	/// An archer with its lane detector as child 0 and the arrow's start as child 1; its two
	/// shadow projectors sit at the given indices.
	/// </summary>
	static GameObject Archer(string name, string tag, float facing, int firstShadow)
	{
		GameObject root = Build.Prefab(name).Tagged(tag);
		Build.Box(root, 0.6f, 1.5f, 0.6f, 0.75f);
		root.AddComponent<Animation>();
		// facing is 1 for the player's archer and -1 for the skeleton's. It flips x, so the
		// detector sits at 6.5 or -6.5 and ArrowStart at 0.3 or -0.3.
		GameObject detector = Build.Object("UnitDetector", root.transform).At(6.5f * facing, 0.5f, 0f);
		Build.Box(detector, 11f, 1f, 0.6f);
		detector.AddComponent<Animation>();
		Build.Object("ArrowStart", root.transform).At(0.3f * facing, 1.2f, 0f);
		Build.Object("GetsHitFXPos", root.transform).At(0f, 1f, 0f);
		Build.Object("DeathFXPos", root.transform).At(0f, 1f, 0f);
		Build.Parts(root, firstShadow);
		Build.Object("Shadow01", root.transform).AddComponent<Projector>();
		Build.Object("Shadow02", root.transform).AddComponent<Projector>();
		Clears(root, 4);
		// Child 1 is ArrowStart, the second child added above.
		root.AddComponent<ProjectileSimulation>().dummyBoneArrow = root.transform.GetChild(1);
		return root;
	}

	GameObject GoodArcher()
	{
		GameObject root = Archer("Archer Blue", "ArcherGood", 1f, 15);
		root.AddComponent<AudioSource>();
		// GetChild(0) to GetChild(3) depend on Archer's order: UnitDetector, ArrowStart,
		// GetsHitFXPos, DeathFXPos.
		ArcherGoodUnitDetector detector = root.transform.GetChild(0).gameObject.AddComponent<ArcherGoodUnitDetector>();
		detector.archerGoodGO = root;
		detector.dummyBoneArrow = root.transform.GetChild(1);
		detector.arrowBluePrefab = arrowGood;
		ArcherGetsHit archer = root.AddComponent<ArcherGetsHit>();
		archer.hitFXPrefab = effect;
		archer.getsHitFXPos = root.transform.GetChild(2);
		archer.explosionUnitDeathFX = effect;
		archer.deathFXPos = root.transform.GetChild(3);
		archer.fireBallEvilDamageRange = damageRangeEvil;
		archer.soulFX = effect;
		archer.manaPickupPref = manaPickUp;
		Build.Fill(archer);
		return root;
	}

	GameObject EvilArcher()
	{
		GameObject root = Archer("SkeletonArcher", "ArcherEvil", -1f, 12);
		ArcherEvilUnitDetector detector = root.transform.GetChild(0).gameObject.AddComponent<ArcherEvilUnitDetector>();
		detector.archerEvilGO = root;
		// The evil detector uses the same ArrowStart child, under the name spawnArrowPos.
		detector.spawnArrowPos = root.transform.GetChild(1);
		detector.arrowPrefab = arrowEvil;
		ArcherSkeletonGetsHit archer = root.AddComponent<ArcherSkeletonGetsHit>();
		archer.hitFXPrefab = effect;
		archer.getsHitFXPos = root.transform.GetChild(2);
		archer.explosionUnitDeathFX = effect;
		archer.deathFXPos = root.transform.GetChild(3);
		archer.fireBallGoodDamageRange = damageRangeGood;
		archer.soulFX = effect;
		Build.Fill(archer);
		return root;
	}

	/// <summary>
	/// Child 2 holds the charge effect and its light four levels down, 3 the target search, 4 the
	/// launcher, 5 the rock, 6 the proximity detector, then the hit, ammo, destruction, explosion
	/// and shadow points.
	/// </summary>
	GameObject GoodCatapult()
	{
		GameObject root = Build.Prefab("Catapult_Good").Tagged("Units");
		Build.Box(root, 1f, 1.5f, 1f, 0.75f);
		Build.Clip(root.AddComponent<Animation>(), "Spawn", 1f);
		Build.Parts(root, 2);
		Transform charge = Build.Object("Charge", root.transform).transform;
		// Each pass parents the new object under the one made before, so after three passes charge
		// is Charge2, the innermost.
		for (int i = 0; i < 3; i++)
			charge = Build.Object("Charge" + i, charge).transform;
		Build.Object("Glow", charge);
		Build.Object("ChargeFX", charge).AddComponent<XffectComponent>();
		GameObject light = Build.Object("ChargeLight", charge);
		light.AddComponent<Light>();
		light.AddComponent<Animation>();
		GameObject search = Build.Object("TargetSearch", root.transform).At(6f, 0.5f, 0f);
		// This one collider is passed to both CatapultProxyDT and CatapultAmmoCollider.
		BoxCollider searchBox = Build.Box(search, 10f, 1f, 0.6f);
		search.AddComponent<CatapultTargetSearch>().catapultScript = root;
		GameObject launcher = Build.Object("Launcher", root.transform);
		GameObject rock = Build.Object("AmmoRock", root.transform).At(0f, 1f, 0f);
		// The rock is kinematic and its collider disabled when built.
		rock.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider rockBox = Build.Box(rock, 0.5f, 0.5f, 0.5f);
		rockBox.enabled = false;
		Animation rockAnimation = rock.AddComponent<Animation>();
		// The proxy sits at x 1.95, one slab step ahead, like the knight's detector.
		GameObject proxy = Build.Object("ProxyDetector", root.transform).At(1.95f, 0.5f, 0f);
		Build.Box(proxy, 0.5f, 1f, 0.5f);
		CatapultProxyDT proxyDT = proxy.AddComponent<CatapultProxyDT>();
		proxyDT.catapultScript = root;
		proxyDT.targetSearch = searchBox;
		Build.Object("PowHitPos", root.transform).At(1f, 1f, 0f);
		Transform ammoStart = Build.Object("SpawnAmmoPos", root.transform).At(0.5f, 1.5f, 0f).transform;
		Build.Object("Destruction", root.transform).AddComponent<Animation>();
		Build.Object("ExplosionPos", root.transform).At(0f, 1f, 0f);
		Build.Object("Shadow", root.transform).AddComponent<Projector>();
		// The ammo and launch scripts are added last because they reference the launcher, rock,
		// search box and proxy built above.
		CatapultAmmoCollider ammo = rock.AddComponent<CatapultAmmoCollider>();
		ammo.launchScript = launcher;
		ammo.thisCollider = rockBox;
		ammo.rockExplodesFX = effect;
		ammo.targetSearchCollider = searchBox;
		CatapultLaunch launch = launcher.AddComponent<CatapultLaunch>();
		launch.catapultTargetSearchScript = search;
		launch.spawnAmmoPos = ammoStart;
		launch.ammoRock = rock.transform;
		launch.ammoRockAnims = rockAnimation;
		launch.ammoRockScript = rock;
		launch.catapultProxyDT = proxyDT;
		CatapultGood catapult = root.AddComponent<CatapultGood>();
		catapult.powHitUnitsEvil = effect;
		catapult.explosionPref = effect;
		catapult.manaPickupPref = manaPickUp;
		Build.Fill(catapult);
		// Child 0 is the first of the two children Build.Parts adds at the start, per the layout
		// described above.
		Clears(root, 0);
		return root;
	}

	/// <summary>
	/// Child 4 is the bite reach "proxyDT", 5 the target search, 6 the acid shot, 7 the shadow,
	/// 8 the bite collider and 9 the hit point.
	/// </summary>
	GameObject EvilCatapult()
	{
		GameObject root = Build.Prefab("EvilSnakeCatapult").Tagged("EvilUnits");
		Build.Box(root, 1f, 1.5f, 1f, 0.75f);
		root.AddComponent<Animation>();
		Build.Parts(root, 4);
		// proxyDT at -1.95 is one slab step toward the player, and TargetSearch below is centred
		// at -6.
		GameObject proxy = Build.Object("proxyDT", root.transform).At(-1.95f, 0.5f, 0f);
		Build.Box(proxy, 0.5f, 1f, 0.5f);
		proxy.AddComponent<CatapultEvilProxyDT>();
		GameObject search = Build.Object("TargetSearch", root.transform).At(-6f, 0.5f, 0f);
		Build.Box(search, 10f, 1f, 0.6f);
		search.AddComponent<CatapultEvilTargetSearch>().catapultEvilScript = root;
		// The local position (0, 1, 0) matches the AcidShot entry registered in Battle.
		GameObject ammo = Build.Object("AcidShot", root.transform).At(0f, 1f, 0f);
		ammo.AddComponent<Animation>();
		Build.Box(ammo, 0.5f, 0.5f, 0.5f);
		ammo.AddComponent<CatapultEvilAmmo>().acidBlastPrefab = effect;
		Build.Object("Shadow", root.transform).AddComponent<Projector>();
		// The offset -1.2 matches the second ShortAttackCollider offset in Battle's weapon table.
		Build.Box(Build.Object("ShortAttackCollider", root.transform).At(-1.2f, 0.5f, 0f), 0.5f, 1f, 0.5f);
		Build.Object("PowHitPos", root.transform).At(-1f, 1f, 0f);
		CatapultEvil catapult = root.AddComponent<CatapultEvil>();
		catapult.powHitUnits = effect;
		Build.Fill(catapult);
		Clears(root, 0);
		return root;
	}
}
