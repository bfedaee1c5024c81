/*
 * Runs the game from text commands, with no device. start resets the engine, makes the shared
 * assets into the static fields below, registers build as the scene "game" and runs one frame so
 * that the scene loads. build wires those assets into the scene objects, through public fields or,
 * for non-public ones, through set by reflection. Each later line goes to command, which turns it
 * into input state, a method call, delivered contacts or a message, and then steps the engine;
 * show prints the active hierarchy. An exception from a command is printed, and its frames still
 * run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = UnityEngine.Object;

// The engine's host: makes the assets once a run, builds the scene "game" as its scene file would hold it, and
// passes on touches, the mouse, button clicks, contacts and animation events typed as host commands.
public static class Game
{
	/// <summary>
	/// Only makeAssets fills these fields and build reads them, so makeAssets must run before the
	/// scene loads; build keeps the array order of ingredients and backgrounds in the managers and
	/// the shop.
	/// </summary>
	static IngredientProgression[] ingredients;
	static ScrObj_Background[] backgrounds;
	static BoolVariable firstLoad;
	static VideoClip[] videos;
	/// <summary>
	/// Name-keyed cache for blank.
	/// </summary>
	static Dictionary<string, Object> blanks;
	static Coin coin;
	static Bird bird;

	public static void start ()
	{
		Engine.Reset ();
		makeAssets ();
		SceneManager.Register ("game", build);
		// LoadScene only records the name, and the scene is built at the end of the next frame.
		// wait 0 gives max(1, round(0)) = 1 frame, and the extra step at the end of command then
		// runs the new scene's first frame.
		SceneManager.LoadScene ("game");
		command ("wait 0");
	}

	static T blank<T> (string name) where T : Object, new()
	{
		// The same name gives back the same object, so both sound buttons share their sprites. If
		// a name was first made as another type, the cast below throws InvalidCastException.
		if (!blanks.ContainsKey (name))
			blanks [name] = new T { name = name };
		return (T)blanks [name];
	}

	static GameObject make (string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		var g = new GameObject (name);
		g.transform.SetParent (parent);
		g.transform.position = new Vector3 (x, y);
		// The active state is set last, after parent and position. show skips an object made
		// inactive, together with all of its children.
		g.SetActive (active);
		return g;
	}

	static T add<T> (string name, Transform parent = null, float x = 0, float y = 0) where T : Component, new() => make (name, parent, x, y).AddComponent<T> ();

	/// <summary>
	/// The field must be declared on the target's type or be a non-private inherited one; otherwise
	/// GetField gives null and SetValue throws NullReferenceException.
	/// </summary>
	static void set (object target, string field, object value) =>
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);

	static void makeAssets ()
	{
		// Cleared on each run, so blanks from an earlier start are not handed out again.
		blanks = new Dictionary<string, Object> ();
		videos = new [] { blank<VideoClip> ("promo1"), blank<VideoClip> ("promo2") };
		firstLoad = ScriptableObject.CreateInstance<BoolVariable> ();
		firstLoad.InitialValue = true;
		firstLoad.OnAfterDeserialize ();

		// One HotFx prefab, with its particle system and fire sound in non-public fields, is
		// shared by every ingredient figure through hotFxInst.
		HotFx hotFx = Engine.Prefab ("HotFx").AddComponent<HotFx> ();
		set (hotFx, "fx", hotFx.gameObject.AddComponent<ParticleSystem> ());
		AudioSource fire = hotFx.gameObject.AddComponent<AudioSource> ();
		fire.clip = blank<AudioClip> ("fire");
		set (hotFx, "sfx", fire);

		string[] names = { "Bun", "Tomato", "Cheese" };
		ingredients = names.Select ((name, i) => {
			var p = ScriptableObject.CreateInstance<IngredientProgression> ();
			// The points needed grow by 3 per ingredient in list order: Bun 0, Tomato 3, Cheese 6.
			p.pointsRequire = 3 * i;
			p.unlockMessage = name + " unlocked!";
			p.figureInstance = Engine.Prefab (name).AddComponent<Figure> ();
			set (p.figureInstance, "hotFxInst", hotFx);
			// Each figure gets two parts tagged Ingredient, 0.3 apart in y, and each part has its
			// own body and collider; the collide and trigger commands use the first of these
			// colliders.
			for (int part = 0; part < 2; part++) {
				GameObject piece = make (name + " part" + part, p.figureInstance.transform, 0, part * 0.3f);
				piece.tag = "Ingredient";
				piece.AddComponent<FigureChild> ();
				piece.AddComponent<Rigidbody2D> ();
				piece.AddComponent<Collider2D> ();
			}
			return p;
		}).ToArray ();

		backgrounds = new [] { BackgroundType.forest, BackgroundType.hills, BackgroundType.autumn }.Select ((type, i) => {
			var b = ScriptableObject.CreateInstance<ScrObj_Background> ();
			b.type = type;
			b.category = ShopCategory.backgrounds;
			b.prefsKey = "bkg-" + type;
			b.paymentType = PaymentType.Coin;
			// Prices follow the list order: forest 0, hills 50 and autumn 100 coins. The prefsKey
			// becomes, for example, "bkg-hills".
			b.price = 50 * i;
			return b;
		}).ToArray ();

		coin = Engine.Prefab ("Coin").AddComponent<Coin> ();
		coin.rbody = coin.gameObject.AddComponent<Rigidbody2D> ();

		bird = Engine.Prefab ("Bird").AddComponent<Bird> ();
		Rigidbody2D body = bird.gameObject.AddComponent<Rigidbody2D> ();
		// With gravityScale 0, the stub physics adds no gravity, so only the velocity that game
		// code gives the bird moves it.
		body.gravityScale = 0;
		set (bird, "rbody", body);
		bird.gameObject.AddComponent<Collider2D> ();
		set (bird, "sfx", bird.gameObject.AddComponent<AudioSource> ());
		// Both views start inactive, so show lists neither of them until one is activated.
		set (bird, "birdViews", new [] { make ("View0", bird.transform, active: false).transform, make ("View1", bird.transform, active: false).transform });
		set (bird, "birdDeaths", new [] { Engine.Prefab ("Feathers0").AddComponent<ParticleSystem> (), Engine.Prefab ("Feathers1").AddComponent<ParticleSystem> () });
	}

	static T screen<T> (string name, bool open = false) where T : UiScreen, new()
	{
		T s = add<T> (name);
		// Only the content child carries the open state, and the screen object itself stays
		// active; of all the screens, only the main menu is built open.
		s.contentTr = make ("content", s.transform, active: open).transform;
		return s;
	}

	// The scene "game", in the order of its scene file; each serialized field is filled.
	static void build ()
	{
		add<AdManager> ("AdManager");
		add<PauseMan> ("PauseMan");
		add<PlayerInput> ("PlayerInput");
		add<Player> ("Player");

		SoundLib lib = add<SoundLib> ("SoundLib");
		// Every field declared on SoundLib itself is filled. An AudioClip field gets a clip named
		// after the field; any other field gets a two-clip array named field1 and field2, so a
		// field of another type makes SetValue throw. mainThemeMsc, below, is read from this fill.
		foreach (FieldInfo f in typeof (SoundLib).GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			f.SetValue (lib, f.FieldType == typeof (AudioClip) ? blank<AudioClip> (f.Name) : new [] { blank<AudioClip> (f.Name + "1"), blank<AudioClip> (f.Name + "2") });
		SoundManager sound = add<SoundManager> ("SoundManager");
		sound.efxSource = add<AudioSource> ("Sfx", sound.transform);
		sound.musicSource = add<AudioSource> ("Music", sound.transform);
		sound.musicSource.clip = lib.mainThemeMsc;

		Cam cam = add<Cam> ("Camera", null, 0, 0);
		// ScreenToWorldPoint adds the camera position, so a touched point comes out with z equal
		// to -10 plus the given z.
		cam.transform.position = new Vector3 (0, 0, -10);
		cam.cam = cam.gameObject.AddComponent<Camera> ();
		add<EventSystem> ("EventSystem");

		ProgressionManager progression = add<ProgressionManager> ("ProgressionManager");
		set (progression, "allIngredients", ingredients);
		// alwaysGive is the Bun, the one ingredient with a requirement of zero points.
		set (progression, "alwaysGive", ingredients [0]);

		FigureCreator creator = add<FigureCreator> ("FigureCreator");
		creator.slingshotAnimator = add<Animator> ("SlingshotAnim", creator.transform, 0, -4);
		creator.previewBall = make ("PreviewBall", creator.transform).transform;
		creator.createPosTr = make ("CreatePos", creator.transform, 0, -4).transform;
		Slingshot slingshot = add<Slingshot> ("Slingshot");
		LineRenderer fingerLine = add<LineRenderer> ("FingerLine", slingshot.transform);
		// The finger line gets two points, while the preview line keeps an empty point list until
		// game code sizes it.
		fingerLine.positionCount = 2;
		set (slingshot, "fingerLine", fingerLine);
		set (slingshot, "previewLine", add<LineRenderer> ("PreviewLine", slingshot.transform));

		add<HotMaker> ("HotMaker");
		HotMeter meter = add<HotMeter> ("HotMeter");
		GameObject hotContent = make ("content", meter.transform, active: false);
		set (meter, "content", hotContent.transform);
		set (meter, "barImg", add<Image> ("Bar", hotContent.transform));

		MoneyManager money = add<MoneyManager> ("MoneyManager");
		money.coinInst = coin;
		money.coinSfx = blank<AudioClip> ("coinSfx");
		BirdManager birds = add<BirdManager> ("BirdManager");
		set (birds, "birdHighCreatePos", make ("HighBirdStart", birds.transform, 0, 3).transform);
		set (birds, "birdLowCreatePos", make ("LowBirdStart", birds.transform, 0, 1).transform);
		set (birds, "birdInstance", bird);

		Giant giant = add<Giant> ("Giant", null, 0, 4);
		set (giant, "animator", giant.gameObject.AddComponent<Animator> ());
		AudioSource belch = giant.gameObject.AddComponent<AudioSource> ();
		belch.clip = blank<AudioClip> ("eructation");
		set (giant, "eructationSfx", belch);
		giant.gameObject.AddComponent<Collider2D> ();
		// Game code reaches these tagged colliders only through the host's collide and trigger
		// commands, which find them by a name prefix, as in "collide Throat".
		add<Collider2D> ("Throat", null, 0, 4.5f).gameObject.tag = "Throat";
		add<Eructatater> ("Eructatater", null, 0, 4).gameObject.AddComponent<Collider2D> ();
		Pan pan = add<Pan> ("Pan", null, 2, -5);
		pan.rbody = pan.gameObject.AddComponent<Rigidbody2D> ();
		pan.rbody.gravityScale = 0;
		pan.gameObject.AddComponent<Collider2D> ();
		add<Collider2D> ("Ground", null, 0, -7).gameObject.tag = "Destroyer";
		// There is one GameBackground per background asset, in the same order. IndexOf finds each
		// component's own slot by reference, so forest, hills and autumn pair with the scene
		// objects at the same index.
		GameBackground[] realBackgrounds = backgrounds.Select (b => add<GameBackground> ("Background " + b.type)).ToArray ();
		foreach (GameBackground b in realBackgrounds)
			b.bkgInfo = backgrounds [Array.IndexOf (realBackgrounds, b)];

		Sprite soundsOn = blank<Sprite> ("soundsOn"), soundsOff = blank<Sprite> ("soundsOff");
		MainMenuScreen menu = screen<MainMenuScreen> ("MainMenuScreen", true);
		menu.coinsText = add<Text> ("Coins", menu.contentTr);
		menu.instagramCoinTr = make ("InstagramCoin", menu.contentTr).transform;
		menu.facebookCoinTr = make ("FacebookCoin", menu.contentTr).transform;
		menu.instafaceTr = make ("Instaface", menu.contentTr).transform;
		menu.soundsImg = add<Image> ("SoundsBtn", menu.contentTr);
		menu.soundsOnSpr = soundsOn;
		menu.soundsOffSpr = soundsOff;

		GameScreen game = screen<GameScreen> ("GameScreen");
		game.scoreText = add<Text> ("Score", game.contentTr);
		game.coinsText = add<Text> ("Coins", game.contentTr, 3, 6.5f);
		// Three health icons, Health0 to Health2, all active at the start.
		game.healthIcons = Enumerable.Range (0, 3).Select (i => make ("Health" + i, game.contentTr).transform).ToArray ();

		PauseScreen pause = screen<PauseScreen> ("PauseScreen");
		pause.scoreText = add<Text> ("Score", pause.contentTr);
		pause.coinsText = add<Text> ("Coins", pause.contentTr);
		pause.soundsImg = add<Image> ("SoundsBtn", pause.contentTr);
		pause.soundsOnSpr = soundsOn;
		pause.soundsOffSpr = soundsOff;

		PromoScreen promo = screen<PromoScreen> ("PromoScreen");
		promo.promoImg = add<Image> ("Promo", promo.contentTr);
		promo.videoPl = add<VideoPlayer> ("Video", promo.contentTr);
		promo.clips = videos;
		promo.firstLoadVar = firstLoad;

		ShopScreen shop = screen<ShopScreen> ("ShopScreen");
		shop.coinsText = add<Text> ("Coins", shop.contentTr);
		shop.equipBtnBtn = make ("EquipBtn", shop.contentTr).transform;
		shop.usingNowBtnBtn = make ("UsingNowBtn", shop.contentTr).transform;
		shop.purchaseBtnBtn = make ("PurchaseBtn", shop.contentTr).transform;
		shop.priceText = add<Text> ("Price", shop.purchaseBtnBtn);
		shop.prevBtnBtn = make ("PrevBtn", shop.contentTr).transform;
		shop.nextBtnBtn = make ("NextBtn", shop.contentTr).transform;
		shop.backgrounds = backgrounds;
		shop.realBackgrounds = realBackgrounds;

		// The object is named "New best!", but its Text stays empty until game code sets it, so
		// once the notification is open, show prints empty quotes.
		add<Text> ("New best!", screen<NewBestNotification> ("NewBestNotification").contentTr);
		NewIngredientNotification unlocked = screen<NewIngredientNotification> ("NewIngredientNotification");
		unlocked.unlockedMsgText = add<Text> ("Message", unlocked.contentTr);

		GameOverScreen over = screen<GameOverScreen> ("GameOverScreen");
		over.scoreText = add<Text> ("Score", over.contentTr);
		over.bestscoreText = add<Text> ("Best", over.contentTr);
		over.coinsText = add<Text> ("Coins", over.contentTr);
		over.saveMeBtnBtn = make ("SaveMeBtn", over.contentTr).transform;
		// The double-coins button starts inactive, so show skips it.
		over.doubleCoinsBtnBtn = make ("DoubleCoinsBtn", over.contentTr, active: false).transform;
		add<ReloadBtn> ("ReloadBtn");
	}

	// One host command, then one frame (or, for wait, that much game time).
	public static void command (string line)
	{
		// A blank line returns before stepping, so it costs no frame.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		int frames = 1;
		// The invariant culture makes "0.5" parse the same under any locale. A missing or
		// malformed word throws; the catch below takes it, and the frame still runs.
		float number (int i) => float.Parse (words [i], CultureInfo.InvariantCulture);
		try {
			switch (words [0]) {
			case "click":
				string[] target = words [1].Split ('.');
				// The type name is looked up without a namespace, in the assembly that defines
				// UiScreen. GetMethod sees only public methods, and the call goes to the first
				// live object of that type.
				Type type = typeof (UiScreen).Assembly.GetType (target [0]);
				MethodInfo method = type.GetMethod (target [1]);
				int next = 2;
				// Arguments are drawn left to right from the words after the target. A Vector3
				// parameter takes three numbers and any other parameter takes one: a (Vector3,
				// float) method given "1 2 0 5" gets (1, 2, 0) and 5. A parameter of any other
				// type makes Invoke throw.
				object[] args = method.GetParameters ().Select (p => p.ParameterType == typeof (Vector3) ? (object)new Vector3 (number (next++), number (next++), number (next++)) : number (next++)).ToArray ();
				method.Invoke (Object.FindObjectOfType (type), args);
				break;
			case "touch":
			case "drag":
				// Replaces all touches with one touch at these screen pixels: touch starts it
				// (Began) and drag moves it (Moved).
				Input.touches = new [] { new Touch { position = new Vector2 (number (1), number (2)), phase = words [0] == "touch" ? TouchPhase.Began : TouchPhase.Moved } };
				break;
			case "release":
				// Every current touch ends where it is, and the frame loop below then drops it.
				Input.touches = Input.touches.Select (t => new Touch { position = t.position, phase = TouchPhase.Ended }).ToArray ();
				break;
			case "mouse":
				// Any word other than down releases button 0.
				Input.mouseHeld = words [1] == "down";
				break;
			case "collide":
			case "trigger":
				// The last Figure in FindObjectsOfType order stands for the thrown figure, through
				// its first collider. The other side is the last collider whose name starts with
				// the given prefix.
				Collider2D figure = Object.FindObjectsOfType<Figure> ().Last ().GetComponentsInChildren<Collider2D> () [0];
				Collider2D other = Object.FindObjectsOfType<Collider2D> ().Last (c => c.name.StartsWith (words [1]));
				bool hit = words [0] == "collide";
				// Both sides are told, each naming the other: collide sends OnCollisionEnter2D
				// with a Collision2D, and trigger sends OnTriggerStay2D with the bare collider.
				figure.gameObject.SendMessage (hit ? "OnCollisionEnter2D" : "OnTriggerStay2D", hit ? new Collision2D { collider = other } : other);
				other.gameObject.SendMessage (hit ? "OnCollisionEnter2D" : "OnTriggerStay2D", hit ? new Collision2D { collider = figure } : figure);
				break;
			case "send":
				// Calls a method by name on the first object whose name starts with the prefix, as
				// an animation event would.
				Object.FindObjectsOfType<Transform> ().First (t => t.name.StartsWith (words [1])).gameObject.SendMessage (words [2]);
				break;
			case "wait":
				// Converts seconds to frames, at least one: wait 0 steps one frame. Math.Round
				// rounds halves to even, so 2.5 frame times gives 2 frames.
				frames = Math.Max (1, (int)Math.Round (number (1) / Engine.frameTime));
				break;
			case "show":
				// Like every command, show is followed by a frame, so the game moves on after
				// printing.
				foreach (Transform root in Object.FindObjectsOfType<Transform> ().Where (t => t.parent == null))
					show (root, "");
				break;
			default:
				Console.WriteLine ("unknown command: " + line);
				break;
			}
		} catch (Exception e) {
			// GetBaseException unwraps the TargetInvocationException that Invoke throws, so the
			// game's own error message is printed.
			Console.WriteLine ("cannot do \"" + line + "\": " + e.GetBaseException ().Message);
		}
		for (int i = 0; i < frames; i++) {
			Engine.Step ();
			// After each frame, ended touches disappear and the rest turn Stationary, so the
			// Began, Moved and Ended phases each last exactly one frame.
			Input.touches = Input.touches.Where (t => t.phase != TouchPhase.Ended).Select (t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToArray ();
		}
		// A scene loaded in that frame is shown after its first frame, as on a device.
		if (Time.timeSinceLevelLoad == 0)
			Engine.Step ();
	}

	// An active object with what a player sees of it, then its active children, indented.
	static void show (Transform t, string indent)
	{
		// This checks activeSelf, and the recursion stops at an inactive object, so an inactive
		// parent hides its whole subtree.
		if (!t.gameObject.activeSelf)
			return;
		string seen = "";
		if (t.GetComponent<Text> () is Text text)
			seen += " \"" + text.text + "\"";
		if (t.GetComponent<Image> () is Image image)
			seen += " [" + image.sprite?.name + " " + image.fillAmount.ToString ("0.00") + "]";
		if (t.GetComponent<LineRenderer> () is LineRenderer line && line.enabled)
			seen += " line of " + line.positionCount + " points";
		if (t.GetComponent<Rigidbody2D> () != null || t.GetComponent<Camera> () != null)
			seen += " at " + t.position + " turned " + (Mathf.Atan2 (t.right.y, t.right.x) * Mathf.Rad2Deg).ToString ("0");
		Console.WriteLine (indent + t.name + seen);
		foreach (Transform child in t)
			show (child, indent + "  ");
	}
}
