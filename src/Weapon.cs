using UnityEngine;

[System.Serializable]
public class Weapon{
	[System.NonSerialized]
	public WeaponStats stats; //Contains all the stats scriptable object

	//Type
	public WeaponType type = WeaponType.NONE;
	[HideInInspector]
	public int bulletUpgrade; //0 = std, 1 = shotgun, 2 = cannon, 3 = armor, 4 = homing
	[HideInInspector]
	public int missileUpgrade; // 0 = std, 1 = shotgun, 2 = fire, 3 = homing
	[HideInInspector]
	public int laserUpgrade; // 0 = std, 1 = prism, 2 = electrical, 3 = particle accellerator
	private int bulletTypeLevel = 1; //Level of std, shotgun, cannon
	private int missileTypeLevel = 1; //Level of std, shotgun, fire
	private int EnergyTypeLevel = 1; //Level of laser, prism, electrical

	[HideInInspector]
	public float nextFire; //Time before a player can fire again
	[HideInInspector]
	public string[] shot = new string[4]; //0 = nothing, 1 = bullet, 2 = missile, 3 = lazer
	public Transform[] shotSpawn = new Transform[4];
	[System.NonSerialized]
	public GameObject laserBeam; //Reference to spawned lasers to destory when death

	[System.NonSerialized]
	public float rof; //Rate of fire modified by sccriptable object
	private float rofpercent; //% sent by vehicle
	[HideInInspector]
	public float damagePct;

	protected int playerIndex;
	public int ammoCount = 10; //starting ammo count
	public int initialAmmoCount; //starting ammo count for objectives
	public float RangeBonus = 0; //add to range
	[System.NonSerialized]
	public float numMissiles = 1;

	private int maxWeaponLevel = 6;

	public bool robs = false;

	public int bombDamage;

	//Special mechanic vars.
	public bool isOverheated = false;
	public float overheatTimer;
	private float shotCount = 0;

	public float volume = 1;

	private float distance = 10;
	
	public void Init(int pIndex, float rateOfFirePct, float damageMod, int upgradeLevel = 0, EnemyPilotClone clone = null){

		//Set player index
		playerIndex = pIndex;
		// set rate of fire pct
		rofpercent = rateOfFirePct;
		//get and check weapom upgrade level
		SetUpgradeLevel(upgradeLevel);

		//set % of damage bonus
		damagePct = damageMod/100;

		//Assign default and initial values (rof and types)
		SetDefaultValues(false);

		//Cache prefabs
		SetBulletPrefabs();

		//apply rangebonus
		if(pIndex >= 0 && pIndex <= 19){
			RangeBonus = ((PlayerManager.Instance.players[0].GetComponent<Plane>().Tech/100) * PlayerManager.Instance.players[0].GetComponent<Plane>().TechSensitivity);
		} else if (pIndex >= 20){
			RangeBonus = ((PlayerManager.Instance.allies[0].GetComponent<WingmanAlly>().Tech/2000)/2 * PlayerManager.Instance.allies[0].GetComponent<WingmanAlly>().wingmanRangeModifier);
		} else {
			RangeBonus = ((clone.Tech/2000)/2 * clone.rangeModififer);
		}
		for(int i = 1; i <ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>().startingWeaponLevel; i++){
			IncreaseWeaponLevel();
		}

		//set ammo amount if doing an objective
		if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.AMMO_LIMIT)){
			ammoCount = (int)ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().maxAmmo;
			initialAmmoCount = ammoCount;
		}
		if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.ENABLE_CUSTOM_WEAPON_OVERHEAT)){
			ammoCount = ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().shotsBeforeOverheat;
			initialAmmoCount = ammoCount;
		}
	}

	private void SetUpgradeLevel(int level){
		switch (type) {
			case WeaponType.BULLET:{
				bulletUpgrade = level;
				stats = WeaponInitializer.i.loadedData.bulletWeapons[bulletUpgrade];
				rof = stats.baseRateOfFire * (rofpercent / 100f);
				break;
			}
			case WeaponType.MISSILE:{
				missileUpgrade = level;
				stats = WeaponInitializer.i.loadedData.missileWeapons[missileUpgrade].Copy();
				rof = stats.baseRateOfFire * (rofpercent / 100f);
				ammoCount = (int)stats.overheatTime;
				numMissiles = stats.baseNumProjectiles;
				break;
			}
			case WeaponType.ENERGY:{
				laserUpgrade = level;
				stats = WeaponInitializer.i.loadedData.energyWeapons[laserUpgrade];
				rof = stats.baseRateOfFire * (rofpercent / 100f);
				break;
			}
			default:
				break;
		}
	}

	private void SetDefaultValues(bool hasUpgrade){
		nextFire = Time.time; //to fire now
		//set all weapons to level 1 if nothing previously loaded
		if(!hasUpgrade){
			bulletTypeLevel = 1;
			missileTypeLevel = 1;
			EnergyTypeLevel = 1;
		}
	}

	private void SetBulletPrefabs(){
		//null the nothing prefab
		shot[0] = null;
		LoadBulletPrefabs();
		LoadMissilePrefabs();
		LoadLaserPrefab();
	}

	private void LoadMissilePrefabs(){
		switch(missileUpgrade){
		case 0: //missile default
			shot[2] = Global.theme+"_MissilesDefault";
			break;
		case 1: //shotgun missile
			shot[2] = Global.theme+"_MissilesCluster";
			break;
		case 2: //cannon missile
			shot[2] = Global.theme+"_MissilesIncendiary";
			break;
		case 3: //HOMING
			shot[2] = Global.theme+"_MissilesGuided";
			break;
		default:
			break;
		}
	}

	private void LoadBulletPrefabs(){
		switch(bulletUpgrade){
		case 0: //bullet default
			shot[1] = Global.theme+"_BulletDefault";
			break;
		case 1: //shotgun missile
			shot[1] = Global.theme+"_BulletFlack";
			break;
		case 2: //cannon missile
			shot[1] = Global.theme+"_BulletHot";
			break;
		case 3: //ARMOR PIERCE
			shot[1] = Global.theme+"_BulletHigh Impact";
			break;
		default:
			break;
		}
	}

	private void LoadLaserPrefab(){
		switch(laserUpgrade){
			case 0: //Lazer beam
				shot[3] = Global.theme+"_LaserBeam";
				break;
			case 1: //Prism
				shot[3] = Global.theme+"_PrismBullet";
				break;
			case 2: //Electrical
				shot[3] = Global.theme+"_ElectricalLaser";
				break;
			case 3: //Charge Laser
				shot[3] = Global.theme+"_ChargeLaser";
				break;
			default:
				break;
		}
	}

	public void SwapWeapons(WeaponType newType){
		
		DisableLasers();

		//change to new weapon type
		type = newType;

		if(!GameController.expandedLoad){
			//reset default values.
			SetDefaultValues(false);
		}
	}

	private void DisableLasers(){
		GameObject[] lasers = GameObject.FindGameObjectsWithTag("Laser");
		foreach (GameObject laser in lasers) {
			ObjectPool.instance.PoolObject(laser);
		}
	}

	public void IncreaseWeaponLevel(){
		switch(type){
		case WeaponType.BULLET:
			//playyer has bullets. increment the bullet level
			IncreaseBulletLevel();
		break;
		case WeaponType.MISSILE:
			//playyer has Missiles. increment the Missile level
			IncreaseMissileLevel();
			break;
		case WeaponType.ENERGY:
			//playyer has Energy. increment the Energy level
			IncreaseEnergyLevel();
			break;
		default:
			break;
		}

	}

	public int getWeaponLevel(){
		int level = 0;
		switch(type){
			case WeaponType.BULLET:
					level = bulletTypeLevel;
				break;
			case WeaponType.MISSILE:
					level = missileTypeLevel;
				break;
			case WeaponType.ENERGY:
					level = EnergyTypeLevel;
				break;
			default:
				break;
		}
		return level;
	}

	private void IncreaseMissileLevel(){
		//increase the type of weapon
		missileTypeLevel++ ;

		//make sure cannot go higher than max level
		if(missileTypeLevel >= maxWeaponLevel)
			missileTypeLevel = maxWeaponLevel;

		//determine missile upgrade.
		switch(missileUpgrade){
		case 0://standard
			if(missileTypeLevel == 3){
				//increase num missiles to 3
				numMissiles = 3;
				//increase ammo amount
				stats.overheatTime += stats.missileClipSizeIncrease;
			}
			if(missileTypeLevel == 5){
				//increase missiles to 4
				numMissiles = 4;
				//increase ammo amount
				stats.overheatTime += stats.missileClipSizeIncrease;
			}

			break;
		case 1: //shotgun - cluster missiles
			if(missileTypeLevel == 3){
				//increase num missiles to 3
				numMissiles = 3;
				//increase ammo amount
				stats.overheatTime += stats.missileClipSizeIncrease;
			}
			if(missileTypeLevel == 5){
				//increase missiles to 4
				numMissiles = 4;
				//increase ammo amount
				stats.overheatTime += stats.missileClipSizeIncrease;
			}
			break;
		case 3: //Heatseeking
			if(missileTypeLevel == 4){
				//increase num missiles to 2
				numMissiles = 2;
				//increase ammo amount
				stats.overheatTime += stats.missileClipSizeIncrease;
			}
			break;
		default:
			break;
		}
	}

	private void IncreaseEnergyLevel(){
		//increase the type of weapon
		EnergyTypeLevel++ ;

		//make sure cannot go higher than max level
		if(EnergyTypeLevel >= maxWeaponLevel)
			EnergyTypeLevel = maxWeaponLevel;

		DeleteLasers();
	}

	private void IncreaseBulletLevel(){
		//increase the Bullet level
		bulletTypeLevel++;

		//make sure cannot go higher than max level
		if(bulletTypeLevel >= maxWeaponLevel)
			bulletTypeLevel = maxWeaponLevel;
	}

	public void FireWeapon(int slot){
		//objective earned when out of ammo on an OUT_OF_AMMO objective
		if(ammoCount <= 0 && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.OUT_OF_AMMO)){
			ObjectiveManager.i.ObjectiveEarned();
		}

		//Check if weapons locked. return if so.
		if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.AMMO_LIMIT) && ammoCount <= 0){
			return;
		}

		if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DISABLE_WEAPON) && !robs && playerIndex == 0){
			return;
		}

		switch (type) {
			case WeaponType.BULLET:
				FireBulletWeapon(slot);
				break;
			case WeaponType.MISSILE:
				if(ammoCount > 0){ //good to fire
					FireMissileWeapon(slot);
				}
				break;
			case WeaponType.ENERGY:
				FireEnergyWeapon(slot);
				break;
			case WeaponType.BOMB:
				DropBomb();
				break;
		}
	}

	private void DropBomb(){
		//killers and weapon killers
		GameObject[] enemies = EnemyManager.Instance.enemies.ToArray();
		foreach (GameObject enemy in enemies) {
			float[] damage = new float[3];
			damage[0] = playerIndex; //player index
			damage[1] = Global.CalculateDamage(bombDamage,enemy.transform); //damage / dmg
			damage[2] = (int)WeaponType.BOMB;

			enemy.SendMessage("TakeDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void FireBulletWeapon(int slot){
		// check if enough time has passed since last time you fired
		if(Time.time > nextFire){
			nextFire = Time.time + (rof + stats.additionalRateOfFire * (bulletTypeLevel) * ((100f+GameController.playerRateOfFireMod)/100));
			ammoCount--;
			GameObject bullet;
			if(Random.Range(0,100) < GameController.playerShotSkipMod){ //chance to be skipped
				nextFire += 5;
				return; //skip shot
			}

			if(PlayerManager.Instance.players[0] != null)
				PlayerManager.Instance.players[0].GetComponent<Plane>().PlayFireSound(type,bulletUpgrade, volume);

			//shoot based on upgrade
			switch(bulletUpgrade){
				case 0: //bullet default
					//one shot at a time
					//create bullet

					bullet = ObjectPool.instance.GetObjectForType(shot[1], false, shotSpawn[0].position, shotSpawn[0].rotation);
					bullet.GetComponent<PlayerBullet>().Init(
						playerIndex, 
						(stats.baseDamage + stats.additionalDamage * bulletTypeLevel)*damagePct, //damage
						stats.critChance,
						bulletUpgrade, 
						type,
						stats.bulletSpeed, 
						stats.baseSecondaryDamage*damagePct, 
						stats.areaOfEffectRadius,
						stats.areaDuration,
						stats.projectileLifespan+GameController.screenVision+RangeBonus,
						1);
					break;
				case 1: //bullet shotgun
					//2 shots at a time

					shotCount++;
					//create shot bullets
					if(shotCount%2 == 0){
						bullet = ObjectPool.instance.GetObjectForType(shot[1], false, shotSpawn[2].position, shotSpawn[2].rotation);
					} else {
						bullet = ObjectPool.instance.GetObjectForType(shot[1], false, shotSpawn[3].position, shotSpawn[3].rotation);
					}
					bullet.GetComponent<PlayerBullet>().Init(
						playerIndex, 
						(stats.baseDamage + stats.additionalDamage * bulletTypeLevel)*damagePct, //damage
						stats.critChance,
						bulletUpgrade, 
						type,
						stats.bulletSpeed, 
						(stats.baseSecondaryDamage + stats.additionalSecondaryDamage * bulletTypeLevel)*damagePct,
						stats.areaOfEffectRadius,
						stats.areaDuration,
						stats.projectileLifespan+GameController.screenVision+RangeBonus,
						1);
					break;
				case 2: //bullet cannon
					//3-4-5-6 shots at a time
					//create bullet
					bullet = ObjectPool.instance.GetObjectForType(shot[1], false, shotSpawn[0].position, shotSpawn[0].rotation);
					bullet.GetComponent<PlayerBullet>().Init(
						playerIndex, 
						(stats.baseDamage + stats.additionalDamage * bulletTypeLevel)*damagePct, //damage
						stats.critChance,
						bulletUpgrade, 
						type,
						stats.bulletSpeed, 
						stats.baseSecondaryDamage*damagePct,
						stats.areaOfEffectRadius,
						stats.areaDuration + stats.additionalAreaDuration*bulletTypeLevel,
						stats.projectileLifespan+GameController.screenVision+RangeBonus,
						1);
					break;
				case 3: //bullet cannon
					//3-4-5-6 shots at a time
					//create bullet
					bullet = ObjectPool.instance.GetObjectForType(shot[1], false, shotSpawn[0].position, shotSpawn[0].rotation);
					bullet.GetComponent<PlayerBullet>().Init(
						playerIndex, 
						(stats.baseDamage + stats.additionalDamage * bulletTypeLevel)*damagePct, //damage
						stats.critChance,
						bulletUpgrade, 
						type,
						stats.bulletSpeed, 
						(stats.baseSecondaryDamage + stats.additionalSecondaryDamage * bulletTypeLevel)*damagePct,
						stats.areaOfEffectRadius,
						stats.areaDuration,
						stats.projectileLifespan+GameController.screenVision+RangeBonus,
						1);
					break;
				default:
					break;
			}
		}
	}

	private void FireMissileWeapon(int slot){
		// check if enough time has passed since last time you fired
		if(Time.time > nextFire){
			nextFire = Time.time + rof * ((100f+GameController.playerRateOfFireMod)/100);

			GameObject missile;
			if(Random.Range(0,100) < GameController.playerShotSkipMod){ //chance to be skipped
				nextFire += 5;
				return; //skip shot
			}

			PlayerManager.Instance.players[0].GetComponent<Plane>().PlayFireSound(type,missileUpgrade, volume);
			//shoot based on upgrade
			switch(missileUpgrade){
				case 0: //missile default (2 missiles out)
				//create missiles
					for (int i = 1; i <= Mathf.Ceil(numMissiles/2); i++)
					{
						missile = ObjectPool.instance.GetObjectForType(shot[2], false, shotSpawn[3].position, shotSpawn[3].rotation); //Warp missiles to hardpoint positions
						missile.GetComponent<PlayerMissile>().Init(
							playerIndex, 
							(stats.baseDamage)*damagePct, //damage
							stats.critChance,
							missileUpgrade,
							type,
							stats.bulletSpeed, 
							(stats.baseSecondaryDamage)*damagePct, 
							stats.areaOfEffectRadius, 
							stats.areaDuration,
							(stats.projectileLifespan+GameController.screenVision+RangeBonus),
							i,
							shotSpawn[3]); //loop i = move 1, 0 = nome, -1 = other direction
							ammoCount--;
						if (ammoCount <= 0)
							break;

						if(numMissiles %2 == 0 || i < Mathf.Ceil(numMissiles/2)){
							missile = ObjectPool.instance.GetObjectForType(shot[2], false, shotSpawn[2].position, shotSpawn[2].rotation); //Warp missiles to hardpoint positions	
							missile.GetComponent<PlayerMissile>().Init(
								playerIndex, 
								(stats.baseDamage)*damagePct, //damage
								stats.critChance,
								missileUpgrade,
								type,
								stats.bulletSpeed, 
								(stats.baseSecondaryDamage)*damagePct, 
								stats.areaOfEffectRadius, 
								stats.areaDuration,
								(stats.projectileLifespan+GameController.screenVision+RangeBonus),
								-i,
								shotSpawn[2]); //loop i = move 1, 0 = nome, -1 = other direction
								ammoCount--;
							}
					}
					break;
				case 1: //missile shotgun (3 <4  missiles out)
				//create missiles
					for (int i = 1; i <= Mathf.Ceil(numMissiles/2); i++)
					{
						missile = ObjectPool.instance.GetObjectForType(shot[2], false, shotSpawn[1].position, shotSpawn[1].rotation); //Warp missiles to hardpoint positions
						missile.GetComponent<PlayerMissile>().Init(
						playerIndex, 
						(stats.baseDamage + stats.additionalDamage * missileTypeLevel)*damagePct, //damage
						stats.critChance,
						missileUpgrade,
						type,
						stats.bulletSpeed, 
						(stats.baseSecondaryDamage)*damagePct, 
						stats.areaOfEffectRadius, 
						stats.areaDuration,
						(stats.projectileLifespan+GameController.screenVision+RangeBonus),
						i,
						shotSpawn[1]); //loop i = move 1, 0 = nome, -1 = other direction
						ammoCount--;
						
						if(numMissiles %2 == 0 || i < Mathf.Ceil(numMissiles/2)){
							missile = ObjectPool.instance.GetObjectForType(shot[2], false, shotSpawn[1].position, shotSpawn[1].rotation); //Warp missiles to hardpoint positions	
							missile.GetComponent<PlayerMissile>().Init(
								playerIndex, 
								(stats.baseDamage + stats.additionalDamage * missileTypeLevel)*damagePct, //damage
								stats.critChance,
								missileUpgrade,
								type,
								stats.bulletSpeed, 
								(stats.baseSecondaryDamage)*damagePct, 
								stats.areaOfEffectRadius, 
								stats.areaDuration,
								(stats.projectileLifespan+GameController.screenVision+RangeBonus),
								-i,
								shotSpawn[1]); //loop i = move 1, 0 = nome, -1 = other direction
								ammoCount--;
						}
					}
					break;
				case 2: //missile cannon (1 missile out)
				//create missiles
					for (int i = 1; i <= Mathf.Ceil(numMissiles/2); i++)
					{
						missile = ObjectPool.instance.GetObjectForType(shot[2], false, shotSpawn[1].position, shotSpawn[1].rotation); //Warp missiles to hardpoint positions
						missile.GetComponent<PlayerMissile>().Init(
						playerIndex, 
						(stats.baseDamage + stats.additionalDamage * missileTypeLevel)*damagePct, //damage
						stats.critChance,
						missileUpgrade,
						type,
						stats.bulletSpeed, 
						(stats.baseSecondaryDamage + stats.additionalSecondaryDamage * missileTypeLevel)*damagePct, 
						stats.areaOfEffectRadius, 
						stats.areaDuration,
						(stats.projectileLifespan+GameController.screenVision+RangeBonus),
						1,
						shotSpawn[1]); //loop i = move 1, 0 = nome, -1 = other direction
						ammoCount--;
						
						if(numMissiles %2 == 0 || i < Mathf.Ceil(numMissiles/2)){
							missile = ObjectPool.instance.GetObjectForType(shot[2], false, shotSpawn[1].position, shotSpawn[1].rotation); //Warp missiles to hardpoint positions	
							missile.GetComponent<PlayerMissile>().Init(
								playerIndex, 
								(stats.baseDamage + stats.additionalDamage * missileTypeLevel)*damagePct, //damage
								stats.critChance,
								missileUpgrade,
								type,
								stats.bulletSpeed, 
								(stats.baseSecondaryDamage + stats.additionalSecondaryDamage * missileTypeLevel)*damagePct, 
								stats.areaOfEffectRadius, 
								stats.areaDuration,
								(stats.projectileLifespan+GameController.screenVision+RangeBonus),
								-1,
								shotSpawn[1]); //loop i = move 1, 0 = nome, -1 = other direction
								ammoCount--;
						}
					}
					break;
				case 3: //missile heat seeking (3  missiles out)
				//create missiles
					for (int i = 1; i <= Mathf.Ceil(numMissiles/2); i++)
					{
						shotCount++;
						if(shotCount%2 == 0){ //2 missiles out for shotgun
							missile = ObjectPool.instance.GetObjectForType(shot[2], false, shotSpawn[3].position, shotSpawn[3].rotation); //Warp missiles to hardpoint positions
							missile.GetComponent<PlayerMissile>().Init(
								playerIndex, 
								(stats.baseDamage)*damagePct, //damage
								stats.critChance,
								missileUpgrade,
								type,
								stats.bulletSpeed, 
								(stats.baseSecondaryDamage + stats.additionalSecondaryDamage * missileTypeLevel)*damagePct, 
								stats.areaOfEffectRadius, 
								stats.areaDuration,
								(stats.projectileLifespan+GameController.screenVision+RangeBonus),
								i,
								shotSpawn[3]); //loop i = move 1, 0 = nome, -1 = other direction
								ammoCount--;
						} else {
							missile = ObjectPool.instance.GetObjectForType(shot[2], false, shotSpawn[2].position, shotSpawn[2].rotation); //Warp missiles to hardpoint positions	
							missile.GetComponent<PlayerMissile>().Init(
									playerIndex, 
									(stats.baseDamage)*damagePct, //damage
									stats.critChance,
									missileUpgrade,
									type,
									stats.bulletSpeed, 
									(stats.baseSecondaryDamage + stats.additionalSecondaryDamage * missileTypeLevel)*damagePct, 
									stats.areaOfEffectRadius, 
									stats.areaDuration,
									(stats.projectileLifespan+GameController.screenVision+RangeBonus),
									-i,
									shotSpawn[2]); //loop i = move 1, 0 = nome, -1 = other direction
									ammoCount--;
						}
					}
					break;
				default:
					break;
			}
		}
	}

		

	private void FireEnergyWeapon(int slot){
		//if the laser is not out currently
		if(laserBeam == null){ 
			if(Random.Range(0,100) < GameController.playerShotSkipMod){ //chance to be skipped
				nextFire += 5;
				return; //skip shot
			}
			//create laser based on upgrade
			switch(laserUpgrade){
				case 0: //Lazer std laser
					//to attach lasers to guns
					laserBeam = ObjectPool.instance.GetObjectForType(shot[3], false, shotSpawn[2].position, shotSpawn[2].rotation);
					laserBeam.transform.SetParent(shotSpawn[2]);
					laserBeam.GetComponent<LaserBeam>().Init(
						playerIndex, 
						(stats.baseDamage + stats.additionalDamage * EnergyTypeLevel)*damagePct, //damage
						true,
						false,
						EnergyTypeLevel, 
						stats.projectileLifespan+GameController.screenVision+RangeBonus);
					PlayerManager.Instance.players[0].GetComponent<Plane>().PlayFireSound(type, laserUpgrade, volume);

					laserBeam = ObjectPool.instance.GetObjectForType(shot[3], false, shotSpawn[3].position, shotSpawn[3].rotation);
					laserBeam.transform.SetParent(shotSpawn[3]);
					laserBeam.GetComponent<LaserBeam>().Init(
						playerIndex, 
						(stats.baseDamage + stats.additionalDamage * EnergyTypeLevel)*damagePct, //damage
						true,
						false,
						EnergyTypeLevel, 
						stats.projectileLifespan+GameController.screenVision+RangeBonus);
					break;
				case 1: //Prism std laser
					if(Time.time > nextFire){
						PlayerManager.Instance.players[0].GetComponent<Plane>().PlayFireSound(type, laserUpgrade, volume);
						nextFire = Time.time + rof;

						GameObject prism;
						//2 prism out
						shotCount++;
						//shoot based on timer
						if(shotCount%2 == 0){
							prism = ObjectPool.instance.GetObjectForType(shot[3], false, shotSpawn[2].position, shotSpawn[2].rotation);
						} else {
							prism = ObjectPool.instance.GetObjectForType(shot[3], false, shotSpawn[3].position, shotSpawn[3].rotation);
						}
						prism.GetComponent<PrismProjectile>().Init(
							playerIndex, 
							(stats.baseDamage)*damagePct, //damage
							stats.critChance,
							EnergyTypeLevel, 
							type,
							stats.bulletSpeed, 
							(stats.baseSecondaryDamage)*damagePct, 
							stats.areaOfEffectRadius,
							stats.areaDuration,
							(stats.projectileLifespan+GameController.screenVision+RangeBonus),
							0,
							shotSpawn[1]);	
					}
					break;
				case 2: //Electrical std laser
					PlayerManager.Instance.players[0].GetComponent<Plane>().PlayFireSound(type, laserUpgrade, volume);
					//2 + 4 strings
					GameObject[] targets = Global.FindEnemiesSortedByDistance(shotSpawn[0].gameObject);
					for (int i = 0; i < 2 + EnergyTypeLevel; i++)
					{
						//make sure array isnt too short for attempted access
						if(i < targets.Length && targets.Length != 0){
							//if the enemy close enough to hit
							if(targets[i] != null && Global.DetectIfEnemyIsInRange(shotSpawn[1].gameObject, targets[i], distance)){
								//spawn lasers choosing the target
								laserBeam = ObjectPool.instance.GetObjectForType(shot[3], false, shotSpawn[0].position, Quaternion.Euler(new Vector3 (0,Random.Range(0,360),0)));
								laserBeam.transform.SetParent(shotSpawn[0]);
                                laserBeam.GetComponent<ElectricalLaser>().Init(
									playerIndex, 
									i,
									(stats.baseDamage)*damagePct, //damage
									true,
									true,
									EnergyTypeLevel, 
									stats.projectileLifespan+GameController.screenVision*ContentManager.i.loadedData.robsElectricalRangeMultiplier+RangeBonus,
									targets[i].transform);
							} else { //not close enough 
								//spawn lasers with random heading
								laserBeam = ObjectPool.instance.GetObjectForType(shot[3], false, shotSpawn[0].position, Quaternion.Euler(new Vector3 (0,Random.Range(0,360),0)));
								laserBeam.transform.SetParent(shotSpawn[0]);
                                laserBeam.GetComponent<ElectricalLaser>().Init(
									playerIndex, 
									i,
									(stats.baseDamage)*damagePct, //damage
									true,
									true,
									EnergyTypeLevel, 
                                    stats.projectileLifespan + GameController.screenVision * ContentManager.i.loadedData.robsElectricalRangeMultiplier + RangeBonus);
							}
						} else { //no enemies close enough, spawn lasers with random heading
                            laserBeam = ObjectPool.instance.GetObjectForType(shot[3], false, shotSpawn[0].position, Quaternion.Euler(new Vector3(0, Random.Range(0f, 36f), 0)));
							laserBeam.transform.SetParent(shotSpawn[0]);
							laserBeam.GetComponent<ElectricalLaser>().Init(
								playerIndex, 
								i,
								(stats.baseDamage)*damagePct, //damage
								true,
								true,
								EnergyTypeLevel, 
								stats.projectileLifespan+GameController.screenVision*ContentManager.i.loadedData.robsElectricalRangeMultiplier+RangeBonus);
						}
					}
					break;
				case 3: //Particle beam std laser
				{
					PlayerManager.Instance.players[0].GetComponent<Plane>().PlayFireSound(type, laserUpgrade, volume);
					laserBeam = ObjectPool.instance.GetObjectForType(shot[3], false, shotSpawn[0].transform.parent.position + shotSpawn[0].transform.parent.forward * 1, shotSpawn[1].rotation);
					laserBeam.GetComponent<EnergyBall>().Init(
						playerIndex, 
						(stats.baseDamage)*damagePct, //damage
						stats.critChance,
						EnergyTypeLevel, 
						type,
						stats.bulletSpeed, 
						(stats.baseSecondaryDamage)*damagePct, 
						stats.areaOfEffectRadius, 
						stats.areaDuration,
						stats.projectileLifespan+GameController.screenVision+RangeBonus,
						0,
						shotSpawn[0]);
					GameObject triangle;
					for (int i = 0; i < 2; i++)
					{
					
						if(i %2 == 0){ 
							triangle = ObjectPool.instance.GetObjectForType("LaserTriangle", false, shotSpawn[3].position, shotSpawn[2].rotation);
							triangle.transform.SetParent(shotSpawn[3]);
							triangle.transform.LookAt(shotSpawn[0].transform.parent.position + shotSpawn[0].transform.parent.forward * 0.5f);
						} else {
							triangle = ObjectPool.instance.GetObjectForType("LaserTriangleL", false, shotSpawn[2].position, shotSpawn[2].rotation);
							triangle.transform.SetParent(shotSpawn[2]);
							triangle.transform.LookAt(shotSpawn[0].transform.parent.position + shotSpawn[0].transform.parent.forward * 0.5f);
						}
						triangle.GetComponent<LaserBeam>().Init(
							playerIndex, 
							0,
							false,
							false,
							EnergyTypeLevel, 
							4,
							shotSpawn[0].transform.parent);
					}

				}
					break;
			}
		}
	}

	public void DeleteLasers(){
		var lasers = GameObject.FindGameObjectsWithTag("Laser");
		foreach(GameObject laser in lasers){
			if(laser.GetComponent<LaserBeam>().playerIndex == playerIndex)
                ObjectPool.instance.PoolObject(laser);
		}
		laserBeam = null;
	}

	public GameObject GetLaser(){
		var lasers = GameObject.FindGameObjectsWithTag("Laser");
		//find child with source
		foreach(GameObject laser in lasers){
			if(laser.GetComponent<AudioSource>()){
				return laser;
			}
		}
		return null;
	}
}
