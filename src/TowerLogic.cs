/*
 * Runs one tower. Each physics step it checks its health, keeps its selection ring and
 * point-of-view camera in step with GameLogic's selected item, and then acts by _name: Lightning
 * strikes up to five targets, Health heals nearby towers, Radar launches fighters, and any other
 * tower turns its turret toward a target and fires the projectile kind named by its prefab. Repair
 * and upgrade methods charge GameLogic's money, add to spent and raise _value. ApplyDamage lowers
 * health and refreshes the health bar drawn in OnGUI. Once health is zero or below, the next
 * FixedUpdate destroys the tower.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class TowerLogic : MonoBehaviour {
	
	public GameLogic GameLogic;
	public string _name = string.Empty;
	public string _desc = string.Empty;
	public int _cost = 10; 
	/// <summary>
	/// Start copies these starting values into _health, _radius, _damage and _rate, and upgrades
	/// change only those copies.
	/// </summary>
	public int _starthealth = 100;
	public float _startradius = 5; 
	public float _startdamage = 5;
	public float _startrate = 5;
	public float _rotationSpeed = 20;
	public bool _movable = false;
	public GameObject _myTurret; 
	public Transform _myShootFrom; 
	public Transform _myProjectile; 
	private string _myProjectileName = string.Empty;
	public Transform _myTarget;
	/// <summary>
	/// Grows by every amount paid through addHealth, addRadius, addDamage and addRate.
	/// </summary>
	public int _value = 10;
	public int _health = 100; 
	public float _radius = 5; 
	public float _damage = 1;
	/// <summary>
	/// Seconds that must build up in shootCounter, or in healthCounter for the Health tower, before
	/// the next shot or heal. A smaller value means faster firing.
	/// </summary>
	public float _rate = 1; 
	public int _kills = 0;
	public int _shots = 0;
	/// <summary>
	/// Each upgrade kind reads its price at its pointer and then advances the pointer, so the nth
	/// upgrade costs the nth entry. A pointer equal to the array length makes the next call throw.
	/// </summary>
	public int[] radiusCosts;
	public int radiusInc = 2; 
	public int radiusPointer = 0;
	public int[] damageCosts; 
	public int damageInc = 3;
	public int damagePointer = 0; 
	public int[] rateCosts; 
	public float rateInc = 0.1f; 
	public int ratePointer = 0;
	/// <summary>
	/// A mask of -1 sets every layer bit, so by default the overlap searches see all colliders.
	/// </summary>
	public LayerMask targetMask = -1;
	
	private float shootCounter = 0;
	private float healthCounter = 0;
	public Transform radius_object;
	public Transform mzBlast;
	public Transform myScorch;
	public Transform myScorchParent;
	public int towerNum = 0;
	public AudioClip myShootAudio;
	/// <summary>
	/// Filled by activeTargets with up to five distinct target transforms.
	/// </summary>
	public Array lightningTargets = new Array();
	private Vector3 myScreenPos;
	public GameObject mySelection;
	public Texture2D[] myHealthImages;
	/// <summary>
	/// Index into myHealthImages. It is health in tenths minus one, so full health gives 9.
	/// </summary>
	public int myHealthValue = 0;
	public Transform myBigExplosion;
	public ParticleEmitter mySmoke;
	public Transform myFighter;
	/// <summary>
	/// Set to (10 - myHealthValue) * 0.1 + 0.2. Full health gives 0.3, so the bar grows more opaque
	/// as health falls.
	/// </summary>
	float myHealthAlpha = 0;
	/// <summary>
	/// Rounded camera zoom captured once in Start. It is compared against the live zoom to decide
	/// when the screen position must be recomputed.
	/// </summary>
	int levelZoom = 0;
	
	Transform povCamera;
	
	public void Start () {
		if(GameObject.Find("_GameLogic")) {
			// All of Start's setup depends on finding _GameLogic. Without it no stats are copied
			// and nothing else is initialised.
			GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
		
			// find a camera to drop into
			povCamera = GameObject.FindWithTag("pov_camera").transform;
			levelZoom = (int)Camera.main.orthographicSize;

			_damage = _startdamage;
			_radius = _startradius;
			_rate = _startrate;
			_health = _starthealth;
			
			// alter the visual radius object
			if(radius_object) {
				// The ring scales with the radius. For example, a radius of 5 gives a scale of
				// about 0.85.
				radius_object.localScale = new Vector3((_radius / 5.9f), (_radius / 5.9f), (_radius / 5.9f));
				radius_object.gameObject.active = false;
			}
			// initialize my hud
			myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
			// With _health equal to _starthealth this gives round(10) - 1 = 9.
			myHealthValue = (int)(Mathf.Round(UnityBuiltins.parseFloat(_health) / UnityBuiltins.parseFloat(_starthealth) * 10) - 1);
			myHealthAlpha = (10 - UnityBuiltins.parseFloat(myHealthValue)) * 0.1f + 0.2f;
			
			// The prefab's name is cached because FixedUpdate's switch picks the projectile setup
			// by it.
			if(_myProjectile) _myProjectileName = _myProjectile.transform.name;
			
			// turn off my selection thingy initialy
			mySelection.active = false;
			// grab the scorch parent and transform
			myScorchParent = GameObject.Find("_ScorchElements").transform;
		}
	}
	
	public void OnGUI() {
		if(!GameLogic.gameOver) {
			// apply a transparancy value based on health
			Color myColor = GUI.color;
			myColor.a = myHealthAlpha;
			GUI.color = myColor;
			// GUI rectangles measure y from the top, while screen points measure it from the
			// bottom, hence Screen.height minus y. The bar is 16 by 4 pixels, centred 12 pixels
			// below the tower.
			GUI.DrawTexture(new Rect(myScreenPos.x - 8, Screen.height - myScreenPos.y + (12), 16, 4), myHealthImages[myHealthValue]);
		}
	}
	
	public void FixedUpdate () {
		if(!GameLogic.gameOver) {
			// Death is handled here rather than in ApplyDamage, so slaughter only needs to push
			// health below zero.
			if(_health <= 0) {
				// release the pov camera if it sits on this tower
				if(transform == GameLogic.mySelectedItem) povCamera.parent = null;
				GameLogic.numTowers--;
				// leave a scorch mark
				var myDecal = (Transform)Instantiate(myScorch, transform.position, Quaternion.identity);
				Vector3 decalPos = myDecal.position;
				// Lifts the decal just above ground level so it stays visible.
				decalPos.y = 0.02f;
				myDecal.position = decalPos;
				Vector3 decalAngles = myDecal.transform.localEulerAngles;
				// Random yaw keeps neighbouring scorch marks from looking identical.
				decalAngles.y = Random.Range(0, 359);
				myDecal.transform.localEulerAngles = decalAngles;
				myDecal.parent = myScorchParent;
				// add a big explosion
				Instantiate(myBigExplosion, transform.position, Quaternion.identity);
				Destroy(gameObject);
			}else
			{
				// increment our shot counter
				shootCounter += Time.deltaTime;
				
				// Once the zoom differs from levelZoom, this recomputes the position on every
				// step, because levelZoom is never updated.
				if(Mathf.Round(Camera.main.orthographicSize) != levelZoom) myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
				
				// The radius ring and selection marker are shown only while this tower is the
				// selected item.
				if(transform == GameLogic.mySelectedItem) {
					if(radius_object && !radius_object.gameObject.active) radius_object.gameObject.active = true;
					mySelection.active = true;
				}else if(transform != GameLogic.mySelectedItem) {
					if(radius_object && radius_object.gameObject.active) radius_object.gameObject.active = false;
					mySelection.active = false;
				}
				
				// The camera is reparented only when it is not already on the shooter, so the
				// reset below runs once per selection.
				if(transform == GameLogic.mySelectedItem && povCamera.parent != _myShootFrom) {
					// add the pov camera to the shooter
					povCamera.parent = _myShootFrom;
					
					// set the pov camera to position and rotation
					Vector3 camPos = povCamera.localPosition;
					camPos.x = 0;
					camPos.y = 0;
					camPos.z = 0;
					povCamera.localPosition = camPos;
					Quaternion camRot = povCamera.localRotation;
					camRot.x = 0;
					camRot.y = 0;
					camRot.z = 0;
					povCamera.localRotation = camRot;
					
					// Lightning moves the camera 0.5 forward, and every other tower lifts it 0.2.
					if(_name == "Lightning") {
						camPos = povCamera.localPosition;
						camPos.z = 0.5f;
						povCamera.localPosition = camPos;
					}else
					{	// move up the shooter
						camPos = povCamera.localPosition;
						camPos.y = 0.2f;
						povCamera.localPosition = camPos;
					}
				}else if(transform != GameLogic.mySelectedItem && povCamera.parent == _myShootFrom) {
					// remove the camera from the selected item
					povCamera.parent = null;
					// This branch runs only while the camera still hangs on this tower's shooter,
					// so other towers leave it alone.
					povCamera.position = Vector3.zero;
				}
				
				// check what to do for this tower.. lightning has multiple targets
				if(_name == "Lightning") {
					// deal with lightning logic
					if(canShoot() && activeTargets()) {
						// Each gathered target gets its own bolt, muzzle flash and counted shot,
						// with the turret turned to face it first.
						for(var i = 0; i < lightningTargets.Count; i++) {
							_myTurret.transform.LookAt((Transform)lightningTargets[i]);
							var myShot = (Transform)Instantiate(_myProjectile, _myShootFrom.position, _myShootFrom.rotation);
							myShot.name = _name + "'s lightning";
							var myLightning = (LightningLogic)myShot.GetComponent("LightningLogic");
							myLightning.myDamage = _damage;
							myLightning.myTarget = (Transform)lightningTargets[i];
							myLightning.myRadius = _radius;
							myLightning.myShootFrom = _myShootFrom;
							myLightning.myOwner = (TowerLogic)GetComponent("TowerLogic");
							if(mzBlast) Instantiate(mzBlast, _myShootFrom.position, _myTurret.transform.rotation);
							_shots++;
						}	
					}
				}else if(_name == "Health") {
					// deal with health logic
					if(canHealth()) healTowers(4);
				}else if(_name == "Radar") {
					// deal with the fighter logic
					if(_myTurret) _myTurret.transform.Rotate(Vector3.up * Time.deltaTime * 25);
					// canShoot resets the counter when it fires, so a wave launches at most once
					// per _rate seconds.
					if(canShoot()) StartCoroutine(launchFighter());
				}else if(activeTarget())
				{
					// lock onto target
					var relativePos = _myTarget.position - _myTurret.transform.position;
					// Fixed height of the aim vector, so the turret aims along the ground rather
					// than at each target's own height.
					relativePos.y = 0.3f;
					var rotation = Quaternion.LookRotation(relativePos);
					// Multiplying by _rotationSpeed makes the turret close a fraction of the gap
					// each step, so faster turrets settle sooner.
					_myTurret.transform.rotation = Quaternion.Lerp(_myTurret.transform.rotation, rotation, Time.deltaTime * _rotationSpeed);
					
					var _targetAngle = Quaternion.Angle(_myTurret.transform.rotation, rotation);
					// canShoot is only evaluated once the turret is within 3 degrees. The timer
					// keeps accumulating while the turret turns, and the shot fires as soon as it
					// lines up.
					if(_targetAngle < 3 && canShoot()) {
						GameLogic.shotsfired++;
						var myShot = (Transform)Instantiate(_myProjectile, _myShootFrom.position, _myShootFrom.rotation);
						// The cached prefab name selects which logic component is filled in.
						// Missiles also receive the target mask.
						switch(_myProjectileName) {
							case "missile":
								myShot.name = _name + "'s missile";
								var myMissile = (MissileLogic)myShot.GetComponent("MissileLogic");
								myMissile.myRadius = _radius; myMissile.myLayerMask = targetMask; myMissile.myDamage = _damage; myMissile.myTarget = _myTarget; myMissile.myOwner = (TowerLogic)GetComponent("TowerLogic");
								break;
							case "laser":
								myShot.name = _name + "'s laser";
								var myLaser = (LaserLogic)myShot.GetComponent("LaserLogic");
								myLaser.myDamage = _damage; myLaser.myTarget = _myTarget; myLaser.myRadius = _radius; myLaser.myShootFrom = _myShootFrom; myLaser.myOwner = (TowerLogic)GetComponent("TowerLogic");
								break;
							case "flame":
								myShot.name = _name + "'s flame";
								var myFlame = (FlameLogic)myShot.GetComponent("FlameLogic");
								myFlame.myDamage = _damage; myFlame.myTarget = _myTarget; myFlame.myRadius = _radius; myFlame.myShootFrom = _myShootFrom; myFlame.myOwner = (TowerLogic)GetComponent("TowerLogic");
								// The flame is parented to the muzzle so it follows the turret.
								myShot.parent = _myShootFrom;
								break;
							case "bullet":
								myShot.name = _name + "'s bullet";
								var myBullet = (ProjectileLogic)myShot.GetComponent("ProjectileLogic");
								myBullet.myDamage = _damage; myBullet.myOwner = (TowerLogic)GetComponent("TowerLogic");
								// Stops the bullet from hitting the tower that fired it.
								Physics.IgnoreCollision(myShot.collider, transform.collider);
								break;
							case "shell":
								myShot.name = _name + "'s shell";
								var myShell = (ProjectileLogic)myShot.GetComponent("ProjectileLogic");
								myShell.myDamage = _damage; myShell.myOwner = (TowerLogic)GetComponent("TowerLogic");
								Physics.IgnoreCollision(myShot.collider, transform.collider);
								break;
						}
						if(myShootAudio && GameManager.instance.can_sfx()) {
							audio.clip = myShootAudio; audio.Play();
						}
						if(mzBlast) Instantiate(mzBlast, _myShootFrom.position, _myTurret.transform.rotation);
						_shots++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Counts every repair and upgrade in GameLogic, including the free heals from addHealthRadar.
	/// </summary>
	public void addUpgrade (int amt) {
		GameLogic.numUpgrades++;
		GameLogic.numUpgradesD += amt;
	}
	
	/// <summary>
	/// Paid repair: charges amt and restores full health. That sets myHealthValue to 9 and stops
	/// the smoke.
	/// </summary>
	public void addHealth (int amt) {
		GameLogic.spent += amt; GameLogic.money -= amt;
		addUpgrade(amt);

		_value += amt;
		_health = _starthealth;
		myHealthValue = (int)(Mathf.Round(UnityBuiltins.parseFloat(_health) / UnityBuiltins.parseFloat(_starthealth) * 10) - 1);
		if(mySmoke.emit) mySmoke.emit = false;
		
		myHealthAlpha = (10 - UnityBuiltins.parseFloat(myHealthValue)) * 0.1f + 0.2f;
	}
	
	/// <summary>
	/// Free heal from a Health tower. It is clamped to _starthealth; for example, 95/100 plus 10
	/// stops at 100.
	/// </summary>
	public void addHealthRadar (int amt) {
		_health += amt;
		addUpgrade(amt);
		if(_health > _starthealth) _health = _starthealth;
		myHealthValue = (int)(Mathf.Round(UnityBuiltins.parseFloat(_health) / UnityBuiltins.parseFloat(_starthealth) * 10) - 1);
		// Values below 1 are forced to 0, keeping the image index from going negative.
		if(myHealthValue < 1) myHealthValue = 0;
		if(mySmoke.emit) mySmoke.emit = false;
		myHealthAlpha = (10 - UnityBuiltins.parseFloat(myHealthValue)) * 0.1f + 0.2f;
	}
	
	public void addRadius () {
		// The price is read before radiusPointer advances, so this upgrade pays the current entry.
		GameLogic.spent += radiusCosts[radiusPointer]; GameLogic.money -= radiusCosts[radiusPointer]; _value += radiusCosts[radiusPointer];
		addUpgrade(radiusCosts[radiusPointer]);
		
		radiusPointer++;
		_radius += radiusInc;
		// Keeps the ring matching the new radius, using the same scale as Start.
		radius_object.localScale = new Vector3((_radius / 5.9f), (_radius / 5.9f), (_radius / 5.9f));
	}
	
	public void addDamage () {
		GameLogic.spent += damageCosts[damagePointer]; GameLogic.money -= damageCosts[damagePointer]; _value += damageCosts[damagePointer];
		addUpgrade(damageCosts[damagePointer]);

		damagePointer++;
		_damage += damageInc;
	}
	
	public void addRate () {
		GameLogic.spent += rateCosts[ratePointer]; GameLogic.money -= rateCosts[ratePointer]; _value += rateCosts[ratePointer];
		addUpgrade(rateCosts[ratePointer]);

		ratePointer++;
		// Lowering _rate shortens the wait. For example, 1 becomes 0.9 seconds with the default
		// rateInc.
		_rate -= rateInc;
	}
	
	/// <summary>
	/// Does not advance shootCounter itself; FixedUpdate does that. A true result restarts the wait
	/// from zero.
	/// </summary>
	public bool canShoot () {
		if(shootCounter < _rate) {
			return false;
		}else
		{
			shootCounter = 0;
			return true;
		}
	}
	
	public bool activeTarget () {
		var myDist = 9999.0f;
		Transform myTarget = null;
		// The current target is kept while it stays within _radius of the turret, avoiding a new
		// overlap search.
		if(_myTarget && Vector3.Distance(_myTarget.position, _myTurret.transform.position) < _radius) return true;
		
		// Otherwise it picks the nearest collider to the tower. The 9999 start lets any hit in
		// range win.
		var targetList = Physics.OverlapSphere(transform.position, _radius, targetMask.value);
		for(var i = 0; i < targetList.Length; i++)
		{
			var dist = Vector3.Distance(targetList[i].transform.position, transform.position);
			if(dist < myDist)
			{
				myDist = dist;
				myTarget = targetList[i].transform;
			}
		}
		
		if(myTarget) {
			_myTarget = myTarget;
			return true;
		}else
		return false;
		
	}
	
	/// <summary>
	/// Gathers at most five distinct transforms from one overlap search. When nothing is in range,
	/// the old list is left as it is and false is returned.
	/// </summary>
	public bool activeTargets () {
		var targetList = Physics.OverlapSphere(transform.position, _radius, targetMask.value);
		
		if(targetList.Length > 0) {
			lightningTargets.Clear();
			var myCount = 0;
			for(var i = 0; i < targetList.Length; i++) {
				// Once five are stored, the loop stops scanning the remaining colliders.
				if(myCount < 5) {
					var myUnique = true;
					for(var j = 0; j < lightningTargets.Count; j++) {
						if(lightningTargets[j] == (object)targetList[i].transform) myUnique = false;
					}
					if(myUnique) {
						lightningTargets.Add(targetList[i].transform);
						myCount++;
					}
				}else { break; }
			}
			if(lightningTargets.Count > 0) return true; else return false;
		}else
		return false;
		
	}
	
	/// <summary>
	/// Picks a random fighterLaunch point and sends three fighters 0.45 seconds apart. Each is 0.9
	/// lower than the one before, numbered 0 to 2, and given a forward speed of 20.
	/// </summary>
	public IEnumerator launchFighter () {
		var fighterLaunch = GameObject.FindGameObjectsWithTag("fighterLaunch");
		if(fighterLaunch.Length > 0)
		{
			if(GameManager.instance.can_sfx()) audio.Play();
			// The int overload of Random.Range excludes its upper bound, so any launch point can
			// be picked.
			var myStart = fighterLaunch[Random.Range(0, fighterLaunch.Length)].transform.position;
			// Aims at the world's vertical axis at the launch height, so fighters fly level toward
			// the centre.
			var myDir =  new Vector3(0, myStart.y, 0) - myStart;
			var myDirR = Quaternion.LookRotation(myDir);
			
			for(var i = 0; i < 3; i++) {
				var myFighter = (Transform)Instantiate(this.myFighter, myStart, myDirR);
				var myFighterLogic = (FighterLogic)myFighter.gameObject.GetComponent("FighterLogic");
				myFighterLogic.myFighterNum = i;
				myStart.y -= 0.9f;
				myFighter.rigidbody.velocity = myFighter.transform.forward * 20;
				yield return new WaitForSeconds(0.45f);
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Unlike canShoot, this advances its own counter, so it must be called every step to build up
	/// time.
	/// </summary>
	public bool canHealth() {
		if(healthCounter < _rate) {
			healthCounter += Time.deltaTime;
			return false;
		}else
		{
			healthCounter = 0;
			return true;
		}
	}
	
	/// <summary>
	/// The search reaches one unit past _radius. Each damaged tower found gets the smaller of amt
	/// and its missing health, plus a visual health shot.
	/// </summary>
	public void healTowers (int amt) {
		var targetList = Physics.OverlapSphere(transform.position, _radius + 1, targetMask.value);
		for(var i = 0; i < targetList.Length; i++) {
			var targetTower = (TowerLogic)targetList[i].gameObject.GetComponent("TowerLogic");
			
			if(targetTower._health < targetTower._starthealth) {
				if(targetTower._starthealth - targetTower._health > amt) targetTower.addHealthRadar(amt); else targetTower.addHealthRadar(targetTower._starthealth - targetTower._health);
				
				var myShot = (Transform)Instantiate(_myProjectile, _myShootFrom.position, Quaternion.identity);
				myShot.name = _name + "'s health";
				if(myShootAudio && GameManager.instance.can_sfx()) {
					audio.clip = myShootAudio; audio.Play();
				}
				var myHealth = (HealthLogic)myShot.GetComponent("HealthLogic");
				myHealth.myShootFrom = _myShootFrom; 
				myHealth.myTarget = targetList[i].gameObject.transform; 
				myHealth.myOwner = (TowerLogic)GetComponent("TowerLogic");
			}
		}
	}
	
	/// <summary>
	/// For example, 37/100 gives round(3.7) - 1 = 3. That is below 5, so smoke starts, and the
	/// alpha becomes 0.9.
	/// </summary>
	public void ApplyDamage (int damage) {
		_health -= damage;
		myHealthValue = (int)(Mathf.Round(UnityBuiltins.parseFloat(_health) / UnityBuiltins.parseFloat(_starthealth) * 10) - 1);
		if(myHealthValue < 5 && !mySmoke.emit) mySmoke.emit = true;
		
		if(myHealthValue < 1) myHealthValue = 0;
		myHealthAlpha = (10 - UnityBuiltins.parseFloat(myHealthValue)) * 0.1f + 0.2f;
	}
	
	/// <summary>
	/// Charges amt and sets health to -1, so the next FixedUpdate scorches and destroys the tower.
	/// The camera is detached first.
	/// </summary>
	public void slaughter (int amt) {
		// move the camera away..
		povCamera.parent = null;
		
		GameLogic.spent += amt; GameLogic.money -= amt;
		_health = -1;
	}
}
