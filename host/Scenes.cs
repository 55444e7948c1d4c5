/*
 * Registers two scene builders with the engine and builds each scene entirely in code: scene 0 is
 * the hangar with its camera, ship, doors, menu, camera viewpoints and music, and scene 1 is the
 * level with game values, audio, a camera, controllers, the overlay, play-field triggers and every
 * spawnable enemy. Small helpers create named objects placed relative to a parent and add
 * renderers, trigger boxes and marker points. Other helpers turn finished hierarchies into
 * prefabs, so only their clones take part in play. Inspector values are plain assignments on the
 * added components. Prefabs built early in a builder, such as the hit and death explosions or the
 * enemy bolt, are passed into later helpers and shared by many components. The engine calls a
 * builder each time its scene loads, so every load makes fresh objects.
 */
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds in code what the hangar scene (0) and the level scene (1) hold: objects, tags, child
	/// names, inspector values and prefab links. Fonts, sounds, textures and materials are blank
	/// placeholders.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Scene indices are the keys that LoadScene looks up; registering again under the same
		/// index replaces the earlier builder.
		/// </summary>
		public static void Register()
		{
			Engine.RegisterScene(0, Hangar);
			Engine.RegisterScene(1, Level);
		}

		/// <summary>
		/// The object lands at the parent's world position plus the offset, added in world axes and
		/// not rotated by the parent; without a parent the offset is the world position itself. For
		/// example, Point(player, "shotSpawn1center", 0, 1) with the player at (0, 0, -14) lands at
		/// (0, 0, -13). A null tag leaves the object's default tag untouched.
		/// </summary>
		static GameObject Make(string name, string tag = null, GameObject parent = null, Vector3 position = default(Vector3))
		{
			GameObject go = new GameObject(name);
			if (tag != null) go.tag = tag;
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.position = (parent != null ? parent.transform.position : Vector3.zero) + position;
			return go;
		}

		/// <summary>
		/// Marks the hierarchy as a prefab, which takes it out of the live scene (see
		/// Engine.MakePrefab), and returns it so the call can wrap a builder and still hand the
		/// object to a field.
		/// </summary>
		static GameObject Prefab(GameObject go)
		{
			Engine.MakePrefab(go);
			return go;
		}

		/// <summary>A visible part: a child with a Renderer and blank materials.</summary>
		static GameObject Part(GameObject parent, string name, int materials = 1)
		{
			GameObject go = Make(name, null, parent);
			Renderer r = go.AddComponent<Renderer>();
			// The count sets how many blank material slots the renderer gets; Enemy asks for two
			// per part, and every other caller keeps one.
			r.sharedMaterials = new Material[materials];
			for (int i = 0; i < materials; i++) r.sharedMaterials[i] = new Material { name = name };
			return go;
		}

		/// <summary>
		/// A marker child at height 0 relative to the parent, used for shot and rocket spawn points
		/// and explosion points; callers keep the Transform, or its gameObject where a field wants
		/// an object.
		/// </summary>
		static Transform Point(GameObject parent, string name, float x, float z)
		{
			return Make(name, null, parent, new Vector3(x, 0, z)).transform;
		}

		/// <summary>
		/// Every placeholder clip is one second long, so anything reading a clip's length gets a
		/// non-zero value.
		/// </summary>
		static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1f }; }

		static Texture Tex(string name) { return new Texture { name = name }; }

		static Font Font(string name) { return new Font { name = name }; }

		/// <summary>A trigger box of the given size; with a body the object moves by its velocity.</summary>
		static void Trigger(GameObject go, Vector3 size, bool body)
		{
			// Only shots, rockets and enemies get a Rigidbody; the player, the boundary and the
			// ground get a trigger box alone.
			if (body) go.AddComponent<Rigidbody>();
			Collider c = go.AddComponent<Collider>();
			c.isTrigger = true;
			c.size = size;
		}

		/// <summary>
		/// Builds an object holding one fresh T and turns it into a prefab, so the field it fills
		/// refers to a template rather than a live object; the hangar and the level each make their
		/// own SavedValues holder.
		/// </summary>
		static GameObject Holder<T>(string name) where T : Component, new()
		{
			GameObject go = Make(name);
			go.AddComponent<T>();
			return Prefab(go);
		}

		static void Hangar()
		{
			GameObject cam = Make("Main Camera", "MainCamera");
			cam.AddComponent<Camera>();

			ShowFPS fps = Make("FPS").AddComponent<ShowFPS>();
			// Only the hangar's counter sets the hangar flag; the level's counter sets just the
			// padding.
			fps.hangar = true;
			fps.rel_padding = 0.01f;

			// These two are plain live objects, unlike the ScenePersistence holder in the level,
			// which is a prefab made by Holder.
			Make("ScenePersistence").AddComponent<ScenePersistence>();
			Make("UpgradeValues").AddComponent<UpgradeValues>();

			// The ship stands 5 units ahead of the origin; its torches, flames and lights are
			// children that start inactive.
			GameObject ship = Make("Ship", null, null, new Vector3(0, 0, 5));
			Part(ship, "ship_body");
			TorchActivator ta = ship.AddComponent<TorchActivator>();
			ta.lights = true;
			ta.torch_center = Off(ship, "torch_center");
			ta.torch_left = Off(ship, "torch_left");
			ta.torch_right = Off(ship, "torch_right");
			ta.flame_left = Off(ship, "flame_left");
			ta.flame_right = Off(ship, "flame_right");
			ta.light_left = Off(ship, "light_left");
			ta.light_right = Off(ship, "light_right");
			ta.light_center = Off(ship, "light_center");
			// The arm is a child of a separate pivot object at (4, 2, 5); with its offset of (0,
			// 1, 0) the arm itself sits at (4, 3, 5).
			ta.robotArmRotationCenter = Make("RobotArmPivot", null, null, new Vector3(4, 2, 5));
			ta.robotArm = Make("RobotArm", null, ta.robotArmRotationCenter, new Vector3(0, 1, 0));
			// The 3-second takeoff clip carries four events, each naming a method by functionName,
			// at 0.4, 0.8, 1.2 and 2.8 seconds; the level change comes last, 0.2 s before the clip
			// ends.
			AnimationClip takeoff = new AnimationClip { name = "takeoff", length = 3f };
			takeoff.events.Add(new AnimationEvent { time = 0.4f, functionName = "activateCenterTorch" });
			takeoff.events.Add(new AnimationEvent { time = 0.8f, functionName = "activateSideTorches" });
			takeoff.events.Add(new AnimationEvent { time = 1.2f, functionName = "rotateRobotArm" });
			takeoff.events.Add(new AnimationEvent { time = 2.8f, functionName = "changeLevel" });
			ship.AddComponent<Animation>().clip = takeoff;

			GameMenu gm = Make("GameMenu").AddComponent<GameMenu>();
			// GameMenu gets its own holder prefab, a skin, four fonts, and the ship and both doors
			// built here.
			gm.svHolder = Holder<SavedValues>("SavedValuesHolder");
			gm.buttonSkin = new GUISkin { name = "buttonSkin" };
			gm.topFont = Font("topFont");
			gm.buttonFont = Font("buttonFont");
			gm.upgradeFont = Font("upgradeFont");
			gm.creditsFont = Font("creditsFont");
			gm.o_ship = ship;
			// The doors stand at x = -3 and x = 3, 12 units ahead, and each carries its own
			// 2-second opening clip.
			gm.o_doorLeft = Door("DoorLeft", -3);
			gm.o_doorRight = Door("DoorRight", 3);

			GameObject views = Make("CamMover");
			CamMover cm = views.AddComponent<CamMover>();
			// The viewpoints are children of CamMover, which sits at the origin, so each offset is
			// also a world position. The last argument is a pitch in degrees about the x axis:
			// cp_start sits at (0, 4, -14) tilted 10 degrees down, and cp_upgrades at (6, 3, -8)
			// tilted 20 degrees up.
			cm.cp_start = View(views, "cp_start", 0, 4, -14, 10);
			cm.cp_main = View(views, "cp_main", 0, 3, -10, 5);
			cm.cp_level = View(views, "cp_level", -6, 3, -8, 20);
			cm.cp_upgrades = View(views, "cp_upgrades", 6, 3, -8, -20);
			cm.cp_options = View(views, "cp_options", 0, 8, -6, 40);
			cm.cp_credits = View(views, "cp_credits", 0, 2, -16, 0);
			cm.cp_takeoff = View(views, "cp_takeoff", 0, 6, -18, 15);
			cm.cp_survival = View(views, "cp_survival", -8, 4, -4, 30);

			Make("HangarAudio").AddComponent<HangarAudioController>().clipMusicHangar = Clip("music_hangar");
		}

		/// <summary>
		/// A visible part that starts inactive; the ship's torch, flame and light parts and the
		/// player's four torches are built this way.
		/// </summary>
		static GameObject Off(GameObject parent, string name)
		{
			GameObject go = Part(parent, name);
			go.SetActive(false);
			return go;
		}

		static GameObject Door(string name, float x)
		{
			GameObject door = Make(name, null, null, new Vector3(x, 0, 12));
			Part(door, name + "_mesh");
			door.AddComponent<Animation>().clip = new AnimationClip { name = name + "_open", length = 2f };
			return door;
		}

		static Transform View(GameObject parent, string name, float x, float y, float z, float pitch)
		{
			Transform t = Make(name, null, parent, new Vector3(x, y, z)).transform;
			// The rotation is set in world space after placement; yaw and roll stay zero, so every
			// view looks along +z, tilted only by its pitch.
			t.rotation = Quaternion.Euler(pitch, 0, 0);
			return t;
		}

		static void Level()
		{
			// Boss and helidrone tuning values are all set on this one object, which is tagged
			// GameValues. Health rises from 200 for the gunship to 250 for the jet and 300 for the
			// AK5, while the shared fire rate, pause and speed stay the same.
			GameValues gv = Make("GameValues", "GameValues").AddComponent<GameValues>();
			gv.boss_gunship_health = 200;
			gv.boss_gunship_FireRate = 0.4f;
			gv.boss_gunship_FireRateBetween = 6f;
			gv.boss_gunship_speed = 1.5f;
			gv.boss_gunship_fireRateTurret = 0.8f;
			gv.boss_jet_health = 250;
			gv.boss_jet_FireRate = 0.4f;
			gv.boss_jet_FireRateBetween = 6f;
			gv.boss_jet_speed = 1.5f;
			gv.boss_jet_fireRateMissiles = 0.4f;
			gv.boss_ak5_health = 300;
			gv.boss_ak5_FireRate = 0.4f;
			gv.boss_ak5_FireRateBetween = 6f;
			gv.boss_ak5_speed = 1.5f;
			gv.boss_ak5_fireRateSecondary = 0.8f;
			gv.boss_ak5_fireRateMissiles = 0.3f;
			gv.boss_ak5_maxRotation = 1.5f;
			gv.e_EnemyHelidrone_fireShotNumber = 2;
			gv.e_EnemyHelidrone_shotRange = 1.5f;

			Make("FPS").AddComponent<ShowFPS>().rel_padding = 0.01f;

			AudioController ac = Make("AudioController", "AudioController").AddComponent<AudioController>();
			ac.clipMusicRoundone = Clip("music_roundone");
			ac.clipMusicColdheat = Clip("music_coldheat");
			ac.clipMusicHolydeep = Clip("music_holydeep");
			ac.clipMusicBoilingpoint = Clip("music_boilingpoint");
			ac.clipMusicBoss = Clip("music_boss");
			ac.clipMusicWin = Clip("music_win");
			ac.clipEnemyHit0 = Clip("enemy_hit0");
			ac.clipEnemyHit1 = Clip("enemy_hit1");
			ac.clipEnemyExplosion0 = Clip("enemy_explosion0");
			ac.clipEnemyRocketHit0 = Clip("enemy_rockethit0");
			ac.clipEnemyShoot = Clip("enemy_shoot");
			ac.clipPlayerHit0 = Clip("player_hit0");
			ac.clipCharge = Clip("charge");

			// The level camera sits 20 units up and is pitched 90 degrees, so it looks straight
			// down on the y = 0 play plane.
			GameObject cam = Make("Main Camera", "MainCamera", null, new Vector3(0, 20, 0));
			cam.transform.rotation = Quaternion.Euler(90, 0, 0);
			cam.AddComponent<Camera>();

			// The two explosion prefabs are made once and shared by the enemy rocket, the player
			// and every enemy; they carry DestroyByTime lifetimes of 0.5 s and 1 s.
			GameObject hit = Explosion("explosion_hit", 0.5f);
			GameObject death = Explosion("explosion_death", 1f);
			// Enemy shots are built before the enemies so that the same bolt and rocket prefabs
			// can be handed to every enemy that fires.
			GameObject enemyBolt = Shot("EnemyBolt", "EnemyShot_Bolt");
			enemyBolt.AddComponent<Mover_Bolt_Enemy>().boltSpeed = 8f;
			GameObject enemyRocket = Rocket("EnemyRocket", "EnemyShot_Rocket");
			Mover_Rocket_Enemy mre = enemyRocket.AddComponent<Mover_Rocket_Enemy>();
			mre.explosionHitBolt = hit;
			mre.explosionHitRocket = hit;
			mre.explosionDeath = death;
			// Compared with the player's rocket, the enemy rocket is slower and turns less (speed
			// 6 against 12, maximum rotation 2 against 4), and only it is given a start health,
			// here 4.
			mre.rocketSpeed = 6f;
			mre.rocketAcceleration = 0.2f;
			mre.rocketMaxRotation = 2f;
			mre.rocketLifetime = 5f;
			mre.trailLifetime = 0.3f;
			mre.warmupTime = 0.5f;
			mre.startHealth = 4;

			GameController gc = Make("GameController").AddComponent<GameController>();
			// The controller's SavedValues and ScenePersistence come from holder prefabs made
			// fresh in this scene, separate from the hangar's.
			gc.svHolder = Holder<SavedValues>("SavedValuesHolder");
			gc.spHolder = Holder<ScenePersistence>("ScenePersistenceHolder");
			// Each ground is its own prefab; only the beach gets water, and only the city uses the
			// longer city tiles (see Ground).
			gc.groundBeach = Ground("GroundBeach", false, true);
			gc.groundDesert = Ground("GroundDesert", false, false);
			gc.groundJungle = Ground("GroundJungle", false, false);
			gc.groundCity = Ground("GroundCity", true, false);
			// The four lights are empty prefabs with no added components.
			gc.lightBeach = Prefab(Make("LightBeach"));
			gc.lightDesert = Prefab(Make("LightDesert"));
			gc.lightJungle = Prefab(Make("LightJungle"));
			gc.lightCity = Prefab(Make("LightCity"));
			gc.player = Player(hit, death);

			GameOverlay go = Make("GameOverlay", "GameOverlay").AddComponent<GameOverlay>();
			go.guiSkin1 = new GUISkin { name = "overlaySkin" };
			go.healthBarTexture = Tex("healthBar");
			go.healthBarBgTexture = Tex("healthBarBg");
			go.bossBarTexture = Tex("bossBar");
			go.bossBarBgTexture = Tex("bossBarBg");
			go.chargeBarTexture = Tex("chargeBar");
			go.chargeBarBgTexture = Tex("chargeBarBg");
			go.bgTextureTop = Tex("topBar");
			go.moneyTextFont = Font("moneyFont");
			go.pauseMenuTextFont = Font("pauseFont");
			// Bar positions and sizes are fractions below 1. Horizontally, the health bar runs
			// from 0.02 to 0.42 and the charge bar from 0.58 to 0.98, leaving equal 0.02 margins
			// at both ends. The boss bar runs from 0.3 to 0.7, centred, and sits 0.035 lower than
			// the other two.
			go.hbTop = 0.05f;
			go.hbLeft = 0.02f;
			go.hbHeight = 0.025f;
			go.hbWidth = 0.4f;
			go.bhbTop = 0.085f;
			go.bhbLeft = 0.3f;
			go.bhbHeight = 0.025f;
			go.bhbWidth = 0.4f;
			go.cbTop = 0.05f;
			go.cbLeft = 0.58f;
			go.cbHeight = 0.025f;
			go.cbWidth = 0.4f;
			go.rel_healthPadding = 0.01f;
			go.rel_healthFontsize = 0.04f;
			go.rel_pauseMenuFontsize = 0.04f;
			go.rel_pauseMenuTitleFontsize = 0.06f;
			go.rel_gameOverTitleFontsize = 0.08f;

			SpawnController sc = Make("SpawnController").AddComponent<SpawnController>();
			sc.introTime = 3f;
			sc.levelTime = 45f;
			sc.bossIntroTime = 3f;
			sc.spawnXRange = 5f;
			sc.spawnZ = 14f;
			sc.spawnWaitEnemyTriangle = 0.3f;
			sc.spawnWaitSuicideBot = 0.4f;
			sc.spawnWaitEnemyFrigate = 0.8f;
			sc.spawnWaitEnemyGreen = 1f;
			sc.spawnWaitEnemyHelidrone = 1f;
			sc.spawnWaitEnemyClamp = 1f;
			sc.spawnWaitEnemyRocketdrone = 1f;
			sc.spawnWaitEnemyGunship = 1f;
			sc.waveWaitMax = 4f;
			sc.waveWaitMin = 1.5f;
			sc.survivalT = 0.1f;
			// Enemies fills the SpawnController's prefab fields, so it needs the explosions and
			// enemy shots made above.
			Enemies(sc, hit, death, enemyBolt, enemyRocket);

			// The trigger around the play field is centred at z = 2 and carries DestroyByBoundary;
			// the Ground trigger below it at y = -4 has no script of its own, only its
			// Boundary_Ground tag.
			GameObject boundary = Make("Boundary", "Boundary", null, new Vector3(0, 0, 2));
			Trigger(boundary, new Vector3(30, 12, 40), false);
			boundary.AddComponent<DestroyByBoundary>();

			GameObject ground = Make("Ground", "Boundary_Ground", null, new Vector3(0, -4, 2));
			Trigger(ground, new Vector3(60, 2, 80), false);
		}

		/// <summary>
		/// An explosion is a prefab with a timed lifetime and one child holding
		/// ExplosionLightKiller; the boss explosion is built here too, with a 2 s lifetime.
		/// </summary>
		static GameObject Explosion(string name, float lifeTime)
		{
			GameObject e = Make(name);
			e.AddComponent<DestroyByTime>().lifeTime = lifeTime;
			Make(name + "_light", null, e).AddComponent<ExplosionLightKiller>();
			return Prefab(e);
		}

		/// <summary>
		/// Every shot is a tagged prefab with a mesh child, a 0.3 × 0.3 × 0.6 trigger box and a
		/// Rigidbody; the caller adds the mover script afterwards.
		/// </summary>
		static GameObject Shot(string name, string tag)
		{
			GameObject s = Make(name, tag);
			Part(s, name + "_mesh");
			Trigger(s, new Vector3(0.3f, 0.3f, 0.6f), true);
			return Prefab(s);
		}

		/// <summary>
		/// A rocket is a shot with two extra empty children named Cylinder and Flame; the caller
		/// adds the rocket's mover.
		/// </summary>
		static GameObject Rocket(string name, string tag)
		{
			GameObject r = Shot(name, tag);
			Make("Cylinder", null, r);
			Make("Flame", null, r);
			return r;
		}

		static GameObject Ground(string name, bool city, bool water)
		{
			GameObject root = Make(name);
			TerrainController tc = root.AddComponent<TerrainController>();
			tc.terrainMoveSpeed = 4f;
			tc.city = city;
			// Three tiles are laid along z, one length apart, starting at -40; city tiles are 70
			// long and shifted by half a length. A non-city ground puts its tiles at z = -40, 10
			// and 60, and the city puts them at -5, 65 and 135. Every tile is 6 below the root and
			// tagged Terrain.
			float length = city ? 70 : 50;
			for (int i = 0; i < 3; i++)
				Part(Make(name + "_tile" + i, "Terrain", root, new Vector3(0, -6, -40 + i * length + (city ? length / 2 : 0))), "tile_mesh");
			// The water flag is part of the loop test, so grounds without water make no pieces.
			// With water, five pieces sit at x = 10, y = -5.5 and z = -25, 0, 25, 50 and 75.
			for (int i = 0; water && i < 5; i++)
			{
				GameObject w = Make("Water" + i, "Water", root, new Vector3(10, -5.5f, -25 + i * 25));
				Mesh mesh = new Mesh { name = "water" };
				Vector3[] verts = new Vector3[33];
				// The 33 vertices form a grid 11 wide and 3 deep: v % 11 gives x from 0 to 10 and
				// v / 11 gives z from 0 to 2, so vertex 12 is (1, 0, 1).
				for (int v = 0; v < verts.Length; v++) verts[v] = new Vector3(v % 11, 0, v / 11);
				mesh.vertices = verts;
				w.AddComponent<MeshFilter>().sharedMesh = mesh;
				w.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "water" } };
				w.AddComponent<WaterAnimator>();
			}
			return Prefab(root);
		}

		static GameObject Player(GameObject hit, GameObject death)
		{
			GameObject p = Make("Player", "Player", null, new Vector3(0, 0, -14));
			Part(p, "ship_body");
			PlayerController pc = p.AddComponent<PlayerController>();
			p.AddComponent<LineRenderer>();
			Trigger(p, new Vector3(1.6f, 1f, 1.6f), false);
			pc.boundary = new Boundary { xMin = -5, xMax = 5, zMin = -9, zMax = 9 };
			pc.explosionHit = hit;
			pc.explosionDeath = death;
			// The player's three shot prefabs are separate top-level prefabs, not children of the
			// player; the straight and diagonal bolts share the Shot_Bolt tag.
			pc.shotBolt = Shot("Bolt", "Shot_Bolt");
			pc.shotBolt.AddComponent<Mover_Bolt>().boltSpeed = 20f;
			pc.shotDL = Shot("BoltDiagonal", "Shot_Bolt");
			pc.shotDL.AddComponent<Mover_Bolt_DL>().boltDiagonalSpeed = 15f;
			pc.shotRocket = Rocket("Rocket", "Shot_Rocket");
			Mover_Rocket mr = pc.shotRocket.AddComponent<Mover_Rocket>();
			mr.rocketSpeed = 12f;
			mr.rocketAcceleration = 0.3f;
			mr.rocketMaxRotation = 4f;
			mr.rocketLifetime = 4f;
			mr.trailLifetime = 0.3f;
			mr.warmupTime = 0.25f;
			// Spawn points sit just ahead of or beside the ship. With the player at (0, 0, -14),
			// shotSpawn1left lands at (-0.4, 0, -13.2) and rocketSpawn1right at (0.8, 0, -14).
			pc.shotSpawn1left = Point(p, "shotSpawn1left", -0.4f, 0.8f);
			pc.shotSpawn1right = Point(p, "shotSpawn1right", 0.4f, 0.8f);
			pc.shotSpawn1center = Point(p, "shotSpawn1center", 0, 1f);
			pc.rocketSpawn1left = Point(p, "rocketSpawn1left", -0.8f, 0);
			pc.rocketSpawn1right = Point(p, "rocketSpawn1right", 0.8f, 0);
			pc.diagonalSpawn1left = Point(p, "diagonalSpawn1left", -0.6f, 0.3f);
			pc.diagonalSpawn1right = Point(p, "diagonalSpawn1right", 0.6f, 0.3f);
			foreach (string torch in new[] { "TorchCenter", "TorchRightFlap", "TorchLeftWing", "TorchRightWing" })
				Off(p, torch);
			return Prefab(p);
		}

		static GameObject Enemy(string name, string tag, GameObject hit, GameObject death, float size, params string[] parts)
		{
			GameObject e = Make(name, tag);
			// CommonBehavior gets the hit prefab for both bolt and rocket hits, and the death
			// prefab for death, ground hits and player collisions.
			CommonBehavior cb = e.AddComponent<CommonBehavior>();
			cb.explosionHitBolt = hit;
			cb.explosionHitRocket = hit;
			cb.explosionDeath = death;
			cb.explosionGroundHit = death;
			cb.playerExplosion = death;
			Trigger(e, new Vector3(size, size, size), true);
			foreach (string part in parts)
			{
				GameObject parent = e;
				// Each part is a slash-separated path below the enemy. Every segment but the last
				// names a grouping child, which is reused if an earlier part already made it; the
				// last segment becomes a renderer part with two materials. For SuicideBot, the
				// three paths share one Carrier child that holds lightvehicle, lightvehicle_gun
				// and colour_lightvehicle.
				string[] path = part.Split('/');
				for (int i = 0; i < path.Length - 1; i++)
				{
					Transform child = parent.transform.FindChild(path[i]);
					parent = child != null ? child.gameObject : Make(path[i], null, parent);
				}
				Part(parent, path[path.Length - 1], 2);
			}
			// The enemy comes back as a live object; Enemies adds its behaviour and spawn points
			// and only then makes it a prefab.
			return e;
		}

		static void Enemies(SpawnController sc, GameObject hit, GameObject death, GameObject bolt, GameObject rocket)
		{
			GameObject e = Enemy("SuicideBot", "SuicideBot", hit, death, 1.2f, "Carrier/lightvehicle", "Carrier/lightvehicle_gun", "Carrier/colour_lightvehicle");
			e.AddComponent<SuicideBotBehavior>();
			sc.enemySuicideBot = Prefab(e);

			e = Enemy("EnemyTriangle", "EnemyTriangle", hit, death, 1.2f);
			// The triangle has no part children; its single-material renderer sits on the enemy
			// root itself.
			e.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "triangle" } };
			EnemyTriangleBehavior tri = e.AddComponent<EnemyTriangleBehavior>();
			tri.shotSpawn = Point(e, "shotSpawn", 0, 0.8f);
			tri.shotBolt = bolt;
			sc.enemyTriangle = Prefab(e);

			e = Enemy("EnemyFrigate", "EnemyFrigate", hit, death, 1.6f, "space_frigate_6");
			EnemyFrigateBehavior fr = e.AddComponent<EnemyFrigateBehavior>();
			fr.shotSpawn1 = Point(e, "shotSpawn1", -0.5f, 1);
			fr.shotSpawn2 = Point(e, "shotSpawn2", 0.5f, 1);
			fr.shotBolt = bolt;
			sc.enemyFrigate = Prefab(e);

			e = Enemy("EnemyGreen", "EnemyGreen", hit, death, 2f, "space_cruiser_4");
			EnemyGreenBehavior gr = e.AddComponent<EnemyGreenBehavior>();
			gr.shotSpawn1L = Point(e, "shotSpawn1L", -0.3f, 1);
			gr.shotSpawn2L = Point(e, "shotSpawn2L", -0.6f, 0.9f);
			gr.shotSpawn3L = Point(e, "shotSpawn3L", -0.9f, 0.8f);
			gr.shotSpawn4L = Point(e, "shotSpawn4L", -1.2f, 0.7f);
			gr.shotSpawn1R = Point(e, "shotSpawn1R", 0.3f, 1);
			gr.shotSpawn2R = Point(e, "shotSpawn2R", 0.6f, 0.9f);
			gr.shotSpawn3R = Point(e, "shotSpawn3R", 0.9f, 0.8f);
			gr.shotSpawn4R = Point(e, "shotSpawn4R", 1.2f, 0.7f);
			gr.shotBolt = bolt;
			sc.enemyGreen = Prefab(e);

			e = Enemy("EnemyHelidrone", "EnemyHelidrone", hit, death, 1.6f, "Drone", "rotor_left", "rotor_right");
			EnemyHelidroneBehavior he = e.AddComponent<EnemyHelidroneBehavior>();
			he.shotSpawn1 = Point(e, "shotSpawn1", -0.4f, 0.8f);
			he.shotSpawn2 = Point(e, "shotSpawn2", 0.4f, 0.8f);
			he.shotBolt = bolt;
			sc.enemyHelidrone = Prefab(e);

			e = Enemy("EnemyClamp", "EnemyClamp", hit, death, 1.6f, "vehicle_enemyShip");
			EnemyClampBehavior cl = e.AddComponent<EnemyClampBehavior>();
			cl.shotSpawn1 = Point(e, "shotSpawn1", -0.5f, 0.8f);
			cl.shotSpawn2 = Point(e, "shotSpawn2", 0.5f, 0.8f);
			// The clamp's charge shot is the ordinary enemy bolt prefab.
			cl.shotCharge = bolt;
			cl.clampMaxRotation = 3f;
			cl.lockOnMin = 10f;
			sc.enemyClamp = Prefab(e);

			e = Enemy("EnemyRocketdrone", "EnemyRocketdrone", hit, death, 1.6f, "model");
			EnemyRocketDroneBehavior rd = e.AddComponent<EnemyRocketDroneBehavior>();
			rd.shotSpawn1 = Point(e, "shotSpawn1", -0.6f, 0.6f);
			rd.shotSpawn2 = Point(e, "shotSpawn2", 0.6f, 0.6f);
			rd.shotRocket = rocket;
			sc.enemyRocketdrone = Prefab(e);

			e = Enemy("EnemyGunship", "EnemyGunship", hit, death, 1.8f, "gunship_base", "gunship_glass");
			EnemyGunshipBehavior gs = e.AddComponent<EnemyGunshipBehavior>();
			gs.shotSpawn1 = Point(e, "shotSpawn1", -0.5f, 1);
			gs.shotSpawn2 = Point(e, "shotSpawn2", 0.5f, 1);
			gs.shotBolt = bolt;
			gs.maxRotation = 2f;
			gs.lockOnMin = 10f;
			gs.desiredPlayerDistanceMin = 8f;
			gs.desiredPlayerDistanceMax = 12f;
			sc.enemyGunship = Prefab(e);

			// This one boss explosion prefab, 2 s long, is shared by all three bosses.
			GameObject big = Explosion("explosion_boss", 2f);

			e = Enemy("BossGunship", "BossGunship", hit, death, 3f, "gunship_base", "gunship_glass");
			BossGunshipBehavior bg = e.AddComponent<BossGunshipBehavior>();
			bg.shotBolt = bolt;
			bg.explosionBoss = big;
			// The gunship boss takes an array of explosion points, here with one entry; the other
			// two bosses take a single point.
			bg.explosionPoints = new[] { Point(e, "explosionPoint", 0, 0).gameObject };
			// The turret is a child placed 0.5 above the boss root, and its two spawn points are
			// built under the turret rather than under the boss.
			bg.turret = Make("Turret", null, e, new Vector3(0, 0.5f, 0));
			bg.turretMaxRotation = 2f;
			bg.shotSpawn1 = Point(e, "shotSpawn1", -0.8f, 1.5f);
			bg.shotSpawn2 = Point(e, "shotSpawn2", 0.8f, 1.5f);
			bg.shotSpawn1f = Point(e, "shotSpawn1f", -1.4f, 1.2f);
			bg.shotSpawn2f = Point(e, "shotSpawn2f", 1.4f, 1.2f);
			bg.shotSpawn1t = Point(bg.turret, "shotSpawn1t", -0.2f, 1);
			bg.shotSpawn2t = Point(bg.turret, "shotSpawn2t", 0.2f, 1);
			sc.bossGunship = Prefab(e);

			e = Enemy("BossJet", "BossJet", hit, death, 3f, "Box009");
			// e.collider is the trigger box that Enemy added; for this boss its centre is raised 2
			// units above the root.
			e.collider.center = new Vector3(0, 2, 0);
			BossJetBehavior bj = e.AddComponent<BossJetBehavior>();
			bj.shotBolt = bolt;
			bj.shotMissile = rocket;
			bj.explosionBoss = big;
			bj.explosionPoint = Point(e, "explosionPoint", 0, 0).gameObject;
			bj.shotSpawn1 = Point(e, "shotSpawn1", -0.8f, 1.5f);
			bj.shotSpawn2 = Point(e, "shotSpawn2", 0.8f, 1.5f);
			bj.shotSpawn1f = Point(e, "shotSpawn1f", -1.4f, 1.2f);
			bj.shotSpawn2f = Point(e, "shotSpawn2f", 1.4f, 1.2f);
			bj.missileL1 = Point(e, "missileL1", -1.2f, 0).gameObject;
			bj.missileL2 = Point(e, "missileL2", -1.6f, 0).gameObject;
			bj.missileR1 = Point(e, "missileR1", 1.2f, 0).gameObject;
			bj.missileR2 = Point(e, "missileR2", 1.6f, 0).gameObject;
			sc.bossJet = Prefab(e);

			e = Enemy("BossAK5", "BossAK5", hit, death, 3f, "SciFi_Fighter_AK5");
			BossAK5Behavior ak = e.AddComponent<BossAK5Behavior>();
			ak.shotBolt = bolt;
			ak.shotMissile = rocket;
			ak.explosionBoss = big;
			ak.explosionPoint = Point(e, "explosionPoint", 0, 0).gameObject;
			ak.turret = Make("Turret", null, e, new Vector3(0, 0.5f, 0));
			ak.turretMaxRotation = 2f;
			ak.shotSpawn1 = Point(e, "shotSpawn1", -0.8f, 1.5f);
			ak.shotSpawn2 = Point(e, "shotSpawn2", 0.8f, 1.5f);
			ak.shotSpawn1f = Point(e, "shotSpawn1f", -1.4f, 1.2f);
			ak.shotSpawn2f = Point(e, "shotSpawn2f", 1.4f, 1.2f);
			ak.shotSpawn1t = Point(ak.turret, "shotSpawn1t", -0.2f, 1);
			ak.shotSpawn2t = Point(ak.turret, "shotSpawn2t", 0.2f, 1);
			sc.BossAK5 = Prefab(e);
		}
	}
}
