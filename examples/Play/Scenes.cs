// The host's part: builds each scene as the game's levels would hold it (objects, components and
// the inspector values the scripts read). Art is blank placeholder textures named by their field.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	// Points thresholds of the three stars of each level, as the menu prints them.
	static readonly int[][] starScores = {
		new[] {5000, 10000, 20000}, new[] {4000, 9000, 13000}, new[] {2000, 3500, 5000},
		new[] {10000, 20000, 30000}, new[] {15000, 25000, 35000}
	};

	public const float TerrainSize = 5000;

	// Where a flyer that is not steered passes, half a second apart, after its launch from the origin.
	public static readonly Vector3[] Path = {
		new Vector3(0, -8.3f, 18.8f), new Vector3(0, -14.0f, 30.5f), new Vector3(0, -20.6f, 43.3f), new Vector3(0, -28.1f, 57.2f),
		new Vector3(0, -36.5f, 72.1f), new Vector3(0, -45.8f, 88.1f), new Vector3(0, -56.0f, 105.1f), new Vector3(0, -67.0f, 123.1f),
		new Vector3(0, -78.9f, 142.3f), new Vector3(0, -91.7f, 162.4f), new Vector3(0, -105.4f, 183.6f)
	};

	// Scene 0 holds the OverController, scene 1 the menu, then one flight scene a level.
	public static void Register()
	{
		Engine.RegisterScene(0, "boot", () => new GameObject("OverController").AddComponent<OverController>());
		Engine.RegisterScene(1, "menu", BuildMenu);
		for (int i = 0; i < OverController.levels.Length; i++)
			Engine.RegisterScene(2 + i, OverController.levels[i].name, BuildFlight);
	}

	// Starts the game: scene 0, which opens the menu.
	public static void Boot()
	{
		Register();
		Engine.LoadLevel(0);
	}

	static Texture2D Tex(string name, int size = 64)
	{
		Texture2D t = new Texture2D(size, size);
		t.name = name;
		return t;
	}

	// Every unset texture field gets a placeholder named after the field.
	static void FillTextures(object target)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (typeof(Texture).IsAssignableFrom(f.FieldType) && f.GetValue(target) == null) f.SetValue(target, Tex(f.Name));
	}

	// Every sound and particle field gets an object of its own, named after the field.
	static void FillSoundsAndEffects(object target, string prefix)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.FieldType == typeof(AudioSource)) f.SetValue(target, Part<AudioSource>(prefix + f.Name));
			if (f.FieldType == typeof(ParticleEmitter)) f.SetValue(target, Part<ParticleEmitter>(prefix + f.Name));
		}
	}

	static T Part<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	static GameObject Child(string name, Transform parent, Vector3 local)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = local;
		return go;
	}

	static Mesh Quad(float half)
	{
		Mesh m = new Mesh();
		m.vertices = new[] { new Vector3(-half, 0, -half), new Vector3(half, 0, -half), new Vector3(-half, 0, half), new Vector3(half, 0, half) };
		m.triangles = new[] { 0, 2, 3, 0, 3, 1 };
		m.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		return m;
	}

	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		return Engine.MakePrefab(go);
	}

	static void BuildMenu()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		Main_Menu menu = cam.AddComponent<Main_Menu>();
		AwardsManager awards = cam.AddComponent<AwardsManager>();
		FillTextures(menu);
		menu.menuSkin_LOW = menu.menuSkin_MEDIUM = menu.menuSkin_HIGH = menu.menuSkin_VERY_HIGH = menu.optionsSkin = new GUISkin();
		menu.wingMusic = Part<AudioSource>("Music");
		menu.wingsuitMenu = new GameObject("wingsuit_menu");
		menu.wingsuitMenu.AddComponent<Animation>();
		menu.wingsuitMenuRender = Child("wingsuit_menu_mesh", menu.wingsuitMenu.transform, Vector3.zero);
		menu.wingsuitMenuRender.AddComponent<SkinnedMeshRenderer>();
		menu.menuCamera = Part<Camera>("MenuCamera");
		menu.menuLight = Part<Light>("MenuLight");
		menu.starScores0 = starScores[0];
		menu.starScores1 = starScores[1];
		menu.starScores2 = starScores[2];
		menu.starScores3 = starScores[3];
		menu.starScores4 = starScores[4];
		menu.awardsManager = awards;
	}

	// A flyer (or the ghost): animation, suit mesh, head and feet, chute, effects and sounds.
	static GameObject Flyer(string name, out GameObject pointer, out GameObject chute)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Animation>();
		pointer = Child(name + "_mesh", go.transform, Vector3.zero);
		pointer.AddComponent<SkinnedMeshRenderer>();
		Child("head", go.transform, new Vector3(0, 0.3f, 2.5f));
		Child("feet", go.transform, new Vector3(0, 0, -2.5f));
		chute = new GameObject(name + "_chute");
		chute.AddComponent<Animation>();
		return go;
	}

	static void BuildFlight()
	{
		int level = OverController.currentLevel;
		// The camera and the HUD first: the button and the bar start before the flyer uses them.
		GameObject cam = new GameObject("Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		WingCamera wingCamera = cam.AddComponent<WingCamera>();
		cam.AddComponent<CaptureFrame>();
		GameObject bar = new GameObject("SpeedBar");
		bar.AddComponent<MeshFilter>();
		bar.AddComponent<MeshRenderer>();
		Bar speedBar = bar.AddComponent<Bar>();
		speedBar.buttonTexture = Tex("speedBar");
		GameObject buttonObject = new GameObject("CalibrateButton");
		buttonObject.AddComponent<MeshFilter>();
		buttonObject.AddComponent<MeshCollider>();
		buttonObject.AddComponent<MeshRenderer>();
		Button button = buttonObject.AddComponent<Button>();
		button.buttonTexture = Tex("calibrateScreen");
		button.buttonHighlightTexture = Tex("replayScreen");
		button.fullscreen = true;

		GameObject shadow = Prefab("shadow");
		GUIText speedText = Part<GUIText>("SpeedText"), scoreText = Part<GUIText>("ScoreText"), replayText = Part<GUIText>("ReplayText");

		// The player.
		GameObject pointer, chute;
		GameObject player = Flyer("wingsuit_animated", out pointer, out chute);
		// The flyer's own colliders are on the Ignore Raycast layer, so its rays pass through them.
		player.layer = 2;
		Rigidbody body = player.AddComponent<Rigidbody>();
		body.useGravity = false;
		// About 3.5 units make a metre: a body 2 units round and hands 3 units out.
		player.AddComponent<SphereCollider>().radius = 2;
		Wingsuit wingsuit = player.AddComponent<Wingsuit>();
		WingsuitReplay recorder = player.AddComponent<WingsuitReplay>();
		FillTextures(wingsuit);
		FillSoundsAndEffects(wingsuit, string.Empty);
		wingsuit.wingsuitPointer = pointer;
		wingsuit.chute_animated = chute;
		wingsuit.parachute = chute;
		wingsuit.shadowPrefab = shadow;
		wingsuit.speedText = speedText;
		wingsuit.scoreText = scoreText;
		wingsuit.debugText = Part<GUIText>("DebugText");
		wingsuit.replayText = replayText;
		for (int side = 0; side < 2; side++)
		{
			GameObject hand = Child(side == 0 ? "leftHand" : "rightHand", player.transform, new Vector3(side == 0 ? -3 : 3, 0, 0));
			hand.layer = 2;
			SphereCollider grip = hand.AddComponent<SphereCollider>();
			grip.radius = 0.6f;
			grip.isTrigger = true;
			SideCollision clip = hand.AddComponent<SideCollision>();
			clip.wingSuit = wingsuit;
			clip.rightHand = side == 1;
			if (side == 0) wingsuit.leftHand = hand.transform; else wingsuit.rightHand = hand.transform;
		}

		// The ghost of the best run, flown by Ghost.
		GameObject ghostPointer, ghostChute;
		GameObject ghostObject = Flyer("ghost", out ghostPointer, out ghostChute);
		Ghost ghost = ghostObject.AddComponent<Ghost>();
		FillTextures(ghost);
		FillSoundsAndEffects(ghost, "ghost_");
		ghost.wingsuitPointer = ghostPointer;
		ghost.chute_animated = ghostChute;
		ghost.shadowPrefab = shadow;
		ghost.animRoot = ghostObject;
		ghost.meshRoot = ghostPointer;
		ghost.solidSkin = new Material();
		recorder.ghost = ghostObject;
		wingsuit.ghostTransform = ghostObject.transform;

		wingsuit.speedBar = speedBar;
		wingsuit.calibrateScreen = button;
		wingCamera.wingSuitTransform = player.transform;
		wingCamera.headTransform = player.transform.GetChild(1);
		wingCamera.firstTransform = player.transform.GetChild(1);
		wingCamera.ghostHeadTransform = ghostObject.transform.GetChild(1);
		wingCamera.ghostFootTransform = ghostObject.transform.GetChild(2);
		wingCamera.speedBar = bar;
		wingCamera.speedText = speedText.gameObject;
		wingCamera.ghost = ghost;
		GameObject replayTextObject = new GameObject("ReplayTextPrefab");
		ReplayText replayTextPrefab = replayTextObject.AddComponent<ReplayText>();
		replayTextPrefab.scoreText = replayTextObject.AddComponent<GUIText>();
		wingCamera.textPrefab = replayTextPrefab;

		// The valley: the flyer starts above its top edge, facing down it along z.
		GameObject terrainObject = new GameObject("Terrain");
		terrainObject.transform.position = new Vector3(-TerrainSize / 2, -30, -TerrainSize / 65);
		ProceduralTerrain3D_Script terrain = terrainObject.AddComponent<ProceduralTerrain3D_Script>();
		terrain.TerrainSize = TerrainSize;
		terrain.MeshMaterial = new Material();
		terrain.ShadowProjectorMaterial = new Material();
		terrain.ShadowProjectorProjector = Part<Projector>("ShadowProjector");
		terrain.grassTex = Tex("grassTex");
		terrain.stoneTex = Tex("stoneTex");
		terrain.snowTex = Tex("snowTex");
		terrain.blankTex = Tex("blankTex", 128);
		GameObject tree = Prefab("tree");
		Mesh treeMesh = new Mesh();
		treeMesh.vertices = new[] { new Vector3(-3, 0, -3), new Vector3(3, 0, -3), new Vector3(0, 0, 3), new Vector3(0, 12, 0) };
		treeMesh.triangles = new[] { 0, 3, 1, 1, 3, 2, 2, 3, 0 };
		tree.AddComponent<MeshFilter>().sharedMesh = treeMesh;
		tree.AddComponent<MeshCollider>().sharedMesh = treeMesh;
		terrain.treePrefab = tree;
		GameObject water = new GameObject("Water");
		Mesh waterMesh = Quad(20000);
		water.AddComponent<MeshFilter>().sharedMesh = waterMesh;
		water.AddComponent<MeshCollider>().sharedMesh = waterMesh;
		water.AddComponent<MeshRenderer>();
		water.AddComponent<AnimatedUVs>();
		terrain.waterPlane = water;

		// Stars with their "+N" text, the tunnel and the end of the run, along the way down.
		for (int i = 0; i < 3; i++)
		{
			GameObject star = new GameObject("Star");
			star.transform.position = Path[1 + 3 * i + (i == 2 ? 1 : 0)];
			SphereCollider zone = star.AddComponent<SphereCollider>();
			zone.radius = 6;
			zone.isTrigger = true;
			ScoreTrigger trigger = star.AddComponent<ScoreTrigger>();
			trigger.wingsuitRef = wingsuit;
			trigger.scoreBonus = 500 * (i + 1);
			GameObject bonus = new GameObject("BonusText");
			trigger.bonusText = bonus.AddComponent<BonusText>();
			trigger.bonusText.scoreText = bonus.AddComponent<GUIText>();
		}
		GameObject tunnel = new GameObject("Tunnel");
		tunnel.transform.position = Path[10];
		SphereCollider tunnelZone = tunnel.AddComponent<SphereCollider>();
		tunnelZone.radius = 10;
		tunnelZone.isTrigger = true;
		tunnel.AddComponent<TunnelTrigger>().wingsuitRef = wingsuit;
		GameObject end = new GameObject("End");
		end.transform.position = new Vector3(0, -2400, 4000);
		SphereCollider endZone = end.AddComponent<SphereCollider>();
		endZone.radius = 300;
		endZone.isTrigger = true;
		end.AddComponent<EndTrigger>().wingsuitRef = wingsuit;

		// Target runs: 8 rings a difficulty, spread further apart as it gets harder.
		GameObject targetPrefab = Prefab("Target");
		SphereCollider ring = targetPrefab.AddComponent<SphereCollider>();
		ring.radius = 3;
		ring.isTrigger = true;
		TargetManager targets = new GameObject("TargetManager").AddComponent<TargetManager>();
		targets.targetPrefab = targetPrefab.AddComponent<Target>();
		targets.scoreText = scoreText;
		targets.pop = Part<AudioSource>("pop");
		targets.targetPositionsEasy = TargetLine(0);
		targets.targetPositionsMedium = TargetLine(4);
		targets.targetPositionsHard = TargetLine(8);

		// Small parts where a level holds them.
		WingShadow wingShadow = new GameObject("WingShadow").AddComponent<WingShadow>();
		wingShadow.wingSuitTransform = player.transform;
		new GameObject("Ambience").AddComponent<DestroySFX>();
		new GameObject("StartFlash").AddComponent<DestroyOnUpdate>();
		// The golden balloon hangs off the plain path: a flyer that banks right from the launch takes it.
		GameObject balloon = new GameObject("GoldBalloon");
		balloon.transform.position = new Vector3(53, -85, 138);
		balloon.AddComponent<RotateCharacter>();
		SphereCollider balloonZone = balloon.AddComponent<SphereCollider>();
		balloonZone.radius = 4;
		balloonZone.isTrigger = true;
		balloon.AddComponent<GoldBalloonTrigger>().wingsuitRef = wingsuit;
		GameObject flat = new GameObject("FlatGround");
		flat.transform.position = new Vector3(100000, 0, 0);
		ProceduralTerrain3D_2 grid = flat.AddComponent<ProceduralTerrain3D_2>();
		grid.meshWidth = 10;
		grid.meshLength = 10;
		grid.MeshMaterial = new Material();
	}

	static Vector3[] TargetLine(float sideStep)
	{
		Vector3[] line = new Vector3[TargetManager.noofTargets];
		for (int i = 0; i < line.Length; i++)
			line[i] = Path[i] + new Vector3((i % 2 == 0 ? 1 : -1) * sideStep, 0, 0);
		return line;
	}
}
