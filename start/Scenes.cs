// The start's scene builders: they name objects, add the game's components and set what the engine's inspector would.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// One Sprite per name, in this order, becomes UIManager.GunSprites in MainScene.
	/// </summary>
	static readonly string[] guns = { "Hunter", "Marksman", "Ranger", "Thunder" };
	/// <summary>
	/// Sprite names for UIManager.DinoRenders, kept in this order.
	/// </summary>
	static readonly string[] dinos = { "Allosaurus", "T_rex", "Compsogn", "Triceratops", "Parasaurolophus", "Tirano", "Spino", "Carnot", "Bronto" };

	/// <summary>
	/// Makes a scene object, optionally under a parent while keeping its local position, and adds
	/// the components in the order given. A RectTransform replaces the Transform rather than adding
	/// a second one.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Engine.Asset flags the object as an asset. It and everything under it are skipped by scene
	/// searches, Start and Update, and its Behaviours are never woken, so these objects serve only
	/// as originals to copy.
	/// </summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Engine.Asset(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Each Sprite carries only a name.
	/// </summary>
	static Sprite[] Sprites(string[] names) { return names.Select(n => new Sprite { name = n }).ToArray(); }

	/// <summary>
	/// Fills every public engine-typed field of the game's components that a builder left empty: a new child object
	/// named after the field carrying that component (a Button carries a child Text), a named asset, or an empty array.
	/// </summary>
	static void Fill()
	{
		// Components whose type comes from the engine assembly are skipped, so only the game's own
		// scripts get their fields filled.
		Assembly engine = typeof(Engine).Assembly;
		// Objects() is a snapshot that includes prefab assets, so prefab scripts are filled too.
		// Children made during this pass are not revisited, and their components are engine types
		// anyway.
		foreach (GameObject go in Engine.Objects())
			foreach (Component c in go.GetComponents<Component>().Where(c => c.GetType().Assembly != engine))
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					Type t = f.FieldType;
					// A value set by a builder is kept, which is why every scene calls Fill last.
					if (f.GetValue(c) != null) continue;
					// Arrays are tested before the assembly check. An array of any Object type,
					// the game's own scripts included, therefore becomes empty rather than null.
					if (t.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(t.GetElementType()))
						f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
					else if (!typeof(UnityEngine.Object).IsAssignableFrom(t) || t.Assembly != engine || typeof(MonoBehaviour).IsAssignableFrom(t)) continue;
					else if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
					{
						var asset = (UnityEngine.Object)Activator.CreateInstance(t);
						asset.name = f.Name;
						f.SetValue(c, asset);
					}
					else
					{
						// A component or GameObject field gets a child named after the field. For
						// example, a Text field named score gets a child score holding a new Text.
						// Under a prefab, that child belongs to the asset too.
						GameObject child = Go(f.Name, go.transform);
						// The Text child is made before the Button component is added to the same
						// child.
						if (t == typeof(Button)) Go("Text", child.transform, typeof(Text));
						f.SetValue(c, t == typeof(GameObject) ? child : child.AddComponent(t));
					}
				}
	}

	public static void SplashScene()
	{
		Go("StartGame", null, typeof(StartGame));
		Go("AllAds", null, typeof(AllAds), typeof(GoogleAnalyticsV4));
		Fill();
	}

	static GameObject Popup() { return Prefab("popup", typeof(RectTransform), typeof(PopUp)); }

	public static void MainScene()
	{
		GameObject canvas = Go("GameController", null, typeof(RectTransform), typeof(GameController));
		var gc = canvas.GetComponent<GameController>();
		gc.popup = Popup();
		gc.GameUp = Prefab("GameUp", typeof(RectTransform), typeof(GameUp));
		gc.GameOver = Prefab("GameOver", typeof(RectTransform), typeof(GameUp));
		// Index order matters: MainMenu at 0, LevelSelection at 2, Tasks at 3 and GunStore at 4
		// are reached by index below.
		gc.Menues = new[] { "MainMenu", "SeasonSelection", "LevelSelection", "Tasks", "GunStore", "MoreGames", "GameStore", "Settings" }
			.Select(n => Go(n, canvas.transform, typeof(CanvasGroup))).ToArray();
		Transform tasks = gc.Menues[3].transform;
		// Index 0 holds the daily tasks and index 1 the achievements, matching the two loops that
		// fill them.
		gc.Tasks = new[] { "DailyTasks", "GameAch" }.Select(n => Go(n, tasks, typeof(CanvasGroup))).ToArray();
		tasks.gameObject.AddComponent<TasksLoader>();
		for (int i = 1; i <= 3; i++) Go("DailyTask" + i, gc.Tasks[0].transform, typeof(DailyTaskComponent), typeof(AudioSource));
		for (int i = 1; i <= 4; i++) Go("Achievement" + i, gc.Tasks[1].transform, typeof(GameAchievementComponents), typeof(AudioSource));
		// The tag lets GameObject.FindWithTag("Tasks") find this badge while it is active.
		Go("TasksBadge", canvas.transform, typeof(Animator)).tag = "Tasks";
		gc.LiveDeerObj = Go("LiveDeerObj", canvas.transform);

		// The UIManager sits under the LevelSelection menu, so it is active only while that menu
		// is.
		var ui = Go("UIManager", gc.Menues[2].transform, typeof(UIManager), typeof(AudioSource)).GetComponent<UIManager>();
		ui.GunSprites = Sprites(guns);
		ui.DinoRenders = Sprites(dinos);
		ui.LoadingObj = Prefab("Loading", typeof(RectTransform), typeof(Loading));
		Go("ButtonClickActions", null, typeof(ButtonClickActions), typeof(AudioSource));
		gc.Menues[4].AddComponent<GunStore>();
		Go("UIEffects", canvas.transform, typeof(UIEffects));
		var tutorial = Go("TutorialGame", canvas.transform, typeof(TutorialGame)).GetComponent<TutorialGame>();
		tutorial.Steps = new[] { "step_1", "step_2", "step_3" }.Select(n => Go(n, tutorial.transform, typeof(CanvasGroup))).ToArray();
		// PlayButton is created here as a bare child of MainMenu and is the tutorial's only
		// object.
		tutorial.Objects = new[] { Go("PlayButton", gc.Menues[0].transform) };
		// This is the same LiveDeerObj the GameController holds, so both act on one object.
		Go("MainMenuDeerShowHide", null, typeof(MainMenuDeerShowHide)).GetComponent<MainMenuDeerShowHide>().Deer = gc.LiveDeerObj;
		Go("GameDataReader", null, typeof(GameDataReader));
		Fill();
	}

	/// <summary>
	/// Builds a dinosaur prefab. All dinosaurs share the same speeds, rest time and attacking
	/// distance; only the name and Attacker differ.
	/// </summary>
	static GameObject Dinosaur(string name, bool attacker)
	{
		GameObject dino = Prefab(name, typeof(Animal), typeof(NavMeshAgent), typeof(Animation), typeof(BoxCollider));
		var animal = dino.GetComponent<Animal>();
		animal.walkAnim = new[] { "walk" };
		animal.runAnim = new[] { "run" };
		animal.idleAnim = new[] { "idle" };
		animal.attackAnim = "attack";
		animal.HitAnim = "hit";
		animal.Attacker = attacker;
		animal.walkSpeed = 2;
		animal.runSpeed = 8;
		animal.restTime = 2;
		animal.attackingDistance = 3;
		var anim = dino.GetComponent<Animation>();
		// Adds empty clips under the very names set in the animation fields above, so a lookup by
		// those names finds a clip.
		foreach (string clip in new[] { "walk", "run", "idle", "attack", "hit" }) anim.AddClip(new AnimationClip(), clip);
		dino.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		return dino;
	}

	public static void GamePlayScene()
	{
		GameObject canvas = Go("Canvas", null, typeof(RectTransform));
		var gpc = Go("GamePlayController", null, typeof(GamePlayController), typeof(NavMeshAgent), typeof(AudioSource)).GetComponent<GamePlayController>();
		gpc.CanvasObj = canvas;
		gpc.PopObj = Popup();
		gpc.LoadingObj = Prefab("Loading", typeof(RectTransform), typeof(Loading));
		gpc.pauseMenu = Prefab("PauseMenu", typeof(RectTransform), typeof(CanvasGroup));
		// Allosaurus, T_rex, Carnotaurus, Tiranosaurus and Spinosaurus attack; the other four do
		// not.
		gpc._Allosaurus = Dinosaur("Allosaurus", true);
		gpc._T_rex = Dinosaur("T_rex", true);
		gpc._Compsogn = Dinosaur("Compsogn", false);
		gpc._Triceratops = Dinosaur("Triceratops", false);
		gpc._Parasaurolophus = Dinosaur("Parasaurolophus", false);
		gpc._Carnotaurus = Dinosaur("Carnotaurus", true);
		gpc._Tiranosaurus = Dinosaur("Tiranosaurus", true);
		gpc._Spinosaurus = Dinosaur("Spinosaurus", true);
		gpc._Brontosaurus = Dinosaur("Brontosaurus", false);
		// Tagged so GameObject.FindWithTag("Player") finds it.
		Go("Player").tag = "Player";

		var scenery = Go("SceneManager", null, typeof(SceneManager)).GetComponent<SceneManager>();
		scenery.DirectionLightColor_SpringDay = new Color32(255, 244, 214, 255);
		scenery.DirectionLightColor_SpringDust = new Color32(255, 170, 110, 255);
		scenery.DirectionLightColor_SnowDay = new Color32(220, 235, 255, 255);
		scenery.DirectionLightColor_SnowDust = new Color32(150, 160, 220, 255);
		scenery.DirectionLightColor_AutumnDay = new Color32(255, 210, 150, 255);
		scenery.DirectionLightColor_AutumnDust = new Color32(200, 120, 80, 255);

		GameObject bullet = Go("Bullet", null, typeof(Bullet_Preset_Controller), typeof(BoxCollider));
		// The bullet starts at (500, 1, 0) and the target at (500, 1, 60), 60 units further along
		// z.
		bullet.transform.position = new Vector3(500, 1, 0);
		var shot = bullet.GetComponent<Bullet_Preset_Controller>();
		shot.Cam = Go("Cam", bullet.transform, typeof(UnityStandardAssets.ImageEffects.MotionBlur));
		shot.ChildBullet = Go("ChildBullet", bullet.transform, typeof(MeshRenderer));
		shot.Explosion = Go("Explosion", bullet.transform);
		// Explosion is switched off on its own, so it stays hidden when the bullet is later
		// activated.
		shot.Explosion.SetActive(false);
		// With the bullet inactive, its Bullet_Preset_Controller and the Cam's MotionBlur are not
		// woken at load. Their Awake and OnEnable run only when the bullet is first activated.
		bullet.SetActive(false);
		GameObject target = Go("Target", null, typeof(BoxCollider));
		target.transform.position = new Vector3(500, 1, 60);
		target.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);

		GameObject emitter = Go("Emitter", null, typeof(ParticleEmitter), typeof(SplashScript_Legacy));
		emitter.transform.position = new Vector3(-300, 5, 0);
		// splash takes the Splash prefab's Transform, which belongs to an asset outside the scene.
		emitter.GetComponent<SplashScript_Legacy>().splash = Prefab("Splash").transform;
		Fill();
	}
}
