/*
 * Builds the game's three scenes in code, setting component fields as scene files would and
 * drawing on one shared Prefabs. Setup resets Engine, points the save at a folder, makes the
 * prefabs and registers each build method under its level number; Start then loads the main menu.
 * MainMenu makes the managers object and the menu UI, Garage makes a turntable bike with body
 * buttons, and Map makes the road, barriers, HUD, input and score panel. Label and Button are
 * small factories for NGUI labels and click triggers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using static Prefabs;

/// <summary>
/// Unity's part: the prefab assets and the game's scenes, with their fields set as the scene files
/// would set them. Tests build the same scenes.
/// </summary>
public static class Scenes
{
	public const int MainMenuLevel = 2, GarageLevel = 3, MapLevel = 4;
	public static Prefabs prefabs;

	/// <summary>
	/// A fresh engine with the save in saveFolder, the prefabs made and the scenes registered.
	/// </summary>
	public static void Setup(string saveFolder)
	{
		Engine.Reset();
		Application.persistentDataPath = saveFolder;
		// prefabs is assigned inside the callback, so Scenes.prefabs stays unset until
		// Engine.Build calls it.
		Engine.Build(() => prefabs = new Prefabs());
		Engine.AddScene(MainMenuLevel, "2_MainMenu", MainMenu);
		Engine.AddScene(GarageLevel, "3_Garage", Garage);
		Engine.AddScene(MapLevel, "4_Map", Map);
	}

	/// <summary>
	/// Starts the game: the main menu with the managers.
	/// </summary>
	public static void Start(string saveFolder)
	{
		Setup(saveFolder);
		Application.LoadLevel(MainMenuLevel);
		Engine.Frame();
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UIEventTrigger Button(string name, Transform parent, EventDelegate.Callback onClick)
	{
		UIEventTrigger button = Add<UIEventTrigger>(name, parent);
		// EventDelegate.Set replaces the list, so onClick holds only this callback.
		EventDelegate.Set(button.onClick, onClick);
		return button;
	}

	public static void MainMenu()
	{
		GameObject managers = Obj("Managers");
		Transform m = managers.transform;
		managers.AddComponent<MnApplication>();

		MnPlayer player = managers.AddComponent<MnPlayer>();
		player.profile.pPic = prefabs.texture;

		MnAssets assets = managers.AddComponent<MnAssets>();
		assets.baseMotor = prefabs.baseMotor;
		assets.mainCam = prefabs.mainCam;
		assets.missColliders = prefabs.missColliders;
		assets.botDriver = prefabs.botDriver;
		assets.floatingUI = prefabs.floatingUI;
		assets.audioSources = prefabs.audioSources;
		assets.dbBodies = prefabs.dbBodies;
		assets.dbRiders = prefabs.dbRiders;
		assets.dbLights = prefabs.dbLights;
		assets.dbExhaust = prefabs.dbExhaust;
		assets.dbEngineSounds = prefabs.dbEngineSounds;
		assets.dbTraffic = prefabs.dbTraffic;
		assets.memberIcons = prefabs.memberIcons;
		// mapMin takes MapLevel, which is 4. levels has five entries, indexes 0 to 4.
		assets.mapMin = MapLevel;
		assets.levels = new byte[] { 0, 0, 0, 0, 100 };
		assets.defaultSprite = prefabs.sprite;
		assets.defaultTexture = prefabs.texture;

		MnDebug debug = managers.AddComponent<MnDebug>();
		debug.debugParent = Obj("Debug", m);
		debug.debugLabel = Label("DebugLabel", debug.debugParent.transform);
		debug.fpsText = Label("Fps", debug.debugParent.transform);

		MnSound sound = managers.AddComponent<MnSound>();
		sound.musics = new[] { prefabs.clip };
		sound.musicSource = prefabs.Sound("Music", m);
		sound.coinShot = prefabs.Sound("CoinShot", m);
		sound.coinLoop = prefabs.Sound("CoinLoop", m);
		// Five flags, indexes 0 to 4: music is on for 0 to 3 and off for 4, and car effects are on
		// only for 3 and 4, which are GarageLevel and MapLevel.
		sound.musicScene = new[] { true, true, true, true, false };
		sound.carEffectScene = new[] { false, false, false, true, true };

		MnPopup popup = managers.AddComponent<MnPopup>();
		popup.popUpMenu = Obj("PopUp", m);
		popup.infoLabel = Label("Info", popup.popUpMenu.transform);
		popup.infoLocal = popup.infoLabel.gameObject.AddComponent<UILocalize>();
		// Each button first closes the popup, then runs the delegates MnPopup gave its second trigger.
		popup.okButton = Button("Ok", popup.popUpMenu.transform, popup.DisableAll).gameObject.AddComponent<UIEventTrigger>();
		popup.acceptButton = Button("Accept", popup.popUpMenu.transform, popup.DisableAll).gameObject.AddComponent<UIEventTrigger>();
		popup.declineButton = Button("Decline", popup.popUpMenu.transform, popup.DisableAll).gameObject.AddComponent<UIEventTrigger>();
		popup.popUpMenu.SetActive(false);

		managers.AddComponent<MnLoader>();
		// Two players matches MnRace's two-slot cars array, in which the opponent is at 1 -
		// myIndex.
		managers.AddComponent<MnPhoton>().maxPlayers = 2;
		managers.AddComponent<PhotonView>().viewID = 1;
		managers.AddComponent<MnClient>();
		managers.AddComponent<MnRoom>();
		managers.AddComponent<MnPurchase>();
		managers.AddComponent<MnFacebook>();
		managers.AddComponent<MnUltimate>();
		managers.AddComponent<MnAds>();
		managers.AddComponent<MnUnity>();
		managers.AddComponent<MnOneSignal>();

		GameObject menuObj = Obj("Menu");
		Transform u = menuObj.transform;
		MnMainMenu menu = menuObj.AddComponent<MnMainMenu>();
		menu.moneyLabel = Label("Money", u);
		menu.playerName = Label("Name", u);
		menu.memberSprite = Add<UI2DSprite>("Member", u);
		menu.avatarIcon = Add<UI2DSprite>("Avatar", u);
		menu.fbConnect = Obj("FbConnect", u);
		menu.gConnect = Obj("GConnect", u);
		menu.rankboard = Obj("Rankboard", u);
		menu.rankLabel = Label("Rank", menu.rankboard.transform);
		menu.scoreLabel = Label("Score", menu.rankboard.transform);
		menu.spOffer = Obj("SpecialOffer", u);
		menu.spOfferTimer = Label("OfferTimer", menu.spOffer.transform);
		menu.googlePlayButton = Obj("GooglePlay", u);
		menu.shopButton = Obj("ShopButton", u);
		menu.gameAdPopup = Obj("GameAd", u);

		menu.premPanel = Obj("Premium", u);
		// Premium1 gets prem 1 and price 1500, and Premium2 gets prem 2 and price 3000.
		for (int i = 1; i <= 2; i++)
		{
			PrmInfo info = Add<PrmInfo>("Premium" + i, menu.premPanel.transform);
			info.prem = i;
			info.price = i * 1500;
			info.priceLabel = Label("Price", info.transform);
			info.infoLabel = Label("Info", info.transform);
			info.lockSprite = Obj("Lock", info.transform);
			info.lockSprite.SetActive(false);
			info.currentText = Obj("Current", info.transform);
		}
		menu.premPanel.SetActive(false);

		menu.shopWindow = Obj("Shop", u);
		PurchaseButton coins = Add<PurchaseButton>("coins_1000", menu.shopWindow.transform);
		coins.id = "coins_1000";
		coins.reward = 1000;
		PurchaseButton allCars = Add<PurchaseButton>("open_allcar", menu.shopWindow.transform);
		allCars.id = "open_allcar";
		EventDelegate.Set(allCars.onSuccess, menu.uCarsSuccess);
		foreach (PurchaseButton button in new[] { coins, allCars })
		{
			button.priceLabel = Label("Price", button.transform);
			// The lambda looks up MnPopup.ins when OK is clicked, not when the scene is built.
			EventDelegate.Set(button.okButton, () => MnPopup.ins.DisableAll());
		}
		menu.shopWindow.SetActive(false);

		RoomSelection room = Add<RoomSelection>("RoomSelection", u);
		room.opponentName = Label("OpponentName", room.transform);
		room.opponentAvatar = Add<UI2DSprite>("OpponentAvatar", room.transform);
		room.opponentMember = Add<UI2DSprite>("OpponentMember", room.transform);
	}

	public static void Garage()
	{
		RotateTarget turntable = Add<RotateTarget>("Turntable");
		turntable.min = new Vector2(-10, -180);
		turntable.max = new Vector2(10, 180);
		turntable.autoSpeed = new Vector3(0, 5, 0);
		// This is a clone of the bike template, so its Floating child is still inactive.
		BuilderAll bike = Object.Instantiate(prefabs.baseMotor).GetComponent<BuilderAll>();
		bike.transform.SetParent(turntable.transform);

		PowersPanel panel = Add<PowersPanel>("Powers");
		panel.infos = new[] { Label("Name", panel.transform), Label("Tier", panel.transform) };
		panel.sprites = new UISprite[3];
		panel.labels = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			panel.sprites[i] = Add<UISprite>("Bar" + i, panel.transform);
			panel.labels[i] = Label("Value" + i, panel.transform);
		}

		Add<DragRotateObject>("DragArea").target = turntable;
		UIEventTrigger[] bodyButtons = new UIEventTrigger[prefabs.dbBodies.assets.Length];
		for (byte id = 0; id < bodyButtons.Length; id++)
		{
			// The copy is needed because a for variable is shared by all iterations. Lambdas that
			// captured id would all see its final value, 2 with two bodies, and DBM0.GetByID(2)
			// returns null.
			byte body = id;
			bodyButtons[id] = Button("Body" + id, panel.transform, () =>
			{
				bike.BuildMotor(body);
				panel.Set((AssetBody)MnAssets.ins.dbBodies.GetByID(body));
			});
		}
		// The bike is built, then its body is set from the save's lastBody, and the panel shows
		// the body that bike.motor names after those calls.
		Add<SingleTrigger>("OnStart").onStart.AddListener(() =>
		{
			bike.BuildAll();
			bike.BuildMotor(MnAssets.ins.assetSave.lastBody);
			panel.Set((AssetBody)MnAssets.ins.dbBodies.GetByID(bike.motor));
		});
	}

	public static void Map()
	{
		GameObject race = Obj("Race");
		race.AddComponent<MnRace>();
		MnRoad road = race.AddComponent<MnRoad>();
		// Lane centres are 3 apart. MnRace.SpawnCar puts bike 0 at -4.5 and bike 1 at -1.5.
		road.lanes = new[] { -4.5f, -1.5f, 1.5f, 4.5f };
		road.assetWheathers = prefabs.wheathers;
		race.AddComponent<NearColliders>().audiosource = prefabs.Sound("MissSound", race.transform);
		// Solid boxes 1 wide, centred at -6.5 and 6.5, cover -7 to -6 and 6 to 7, outside the
		// outer lanes; each is 100000 long, centred on z 0.
		Box(Obj("Barrier", race.transform, -6.5f), 1, 100000, false);
		Box(Obj("Barrier", race.transform, 6.5f), 1, 100000, false);

		GameObject hud = Obj("HUD");
		UIGame game = hud.AddComponent<UIGame>();
		game.missObj = Obj("Miss", hud.transform);
		game.missLabel = Label("MissLabel", game.missObj.transform);
		game.missObj.SetActive(false);

		MnInput input = hud.AddComponent<MnInput>();
		input.wheel = Add<UIWheel>("Wheel", hud.transform);
		input.wheel.pivot = Obj("WheelPivot", input.wheel.transform).transform;
		input.wheel.trigger = input.wheel.gameObject.AddComponent<SingleTrigger>();
		input.wheel.min = -90;
		input.wheel.max = 90;
		// MnInput reads wheel.value, which runs from -90 to 90, whenever the control is not
		// "gyro".
		input.wheel.isLerp = true;
		hud.AddComponent<InputCor>();

		MnScorePanel score = hud.AddComponent<MnScorePanel>();
		score.panel = Obj("ScorePanel", hud.transform);
		score.statusLabel = Label("Status", score.panel.transform);
		score.scoreLabel = Label("Score", score.panel.transform);
		Button("MenuButton", score.panel.transform, score.MenuButton);
		// The panel starts hidden. MenuButton is its only UIEventTrigger, which is the one Program
		// finds with GetComponentInChildren.
		score.panel.SetActive(false);
	}
}
