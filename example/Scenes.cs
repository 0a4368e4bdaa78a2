/*
 * Maps four scene names to builder methods, and Level1 and Level2 share one builder. Each builder
 * creates objects through Obj and its small helpers, adds the game scripts and fills their public
 * fields. Reusable pieces such as panels, vehicles, areas and props are built in full and then
 * handed to Engine.Prefab, which returns what the script field keeps. Most helpers return the
 * object they were given, so calls can nest, and tags are set to material names that the scripts
 * compare against.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.SceneUtils;
using UnityStandardAssets.Vehicles.Car;
using Bigfoot;

/// <summary>
/// Builds the scenes the scripts load, as the editor would have saved them, with blank art.
/// </summary>
public static class Scenes {
	public static void Register() {
		Engine.RegisterScene("Splash", Splash);
		Engine.RegisterScene("Menu", Menu);
		// Both levels are built by one method; only Level2 also gets the crane box areas.
		Engine.RegisterScene("Level1", () => Level(false));
		Engine.RegisterScene("Level2", () => Level(true));
	}

	#region helpers
	/// <summary>
	/// The parent is set before the position, so x, y and z are local to the parent; without a
	/// parent they place the object at the scene root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Off and Tag return their argument, so they can wrap a creation call inline, as in
	/// Off(Label(...).gameObject).
	/// </summary>
	static GameObject Off(GameObject go) {
		go.SetActive(false);
		return go;
	}

	static GameObject Tag(GameObject go, string tag) {
		go.tag = tag;
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text) {
		var label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The BoxCollider lets the click command reach the object, and the UIButton's onClick list
	/// gets a delegate to method on target.
	/// </summary>
	static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method) {
		var go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return go;
	}

	/// <summary>
	/// Each call adds another UIButtonActivate, so stacking calls on one button gives it several,
	/// each with its own target and state.
	/// </summary>
	static GameObject Activate(GameObject button, GameObject target, bool state) {
		var activate = button.AddComponent<UIButtonActivate>();
		activate.target = target;
		activate.state = state;
		return button;
	}

	/// <summary>
	/// A Close object gets no UIButton, only a collider and the activate component, so clicking it
	/// only sets target's active state.
	/// </summary>
	static GameObject Close(string name, GameObject parent, GameObject target, bool state) {
		var go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		return Activate(go, target, state);
	}

	/// <summary>
	/// The art is blank; only the name matters, and it is what Show prints for sprites.
	/// </summary>
	static Texture2D Tex(string name) {
		var texture = new Texture2D(64, 64);
		texture.name = name;
		return texture;
	}

	static Sprite Spr(string name) {
		var sprite = Sprite.Create(Tex(name), new Rect(0, 0, 64, 64), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	/// <summary>
	/// One sprite per MissionType, in enum order.
	/// </summary>
	static Sprite[] Sprites(string prefix) {
		// With prefix "Icon", the name LOADER gives a sprite named IconLOADER. Index i matches the
		// i-th entry of Enum.GetNames, which lists names in value order.
		return Enum.GetNames(typeof(MissionType)).Select(n => Spr(prefix + n)).ToArray();
	}

	/// <summary>
	/// seconds fills TimeToDoTheTask and minutes fills MinutesToCompletion; the rewards follow in
	/// the order coins, cash and xp.
	/// </summary>
	static MissionDTO Contract(int number, string scene, float seconds, int minutes, int coins, int cash, int xp, params Step[] steps) {
		return new MissionDTO { LevelNumber = number, SceneName = scene, TimeToDoTheTask = seconds, MinutesToCompletion = minutes, CoinReward = coins, CashReward = cash, Xp = xp, Steps = steps };
	}

	static Step Task(MissionType type, int amount) {
		return new Step { TypeVehicle = type, Amount = amount };
	}
	#endregion

	static void Splash() {
		var splash = Obj("Splash").AddComponent<SplashController>();
		splash.CompanySplash = Obj("CompanyLogo", splash.gameObject);
		splash.CompanySplash.AddComponent<UI2DSprite>().sprite2D = Spr("CompanyLogo");
		splash.TimeToWait = 3;
	}

	#region menu
	static void Menu() {
		var root = Obj("UIRoot");
		var map = Obj("Map", root).AddComponent<MapController>();
		// For i from 0 to 4, x runs -400, -200, 0, 200, 400, and i % 2 sets y to 0 or 150 in turn,
		// which gives a zigzag row.
		map.SpawnPoints = Enumerable.Range(0, 5).Select(i => Obj("Spawn" + i, map.gameObject, -400 + i * 200, (i % 2) * 150)).ToArray();
		map.MissionParent = Obj("Missions", map.gameObject);

		var speedUp = Obj("SpeedUp").AddComponent<SpeedUpPanel>();
		// The Timer and the UILabel share one object, because Timer writes its countdown into the
		// UILabel found on its own object when it starts.
		speedUp.Timer = speedUp.gameObject.AddComponent<Timer>();
		speedUp.gameObject.AddComponent<UILabel>();
		speedUp.CoinLabel = Label("SpeedUpPrice", speedUp.gameObject, "0");
		Button("SpeedUpBuy", speedUp.gameObject, speedUp, "BuyWithCoins");
		var mission = Obj("Mission");
		mission.AddComponent<MissionButton>().SpeedUpPanelPrefab = Engine.Prefab(speedUp.gameObject);
		mission.AddComponent<Timer>();
		mission.AddComponent<UILabel>().text = "Contract";
		mission.AddComponent<BoxCollider>();
		// Each mission copy carries a Timer, a label and a BoxCollider, the collider making it
		// reachable by click.
		map.MissionPrefab = Engine.Prefab(mission);

		var won = Obj("ContractWon").AddComponent<ContractCompletedPanel>();
		won.CashLabel = Label("ContractCash", won.gameObject, "");
		won.CoinsLabel = Label("ContractCoins", won.gameObject, "");
		won.XpLabel = Label("ContractXp", won.gameObject, "");
		// The close button targets the panel itself with false, so clicking it hides the panel.
		Close("ContractWonClose", won.gameObject, won.gameObject, false);
		map.ContractWonPanel = Engine.Prefab(won.gameObject);

		// For example, contract 1 runs in Level1 with 240 seconds for the task and 2 minutes to
		// completion, and pays 8 coins, 2500 cash and 1500 xp. Its steps are 2 units for
		// STEAMROLLER and 400 for MIXER.
		map.FirstMissions = new[] {
			Contract(0, "Level1", 120, 1, 5, 1500, 1200, Task(MissionType.LOADER, 3)),
			Contract(1, "Level1", 240, 2, 8, 2500, 1500, Task(MissionType.STEAMROLLER, 2), Task(MissionType.MIXER, 400)),
			Contract(2, "Level2", 300, 3, 12, 4000, 2500, Task(MissionType.EXCAVATOR, 100), Task(MissionType.CRANE, 2))
		};

		Obj("Inventory", root).AddComponent<InventoryController>();
		Obj("Achievements", root).AddComponent<AchievementController>();
		Obj("UserLevel", root).AddComponent<UserLevelController>();

		var shop = Obj("Shop", root);
		shop.AddComponent<BoxCollider>();
		var equipment = shop.AddComponent<EquipmentController>();
		equipment.BuyEquipment = VehicleShop();
		var coinShopButton = Button("CoinShopButton", root, equipment, "ShowCurrencyShop");
		var coins = Obj("CoinShop").AddComponent<BuyCoinsController>();
		// There are three labels, Coins_100, Coins_500 and Coins_1200, each starting inactive with
		// text such as "100 coins".
		coins.Coins = new[] { 100, 500, 1200 }.Select(n => Off(Label("Coins_" + n, coins.gameObject, n + " coins").gameObject)).ToArray();
		Button("CoinsPrev", coins.gameObject, coins, "ShowPrev");
		Button("CoinsNext", coins.gameObject, coins, "ShowNext");
		Close("CoinsClose", coins.gameObject, coins.gameObject, false);
		equipment.BuyCurrency = Engine.Prefab(coins.gameObject);

		var panel = Obj("Objectives", root).AddComponent<ObjectivePanel>();
		var box = panel.Container = Obj("ObjectivesContainer", panel.gameObject);
		panel.ToHide = new[] { shop, coinShopButton };
		panel.CoinAmount = Label("CoinAmount", box, "0");
		panel.CashAmount = Label("CashAmount", box, "0");
		panel.Grid = Obj("Steps", box).AddComponent<UIGrid>();
		panel.Grid.cellHeight = 100;
		panel.PlayButton = new[] { Button("Play", box, panel, "StartMission").GetComponent<UIButton>() };
		panel.RequiredLabel = Off(Label("RequiredLabel", box, "Buy the required vehicle first").gameObject);
		// The container goes last, after the hidden objects are shown again.
		Activate(Activate(Close("ObjectivesClose", box, shop, true), coinShopButton, true), box, false);
		// The objectives container starts hidden while the panel object itself stays active.
		Off(box);
		var step = Obj("Step").AddComponent<StepUI>();
		step.VehicleImage = Obj("StepVehicle", step.gameObject).AddComponent<UI2DSprite>();
		step.CompletedImage = Obj("StepDone", step.gameObject).AddComponent<UI2DSprite>();
		panel.StepPrefab = Engine.Prefab(step.gameObject);
		panel.Images = Sprites("Image");
		panel.Completed = new[] { Spr("Pending"), Spr("Completed") };
	}

	/// <summary>
	/// One inactive page per vehicle, its first child holding the price and buy objects.
	/// </summary>
	static GameObject VehicleShop() {
		// types and prices pair up by index, so STEAMROLLER costs 1000 and CRANE costs 20.
		MissionType[] types = { MissionType.LOADER, MissionType.STEAMROLLER, MissionType.MIXER, MissionType.EXCAVATOR, MissionType.CRANE };
		int[] prices = { 0, 1000, 2000, 10, 20 };
		var shop = Obj("VehicleShop").AddComponent<BuyEquipmentController>();
		shop.Vehicles = new GameObject[types.Length];
		for (int i = 0; i < types.Length; i++) {
			// The first three vehicles are bought with cash and the last two with coins. The price
			// label therefore reads "1000 cash" for STEAMROLLER and "10 coins" for EXCAVATOR.
			var currency = i < 3 ? BuyItem.Currency.CASH : BuyItem.Currency.COINS;
			var page = shop.Vehicles[i] = Label("Vehicle_" + types[i], shop.gameObject, types[i].ToString()).gameObject;
			var offer = Obj("Offer_" + types[i], page);
			Label("Price_" + types[i], offer, prices[i] + " " + currency.ToString().ToLower());
			var buy = Obj("Buy_" + types[i], offer);
			buy.AddComponent<BoxCollider>();
			var item = buy.AddComponent<BuyItem>();
			item.Vehicle = types[i];
			item.BuyWith = currency;
			item.Price = prices[i];
			// The warning tween runs the alpha from 0 to 1 over one second. It starts at value 0
			// and disabled, so the warning is invisible until the tween is enabled.
			var warning = item.NotEnough = Label("NotEnough_" + types[i], offer, "Not enough money").gameObject.AddComponent<TweenAlpha>();
			warning.from = warning.value = 0;
			warning.to = warning.duration = 1;
			warning.enabled = false;
			// Every page starts inactive.
			Off(page);
		}
		Button("ShopPrev", shop.gameObject, shop, "ShowPrev");
		Button("ShopNext", shop.gameObject, shop, "ShowNext");
		Close("ShopClose", shop.gameObject, shop.gameObject, false);
		return Engine.Prefab(shop.gameObject);
	}
	#endregion

	#region levels
	static void Level(bool cranes) {
		var game = Obj("GameController").AddComponent<GameController>();
		var cameras = Obj("Cameras").AddComponent<CameraController>();
		cameras.Free = cameras.gameObject.AddComponent<FreeLookCam>();
		cameras.Auto = cameras.gameObject.AddComponent<AutoCam>();
		cameras.Auto.enabled = false;
		// The camera sits two levels down, under Pivot inside Cameras, and carries the MainCamera
		// tag that Unity's Camera.main looks up.
		var main = Tag(Obj("MainCamera", Obj("Pivot", cameras.gameObject)), "MainCamera");
		main.AddComponent<Camera>();
		main.AddComponent<MouseLook>();
		var ramp = main.AddComponent<ColorCorrectionEffect>();
		ramp.shader = Shader.Find("Hidden/Color Correction");
		ramp.textureRamp = Tex("Ramp");
		main.AddComponent<EdgeDetectEffect>().shader = Shader.Find("Hidden/Edge Detect X");
		game.Cameras = Off(cameras.gameObject);
		game.NGUI_Cam = Obj("NGUICamera");
		game.NGUI_Cam.AddComponent<Camera>();
		Off(game.NGUI_Cam);

		game.Loader = Loader();
		game.SteamRoller = Steamroller();
		game.Mixer = Mixer();
		game.Excavator = Excavator();
		game.Crane = Crane();

		game.LostPanel = Obj("LostPanel");
		Label("LostText", game.LostPanel, "Time is up!");
		Button("PlayAgain", game.LostPanel, game, "PlayAgain");
		Button("LostMenu", game.LostPanel, game, "BackToMenu");
		Off(game.LostPanel);

		// Four columns 20 apart: slot 5 is in column 1 and row 1, which gives (-10, 0, 30).
		game.GrassGrid = Slots("GrassGrid", "Grass", 8, i => new Vector3(-30 + (i % 4) * 20, 0, 10 + (i / 4) * 20));
		// Six per row, with rows 10 apart: slot 37 is in column 1 and row 6, which gives (-30, 0,
		// -80).
		game.Streets = Slots("Streets", "Street", 38, i => new Vector3(-50 + (i % 6) * 20, 0, -20 - (i / 6) * 10));
		// Three areas sit at x 70, with z at -20, 0 and 20; the crane areas mirror this at x -70,
		// four of them from z -30.
		game.MoreBoxesAreas = Slots("MoreBoxesAreas", "BoxArea", 3, i => new Vector3(70, 0, -20 + i * 20));
		if (cranes) {
			game.CraneBoxesAreas = Slots("CraneBoxesAreas", "CraneArea", 4, i => new Vector3(-70, 0, -30 + i * 20));
		}

		// ActionArea compares each hitting object's tag with its accepted material names, so the
		// props and vehicle parts here are tagged BOX, CEMENT, DIRT or ASPHALT. With
		// MaterialObjective 0, ActionArea.Count returns at once, while StreetPiece's 1 lets one
		// ASPHALT hit complete its task.
		game.FillAreas = new[] { Area("FillArea", ConstructionMaterialType.CEMENT, 0) };
		game.DropObjectAreas = new[] { Area("DropArea", ConstructionMaterialType.BOX, 0) };
		game.DropObjects = new[] { Prop("Box") };
		game.StreetsAreas = new[] { Area("StreetPiece", ConstructionMaterialType.ASPHALT, 1) };
		game.CraneBoxes = new[] { Prop("CraneBox") };
		game.Containers = new[] { Area("Container", ConstructionMaterialType.DIRT, 0) };
		// The pile slides inside its own root, so its local positions don't move it off the slot.
		var pile = Obj("DirtPile");
		var dirt = Tag(Obj("DirtMountain", pile), "DIRT");
		dirt.AddComponent<BoxCollider>();
		var mountain = dirt.AddComponent<DirtMountain>();
		mountain.Steps = 4;
		mountain.Speed = 1;
		mountain.EndPosition = new Vector3(0, -2, 0);
		game.DirtMountains = new[] { Engine.Prefab(pile) };

		// The Timer writes mm:ss into the Countdown label on its own object.
		game.TimerLabel = Label("Countdown", null, "00:00").gameObject.AddComponent<Timer>();
		var hud = Obj("Objective").AddComponent<InGameObjective>();
		hud.Icon = Obj("ObjectiveIcon", hud.gameObject).AddComponent<UI2DSprite>();
		hud.Label = Label("ObjectiveLabel", hud.gameObject, "");
		hud.Icons = Sprites("Icon");

		var pause = Obj("Pause");
		pause.AddComponent<PauseButton>().ColliderButton = pause.AddComponent<BoxCollider>();
		var paused = Obj("PausePanel").AddComponent<PausePanel>();
		paused.Container = Obj("PauseContainer", paused.gameObject);
		Button("Resume", paused.Container, paused, "Resume");
		Button("PauseMenu", paused.Container, paused, "GoToMenu");
		Off(paused.Container);

		var won = Obj("LevelWon").AddComponent<LevelWon>();
		var box = won.Container = Obj("WonContainer", won.gameObject);
		won.Cash = Label("WonCash", box, "");
		won.Coin = Label("WonCoin", box, "");
		won.XP = Label("WonXP", box, "");
		won.TimeToWait = Label("WonWait", box, "Come back in {0} minutes for the reward");
		Button("WonMenu", box, won, "GoToMenu");
		Off(box);

		var notice = Obj("StepCompleted").AddComponent<StepCompelted>();
		var tween = notice.ShowTween = Label("StepNotice", notice.gameObject, "Step completed!").gameObject.AddComponent<TweenPosition>();
		// The notice starts 500 units below its rest position and slides to zero in half a second,
		// staying still until the tween is enabled.
		tween.transform.localPosition = tween.from = new Vector3(0, -500, 0);
		tween.to = Vector3.zero;
		tween.duration = 0.5f;
		tween.enabled = false;
		notice.ShowTime = 2;

		Obj("Marker").AddComponent<PlaceTargetWithMouse>().setTargetOn = cameras.gameObject;
		var ground = Obj("Ground").AddComponent<BoxCollider>();
		// The box is 1 thick and centred at y -0.5, so its top face lies at y 0, and it spans 200
		// by 200.
		ground.center = new Vector3(0, -0.5f, 0);
		ground.size = new Vector3(200, 1, 200);
	}

	static Transform Slots(string name, string child, int count, Func<int, Vector3> position) {
		var parent = Obj(name);
		for (int i = 0; i < count; i++) {
			// The children are named child plus index, such as Grass0 to Grass7, and are placed
			// relative to the parent.
			Obj(child + i, parent).transform.localPosition = position(i);
		}
		return parent.transform;
	}

	static GameObject Area(string name, ConstructionMaterialType material, int objective) {
		var go = Obj(name);
		go.AddComponent<BoxCollider>();
		var area = go.AddComponent<ActionArea>();
		area.AcceptedMaterials = new[] { material };
		area.MaterialObjective = objective;
		return Engine.Prefab(go);
	}

	static GameObject Prop(string name) {
		// The BOX tag is what the drop areas and the crane hook accept.
		var go = Tag(Obj(name), "BOX");
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		return Engine.Prefab(go);
	}
	#endregion

	#region vehicles
	static GameObject Vehicle(string name) {
		// Every vehicle is tagged Player and has a Rigidbody, a BoxCollider and a CarController
		// with the same speed and steering limits.
		var go = Tag(Obj(name), "Player");
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		var car = go.AddComponent<CarController>();
		car.MaxSpeed = 10;
		car.MaxSteerAngle = 30;
		return go;
	}

	/// <summary>
	/// Adds the control screen and fills its TouchScreenVal fields from "Field column row": a 150x150 button in a grid of 180
	/// pixel cells from the top left of a 1280x720 screen, its texture named after the field. Drive buttons sit bottom right,
	/// leaving the middle of the screen for the camera.
	/// </summary>
	static T Controls<T>(GameObject vehicle, params string[] pads) where T : ControlsUI {
		var controls = vehicle.AddComponent<T>();
		// Every vehicle also gets the accelerate and brake pads. "AccelerateButton 6 3" gives
		// Rect(1100, 560, 150, 150).
		foreach (string pad in pads.Concat(new[] { "AccelerateButton 6 3", "BrakeButton 5 3" })) {
			string[] p = pad.Split(' ');
			int col = int.Parse(p[1]), row = int.Parse(p[2]);
			// Each pad name must be a public field of T, since the field is looked up by that name
			// on the control type.
			typeof(T).GetField(p[0]).SetValue(controls, new TouchScreenVal { Area = new Rect(20 + col * 180, 20 + row * 180, 150, 150), Texture = Tex(p[0]) });
		}
		return controls;
	}

	static CraneArm Arm(GameObject go, Vector3 initial, Vector3 end) {
		var arm = go.AddComponent<CraneArm>();
		arm.InitialPosition = initial;
		arm.EndPosition = end;
		return arm;
	}

	static GameObject Loader() {
		var loader = Vehicle("Loader");
		var controller = loader.AddComponent<LoaderController>();
		controller.Lift = Obj("Lift", loader, 0, 0.5f, -1.68f);
		controller.MoveSpeedY = 0.1f;
		controller.MoveSpeedZ = 0.01f;
		Controls<ControlUILoader>(loader, "LiftUp 0 2", "LiftDown 0 3");
		return Engine.Prefab(loader);
	}

	static GameObject Steamroller() {
		var roller = Vehicle("Steamroller");
		var controller = roller.AddComponent<SteamrollerController>();
		// The roller is tagged ASPHALT and has a collider, so it is what the street pieces count.
		controller.RollingThing = Tag(Obj("Roller", roller, 0, 0.7f, 2), "ASPHALT");
		controller.RollingThing.AddComponent<BoxCollider>();
		controller.TurningSpeed = 10;
		Controls<ControlsUI>(roller);
		return Engine.Prefab(roller);
	}

	static GameObject Mixer() {
		var mixer = Vehicle("Mixer");
		var controller = mixer.AddComponent<MixerController>();
		controller.MixingThing = Obj("Drum", mixer, 0, 2, -1);
		// FallingCement is tagged CEMENT, which FillArea accepts; "particles FillArea
		// FallingCement N" uses this system.
		controller.FallingCement = Tag(Obj("FallingCement", mixer, 0, 1, -3), "CEMENT").AddComponent<ParticleSystem>();
		controller.TurningSpeed = 2;
		Controls<ControlUIMixer>(mixer, "ActivateMixer 0 2", "StopMixer 0 3");
		return Engine.Prefab(mixer);
	}

	static GameObject Excavator() {
		var excavator = Vehicle("Excavator");
		var controller = excavator.AddComponent<ExcavatorController>();
		controller.Base = Obj("Base", excavator, 0, 1, 0);
		controller.Arm1 = Obj("Arm1", controller.Base, 0, 1, 1);
		controller.Arm2 = Obj("Arm2", controller.Arm1, 0, 0, 2);
		controller.Shovel = Obj("Shovel", controller.Arm2, 0, 0, 2);
		// The chained assignment sets all three speeds to 30.
		controller.ArmSpeed = controller.RotationSpeed = controller.ShovelSpeed = 30;
		controller.Shovel.AddComponent<BoxCollider>();
		var shovel = controller.Shovel.AddComponent<Shovel>();
		shovel.AcceptedTypes = new[] { ConstructionMaterialType.DIRT };
		// The dirt load starts inactive and slides from y -0.3 to 0.2 within the shovel.
		shovel.DirtTaken = Arm(Off(Obj("DirtLoad", controller.Shovel)), new Vector3(0, -0.3f, 0), new Vector3(0, 0.2f, 0));
		// The DIRT tag matches what the Container area accepts.
		shovel.FallingDirt = Tag(Obj("FallingDirt", controller.Shovel), "DIRT").AddComponent<ParticleSystem>();
		Controls<ControlUIExcavator>(excavator, "LockToGround 0 0", "UnlockFromGround 1 0", "RotateLeft 0 3", "RotateRight 1 3",
			"LeanForward 0 2", "LeanBackwards 1 2", "Expand 6 1", "Contract 6 2", "ShovelUp 5 1", "ShovelDown 5 2");
		return Engine.Prefab(excavator);
	}

	static GameObject Crane() {
		var crane = Vehicle("Crane");
		var controller = crane.AddComponent<CraneController>();
		controller.Crane = Obj("Turret", crane, 0, 1.5f, 0);
		controller.Crane1 = Obj("Boom", controller.Crane, 0, 1, 0);
		// Stage2 is a child of Stage1, so its extension adds to Stage1's, and the hook hangs 2
		// below Stage2.
		var stage1 = Obj("Stage1", controller.Crane1);
		controller.Arm1 = Arm(stage1, new Vector3(0, 0, 2), new Vector3(0, 0, 6));
		controller.Arm2 = Arm(Obj("Stage2", stage1), Vector3.zero, new Vector3(0, 0, 4));
		controller.ArmSpeed = 0.5f;
		controller.RotationSpeed = 30;
		var hook = Obj("Hook", controller.Arm2.gameObject, 0, -2, 0);
		hook.AddComponent<CraneHook>().AcceptedType = ConstructionMaterialType.BOX;
		hook.AddComponent<Rigidbody>();
		hook.AddComponent<BoxCollider>();
		Controls<ControlUICrane>(crane, "LockToGround 0 0", "UnlockFromGround 1 0", "RotateLeft 0 3", "RotateRight 1 3",
			"Lift 0 2", "Drop 1 2", "Expand 6 1", "Contract 6 2");
		return Engine.Prefab(crane);
	}
	#endregion
}
