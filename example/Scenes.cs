// The host's scenes and prefabs, built in code as the engine would load them from the game's scene
// files: the objects by the names and tags the scripts find them by, the components with their
// inspector references, and the buttons wired to the methods they call. Art is a blank placeholder.
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;

/// <summary>
/// Builds the host's scenes in code and registers them by index, and registers a prefab under each
/// path the scenes load, such as "DeerPhoton" for the online animals.
/// </summary>
public static class Scenes
{
	// The animals of the world: name, health, health packs, damage, and where their area lies.
	static readonly string[] AnimalNames = { "Deer", "Rabbit", "Buffalo", "Wolf", "SheWolf" };
	/// <summary>
	/// Indexed in step with AnimalNames: Buffalo, index 2, gets 38 health, one health pack and 10
	/// damage.
	/// </summary>
	static readonly float[] AnimalHealth = { 18, 8, 38, 28, 28 };
	static readonly int[] AnimalPacks = { 0, 0, 1, 1, 1 };
	static readonly int[] AnimalDamage = { 5, 2, 10, 8, 8 };

	// Scene objects are made inactive and switched on in the order made once the scene is whole,
	// so that each Awake finds its references set, as a loaded scene's do.
	static List<GameObject> roots = new List<GameObject>();

	public static void Register()
	{
		// Index 0 is the main menu, 1 the online world and 2 the offline world, which differ only
		// in the online flag.
		SceneManager.Register(0, MainMenuScene);
		SceneManager.Register(1, () => WorldScene(true));
		SceneManager.Register(2, () => WorldScene(false));
		// Prefabs are built once here, before any scene, so the first scene load can already copy
		// them.
		Prefabs();
	}

	static GameObject Make(string name, GameObject parent, string tag = null, bool active = true)
	{
		// The parent is set with worldPositionStays false, so a child keeps its own local
		// position; a child made inactive stays off whatever its parent does.
		GameObject go = new GameObject(name);
		if (parent)
			go.transform.SetParent(parent.transform, false);
		if (tag != null)
			go.tag = tag;
		go.SetActive(active);
		return go;
	}

	static GameObject Root(string name, string tag = null, bool active = true)
	{
		// A root always starts inactive; only roots with active true are queued for SwitchOn, so
		// the others, such as hidden panels, stay off until game code shows them.
		GameObject go = Make(name, null, tag, false);
		if (active)
			roots.Add(go);
		return go;
	}

	static GameObject Place(string name, string tag, Vector3 position, float size)
	{
		// A queued root at a world position, with a capsule of the given size.
		GameObject go = Root(name, tag);
		go.transform.position = position;
		go.AddComponent<CapsuleCollider>().size = size;
		return go;
	}

	static GameObject Prefab(string path, string tag = null)
	{
		// The object is named after the last path segment, so "WolfPrefabsRagdoll/Deer" gives
		// "Deer", but it is registered under the full path; it is neither parented nor queued.
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Register(path, go);
		if (tag != null)
			go.tag = tag;
		return go;
	}

	static void SwitchOn()
	{
		// Activates in the order the roots were made; clearing the list keeps one scene's roots
		// from being switched on again while the next is built.
		foreach (GameObject go in roots)
			go.SetActive(true);
		roots.Clear();
	}

	static Text Txt(GameObject parent, string name, string text = "")
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Img(GameObject parent, string name)
	{
		return Make(name, parent).AddComponent<Image>();
	}

	static Button Btn(GameObject parent, string name, Object target, string method, object argument = null, bool active = true)
	{
		GameObject go = Make(name, parent, null, active);
		// Every button carries an Image, which Host.Describe reads for its sprite.
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		// Without a target no listener is added, and callers wire their own, as ColourButtons
		// does.
		if (target)
			button.onClick.AddPersistentListener(target, method, argument);
		return button;
	}

	// A HUD button: its first child is the tutorial's "Indication".
	static GameObject HudButton(GameObject parent, string name, Object target, string method, object argument, bool active, List<GameObject> list)
	{
		GameObject button = Btn(parent, name, target, method, argument, active).gameObject;
		// The Indication starts inactive, so Host lists the button as indicated only once it is
		// switched on.
		Make("Indication", button, null, false);
		// The list ends up as UIReferenceManager.Buttons, in the order the buttons were made.
		list.Add(button);
		return button;
	}

	static GameObject Panel(GameObject parent, string name, string text)
	{
		// Every panel starts hidden: with a parent as an inactive child, without one as an
		// unqueued root.
		GameObject panel = parent ? Make(name, parent, null, false) : Root(name, null, false);
		// The text child swaps Panel for Text in the name, so "NamePanel" holds "NameText".
		Txt(panel, name.Replace("Panel", "Text"), text);
		return panel;
	}

	static Sprite[] Sprites(string suffix, params string[] names)
	{
		Sprite[] sprites = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++)
			sprites[i] = new Sprite { name = names[i] + suffix };
		return sprites;
	}

	// A row of 19 bars, lit through their CanvasGroups.
	static VolumeSetting Bars(GameObject parent, string name, bool evolve)
	{
		GameObject row = Make(name, parent);
		VolumeSetting volume = row.AddComponent<VolumeSetting>();
		volume.Evolve = evolve;
		// The bars hang under a "<name>Fill" child: "Volume" gets VolumeFill holding Bar1 to
		// Bar19, the CanvasGroups that Host.Look counts.
		volume.FillBar = Make(name + "Fill", row);
		for (int i = 0; i < 19; i++)
			Make("Bar" + (i + 1), volume.FillBar).AddComponent<CanvasGroup>();
		return volume;
	}

	static void Services()
	{
		// Both scenes get the same SoundManager and QualitySetting.
		GameObject sound = Root("SoundManager");
		sound.AddComponent<AudioSource>();
		string[] clips = { "Click", "PowerUp", "LevelUp", "QuestComplete", "Water", "Roar", "Stag", "Rabbit", "Buffalo", "Attack", "FightEffect" };
		SoundManager manager = sound.AddComponent<SoundManager>();
		manager.Clips = new AudioClip[clips.Length];
		// One clip per name, in the order of the list.
		for (int i = 0; i < clips.Length; i++)
			manager.Clips[i] = new AudioClip(clips[i]);
		Root("QualitySetting").AddComponent<QualitySetting>();
	}

	static void MainMenuScene()
	{
		GameObject camera = Root("Main Camera", "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<TouchCamera>();
		Services();
		Root("TapdaqUIManager").AddComponent<TapdaqUIManager>();

		GameObject menuObject = Root("MainMenu");
		MainMenu menu = menuObject.AddComponent<MainMenu>();
		foreach (string name in new[] { "Online", "Offline", "PrivacyPolicy", "facebook", "twitter" })
			Btn(menuObject, name, menu, "MainMenuButtonPress", name);
		// The name popup, its field and its Submit button start hidden with NamePanel.
		menu.PlayerNamePopup = Panel(menuObject, "NamePanel", "Your name in the online room");
		menu.userName = Make("NameField", menu.PlayerNamePopup).AddComponent<InputField>();
		Btn(menu.PlayerNamePopup, "Submit", menu, "MainMenuButtonPress", "Submit");

		GameObject configObject = Root("Config");
		Config config = configObject.AddComponent<Config>();
		Btn(configObject, "SignIn", config, "signin");
		Btn(configObject, "Leaderboard", config, "ShowLeaderBoard");
		// Runs last, so every reference above is set before any Awake runs.
		SwitchOn();
	}

	static void WorldScene(bool online)
	{
		// Builds the camera, world, HUD, menu and managers as inactive roots, wires their
		// references and switches them on at the end; online decides whether animals come from the
		// network and whether a Player is placed.
		GameObject cameraObject = Root("Main Camera", "MainCamera");
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<SmoothFollow>();
		cameraObject.AddComponent<ScreenOverlay>();
		cameraObject.AddComponent<TouchCamera>();
		Services();
		GameObject effects = Root("EffectReferance");
		effects.AddComponent<EffectReferance>();
		// Both effects start off; Host.Look lists them under Effects only once they are switched
		// on.
		Make("DustStorm", effects, null, false);
		Make("NightVision", effects, null, false);

		// The world: places the wolf can go to, each a trigger.
		GameObject start = Root("PlayerStartPosition");
		// Water is also the WaterArrow's target, set further down.
		GameObject water = Place("Water", "Water", new Vector3(100, 0, 0), 5);
		DenScript den = Place("Pride Rocks", "DenArea", new Vector3(0, 0, 100), 5).AddComponent<DenScript>();
		den.DenID = "Den1";
		den.DenName = "Pride Rocks";
		Place("SneakArea", "SneakArea", new Vector3(-100, 0, 0), 5);
		Place("Graveyard", "Graveyard", new Vector3(0, 0, -100), 5);
		Place("PowerAttackPickup", "PowerAttack", new Vector3(100, 0, 100), 2);
		Place("ElectricAttackPickup", "ElectricAttack", new Vector3(-100, 0, 100), 2);
		Place("Cub Area", "Area", new Vector3(0, 0, 300), 20);
		// Not queued: both animal groups, and the animals under them, stay off until game code
		// activates them; they are handed to PlyerSaveData below.
		GameObject allAnimals = Root("AllAnimals", null, false);
		GameObject tutorialAnimals = Root("tutorialAnimals", null, false);
		for (int i = 0; i < AnimalNames.Length; i++)
		{
			// Areas run along z = -300 from x = 300, spaced 300 apart, so Deer sits at 300 and
			// SheWolf at 1500; each "<name>Area" matches the WalkAreaName that Animal gives the
			// prefab.
			Vector3 area = new Vector3(300 + 300 * i, 0, -300);
			Place(AnimalNames[i] + "Area", "Area", area, 1);
			// Online animals are network scene objects from the "<name>Photon" prefabs; offline
			// ones are copies of the ragdoll prefabs under AllAnimals.
			if (online)
				PhotonNetwork.InstantiateSceneObject(AnimalNames[i] + "Photon", area, Quaternion.identity, 0, null);
			else
				WorldAnimal(AnimalNames[i], area, allAnimals);
		}
		// One more rabbit for the tutorial, built in both modes, at x = 0.
		WorldAnimal("Rabbit", new Vector3(0, 0, -300), tutorialAnimals);

		// The HUD.
		List<GameObject> buttons = new List<GameObject>();
		GameObject hud = Root("InGameHud", "InGameHud");
		PlayerSelectionSystem selection = hud.AddComponent<PlayerSelectionSystem>();
		ControllerUi controllerUi = hud.AddComponent<ControllerUi>();
		GameObject top = Make("TopBar", hud);
		selection.Speed = Img(top, "SpeedBar");
		selection.Health = Img(top, "HealthBar");
		selection.Hunger = Img(top, "HungerBar");
		selection.Thirst = Img(top, "ThirstBar");
		Txt(Make("Level", hud), "LevelText");
		Text xpText = Txt(hud, "XpText");
		Image xpFill = Img(hud, "XpBar");
		GameObject statsArea = Make("PlayerStatsArea", hud);
		statsArea.AddComponent<CanvasGroup>();
		buttons.Add(statsArea);
		GameObject controls = Make("Controls", hud);
		HudButton(controls, "Attack", controllerUi, "AttackButton", null, true, buttons);
		// These start hidden, while Attack, Sprint, NightVision, TouchPanel and the special
		// attacks show from the start; each passes its own name to onButtonPress.
		foreach (string name in new[] { "Eat", "Store", "Drink", "Pee", "Sleep", "Mate", "JoinClan", "Grab", "Sneak" })
			HudButton(controls, name, controllerUi, "onButtonPress", name, false, buttons);
		foreach (string name in new[] { "Sprint", "NightVision" })
			HudButton(controls, name, controllerUi, "onButtonPress", name, true, buttons);
		// TouchPanel gets no listener.
		HudButton(controls, "TouchPanel", null, null, null, true, buttons);
		CurrentPower power = hud.AddComponent<CurrentPower>();
		// Both special attacks are enabled in CurrentPower.
		power.PowerAttack = power.ElectricAttack = true;
		power.PowerAttackButton = SpecialAttackButton(controls, "PowerAttack", controllerUi, buttons);
		power.ElectricAttackButton = SpecialAttackButton(controls, "ElectricAttack", controllerUi, buttons);
		GameObject denStats = Make("DenStats", controls, null, false);
		Txt(denStats, "DenStatsText");
		buttons.Add(denStats);
		GameObject arrow = Make("WaterArrow", hud);
		Direction direction = arrow.AddComponent<Direction>();
		direction.target = water.transform;
		direction.speed = 2;
		Make("Arrow", arrow).AddComponent<MeshRenderer>();

		// The quest list is a hidden root: the Quests button shows it and CloseQuests hides it,
		// both through SetActive.
		GameObject questList = Panel(null, "QuestListPanel", "Quests");
		QuestStats questStats = questList.AddComponent<QuestStats>();
		questStats.QuestText = Txt(questList, "QuestList");
		questList.AddComponent<QuestPopup>();
		Btn(questList, "CloseQuests", questList, "SetActive", false);
		Button questButton = Btn(controls, "Quests", questList, "SetActive", true);

		GameObject menuObject = InGameMenu(online);
		Button menuButton = Btn(controls, "Menu", menuObject, "SetActive", true);
		// A second listener on the same button also calls the menu's MainMenu.Start.
		menuButton.onClick.AddPersistentListener(menuObject.GetComponent<MainMenu>(), "Start");

		UIReferenceManager references = Root("UIReferenceManager").AddComponent<UIReferenceManager>();
		references.MainMenuReferance = menuObject;
		references.HudControls = new[] { controls };
		references.Buttons = buttons.ToArray();
		references.WaterArrow = direction;

		// The LevelManager object and what it looks after.
		GameObject levelObject = Root("LevelManager", "LevelManager");
		LevelManager level = levelObject.AddComponent<LevelManager>();
		PlyerSaveData save = levelObject.AddComponent<PlyerSaveData>();
		QuestManager quests = levelObject.AddComponent<QuestManager>();
		level.XpText = xpText;
		level.XpFill = xpFill;
		level.DenStats = denStats;
		level.menuHud = menuObject;
		level.male = new Sprite { name = "Male" };
		level.female = new Sprite { name = "Female" };
		// Not made through Root, so this button is a parentless inactive object that SwitchOn
		// never touches.
		level.closeBtn = Btn(null, "CloseDenView", level, "CloseDenView", null, false).gameObject;
		level.popup = Panel(null, "MessagePanel", "");
		level.popupText = Txt(level.popup, "Message");
		// Okay calls OnButtonPress on a PopUp added to the message panel itself.
		Btn(level.popup, "Okay", level.popup.AddComponent<PopUp>(), "OnButtonPress", "Okay");
		level.QuestTutorial = Panel(null, "QuestTutorialPanel", "Open the quest list to see your quests");
		Button questTutorialOk = Btn(level.QuestTutorial, "QuestTutorialOk", level, "InvokeMenuTutorial");
		// Two listeners run here: InvokeMenuTutorial on the LevelManager, then hiding the quest
		// tutorial.
		questTutorialOk.onClick.AddPersistentListener(level.QuestTutorial, "SetActive", false);
		level.MenuTutorial = Panel(null, "MenuTutorialPanel", "Open the menu to evolve your wolf");
		Btn(level.MenuTutorial, "MenuTutorialOk", level.MenuTutorial, "SetActive", false);
		save.PlayerStartPosition = start.transform;
		save.AllAnimals = allAnimals;
		save.tutorialAnimals = tutorialAnimals;
		quests.QuestButton = questButton.gameObject;

		UniStormMobileWeatherSystem_C weather = Root("UniStorm", "UniStorm").AddComponent<UniStormMobileWeatherSystem_C>();
		// The weather starts at hour 17 and spends 30 seconds on each hour.
		weather.StartHour = 17;
		weather.SecondsPerHour = 30;

		GameObject tutorialObject = Root("TutorialManager", "TutorialManager");
		TutorialManager tutorial = tutorialObject.AddComponent<TutorialManager>();
		string[] steps = { "Welcome to the pack. Your wolf is hungry and thirsty.", "Go to the water and drink.", "Hunt the rabbit: attack it.", "Eat the carcass.", "Mark the den at Pride Rocks.", "Sleep in your den." };
		tutorial.Steps = new GameObject[steps.Length];
		// Six hidden panels, Tutorial1Panel to Tutorial6Panel, under TutorialManager; only the
		// first gets a button, which calls NextState.
		for (int i = 0; i < steps.Length; i++)
			tutorial.Steps[i] = Panel(tutorialObject, "Tutorial" + (i + 1) + "Panel", steps[i]);
		Btn(tutorial.Steps[0], "TutorialOk", tutorial, "NextState");

		// Only the online world places a Player here, with network components, the player finder
		// and the player list.
		if (online)
		{
			Wolf(Root("Player", "Player"), false, true);
			Root("FindCurrentPlayer").AddComponent<FindCurrentPlayer>();
			GameObject list = Root("PlayerList");
			list.AddComponent<PlayersInfo>().Message = Txt(list, "KillMessage");
		}
		// Everything queued above switches on only now.
		SwitchOn();
	}

	static Button SpecialAttackButton(GameObject controls, string name, ControllerUi controllerUi, List<GameObject> buttons)
	{
		// A special attack button gets a Count text and a "<name>Lock" button that passes the same
		// name to OnLockButtonPress; the Button returned goes to CurrentPower.
		GameObject button = HudButton(controls, name, controllerUi, "onButtonPress", name, true, buttons);
		Txt(button, "Count");
		Btn(button, name + "Lock", controllerUi, "OnLockButtonPress", name);
		return button.GetComponent<Button>();
	}

	// An animal of the world, a copy of its prefab as the respawn makes it.
	static void WorldAnimal(string name, Vector3 position, GameObject group)
	{
		// Loads the offline prefab that Animal registered under "WolfPrefabsRagdoll/<name>",
		// renames the copy to the bare name and parents it in the group.
		GameObject animal = (GameObject)Object.Instantiate(Resources.Load("WolfPrefabsRagdoll/" + name), position, Quaternion.identity);
		animal.name = name;
		animal.transform.SetParent(group.transform);
	}

	static GameObject InGameMenu(bool online)
	{
		// An unqueued root: the menu stays hidden until the Menu button shows it.
		GameObject menuObject = Root("InGameMenu", null, false);
		MainMenu menu = menuObject.AddComponent<MainMenu>();
		string[] tabs = { "Evolve", "Map", "Customization", "Store", "Settings", "Info", "Pride", "Storage" };
		menu.MenuButtons = new Button[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
			menu.MenuButtons[i] = Btn(menuObject, tabs[i], menu, "OnButtonPress", tabs[i] == "Pride" ? "Clan" : tabs[i]);
		menu.UnSelected = Sprites(" Off", tabs);
		menu.Selected = Sprites(" On", tabs);
		Btn(menuObject, "ExitMenu", menu, "ExitMenu");
		Btn(menuObject, "MainMenuButton", menu, "LoadMainMenu");
		menu.CurrentLevelText = Txt(menuObject, "MenuLevel");
		menu.EvolveTutorial = Panel(menuObject, "EvolveTutorialPanel", "Spend gems to evolve your wolf");
		Btn(menu.EvolveTutorial, "EvolveTutorialOk", menu.EvolveTutorial, "SetActive", false);

		menu.Evolove = Panel(menuObject, "EvolvePanel", "Evolve");
		Evolve evolve = menu.Evolove.AddComponent<Evolve>();
		evolve.EvolveText = Txt(menu.Evolove, "EvolveLabels");
		evolve.EvolveValue = Txt(menu.Evolove, "EvolveValues");
		// Each stat gets one bar row with a cost text and an up button.
		evolve.AgilityVolume = EvolveStat(menu.Evolove, "Agility", evolve, "IncreaseAgility");
		evolve.DexterityVolume = EvolveStat(menu.Evolove, "Dexterity", evolve, "IncreaseDexterity");
		evolve.VitalityVolume = EvolveStat(menu.Evolove, "Vitality", evolve, "IncreaseVitality");

		menu.Map = Panel(menuObject, "MapPanel", "The map of the valley");
		menu.Customization = Panel(menuObject, "CustomizationPanel", "Your wolf");
		// A pride panel: it binds to the controlled wolf when first shown; its health is only kept
		// off the forced-empty top bar.
		PlayerHealthSystem colours = Make("Colours", menu.Customization).AddComponent<PlayerHealthSystem>();
		colours.pride = true;
		// Both values are set to 1.
		colours.CurrentHealth = colours.MaxHealth = 1;
		colours.LionName = Txt(colours.gameObject, "CustomizeName");
		colours.DeathTimerText = Txt(colours.gameObject, "CustomizeTimer");
		ColourButtons(colours.gameObject, colours);
		menu.Store = Panel(menuObject, "StorePanel", "The store");

		menu.Setting = Panel(menuObject, "SettingsPanel", "Sound");
		// The volume bars don't evolve, unlike the evolve and storage rows; up and down call
		// IncreaseInVolume and DescreaseInVolume.
		VolumeSetting volume = Bars(menu.Setting, "Volume", false);
		Btn(menu.Setting, "VolumeUp", volume, "IncreaseInVolume");
		Btn(menu.Setting, "VolumeDown", volume, "DescreaseInVolume");

		menu.Info = Panel(menuObject, "InfoPanel", "Info");
		InfoMenu info = menu.Info.AddComponent<InfoMenu>();
		string[] infoTabs = { "General", "Controls", "Upgrades", "Bonding", "Breeding" };
		info.MenuButtons = new Button[infoTabs.Length];
		for (int i = 0; i < infoTabs.Length; i++)
			info.MenuButtons[i] = Btn(menu.Info, infoTabs[i], info, "OnButtonPress", infoTabs[i]);
		info.UnSelected = Sprites(" Off", infoTabs);
		info.Selected = Sprites(" On", infoTabs);
		info.General = Panel(menu.Info, "GeneralPanel", "Lead your pack through the valley.");
		info.Controls = Panel(menu.Info, "ControlsPanel", "Attack, eat, drink and mark dens with the buttons.");
		info.Upgrades = Panel(menu.Info, "UpgradesPanel", "Gems evolve agility, dexterity and vitality.");
		info.Bonding = Panel(menu.Info, "BondingPanel", "Defeated wolves can join your pack.");
		info.Breeding = Panel(menu.Info, "BreedingPanel", "Mate in an owned den to raise a cub.");

		menu.Clan = Panel(menuObject, "PridePanel", "Pride");
		Pride pride = menu.Clan.AddComponent<Pride>();
		pride.Clan = Panel(menu.Clan, "ClanPanel", "Your pack");
		// One row more than Constants.MaxPartnerCount, named Member1 onwards, each with a name and
		// four stat bars.
		for (int i = 1; i <= Constants.MaxPartnerCount + 1; i++)
		{
			GameObject row = Make("Member" + i, pride.Clan);
			PrideStats stats = row.AddComponent<PrideStats>();
			stats.Name = Txt(row, "MemberName");
			stats.PlayerStats.Speed = Img(row, "MemberSpeedBar");
			stats.PlayerStats.Health = Img(row, "MemberHealthBar");
			stats.PlayerStats.Hunger = Img(row, "MemberHungerBar");
			stats.PlayerStats.Thirst = Img(row, "MemberThirstBar");
		}
		pride.Kids = Panel(menu.Clan, "KidsPanel", "Your kids");
		Kids kids = pride.Kids.AddComponent<Kids>();
		kids.container = Make("KidList", pride.Kids);
		Make("KidHeader", kids.container);
		// NoKidsPanel starts hidden like every panel.
		kids.deadBg = Panel(pride.Kids, "NoKidsPanel", "No kids yet");
		Btn(pride.Kids, "FreeGems", kids, "FreeGem");
		// The two tabs pass "Clan" and "Kids" to Pride.OnButtonPress; their sprites are set below
		// by name.
		pride.ClanButton = Btn(menu.Clan, "ClanTab", pride, "OnButtonPress", "Clan").gameObject;
		pride.KidsButton = Btn(menu.Clan, "KidsTab", pride, "OnButtonPress", "Kids").gameObject;
		pride.ClanSelected = new Sprite { name = "Clan On" };
		pride.ClanDeselected = new Sprite { name = "Clan Off" };
		pride.KidsSelected = new Sprite { name = "Kids On" };
		pride.KidsDeselected = new Sprite { name = "Kids Off" };

		menu.Storage = Panel(menuObject, "StoragePanel", "Food storage");
		FoodStorage storage = menu.Storage.AddComponent<FoodStorage>();
		storage.HungerBar = Img(menu.Storage, "StorageHungerBar");
		// The storage row evolves and is marked as food.
		storage.StorageBar = Bars(menu.Storage, "Storage", true);
		storage.StorageBar.Food = true;
		storage.storageBarText = Txt(menu.Storage, "StorageAmount");
		// All three buttons call StorageActions; FeedPack passes "Eat".
		Btn(menu.Storage, "Refill", storage, "StorageActions", "Refill");
		Btn(menu.Storage, "FeedPack", storage, "StorageActions", "Eat");
		Btn(menu.Storage, "FreeGems", storage, "StorageActions", "FreeGems");
		return menuObject;
	}

	static VolumeSetting EvolveStat(GameObject panel, string name, Evolve evolve, string increase)
	{
		// For example, "Agility" gives the bars, AgilityCost and AgilityUp, which calls
		// IncreaseAgility.
		VolumeSetting stat = Bars(panel, name, true);
		stat.UpgradText = Txt(stat.gameObject, name + "Cost");
		Btn(stat.gameObject, name + "Up", evolve, increase);
		return stat;
	}

	// A wolf: the player's, a partner or (online) the local player placed in the room.
	static void Wolf(GameObject wolf, bool female, bool online)
	{
		wolf.AddComponent<Animator>();
		wolf.AddComponent<Rigidbody>();
		wolf.AddComponent<NavMeshAgent>();
		wolf.AddComponent<NavMeshObstacle>();
		wolf.AddComponent<BehaviorTree>();
		wolf.AddComponent<CapsuleCollider>();
		GameObject body = Make("wolf_Wolf_polySurface1", wolf);
		// Colour tells the sexes apart: grey for a male, a light brown for a female.
		body.AddComponent<SkinnedMeshRenderer>().material = new Material { color = female ? new Color(0.8f, 0.7f, 0.6f) : Color.gray };
		Make("FollowTarget", wolf);
		Make("ColorCamera", wolf, null, false);
		// Network components are added only for the online Player, before the stats, collision and
		// Controller components.
		if (online)
		{
			wolf.AddComponent<PhotonView>();
			wolf.AddComponent<SyncPlayerPosition>();
		}
		wolf.AddComponent<PlayerStatsSystem>();
		wolf.AddComponent<PlayerCollisionSystem>();
		Controller controller = wolf.AddComponent<Controller>();
		// Every wolf starts at 100 health with a DragPoint child.
		controller.Health = 100;
		controller.isFemale = female;
		controller.DragPoint = Make("DragPoint", wolf);
	}

	static void Animal(string name, int index, bool online)
	{
		// Online and offline copies differ in path, "DeerPhoton" against
		// "WolfPrefabsRagdoll/Deer", the names WorldScene loads them by.
		GameObject animal = Prefab(online ? name + "Photon" : "WolfPrefabsRagdoll/" + name, "Enemy");
		animal.AddComponent<Animator>();
		animal.AddComponent<Rigidbody>();
		animal.AddComponent<NavMeshAgent>();
		// The tree's Speed of 5 matches charactor.speed below.
		animal.AddComponent<BehaviorTree>().SetVariableValue("Speed", 5f);
		animal.AddComponent<CapsuleCollider>().size = 2;
		Make("Body", animal).AddComponent<SkinnedMeshRenderer>().material = new Material();
		if (online)
		{
			animal.AddComponent<PhotonView>();
			animal.AddComponent<SyncNpcPosition>();
		}
		Charactor charactor = animal.AddComponent<Charactor>();
		charactor.speed = 5;
		charactor.Health = AnimalHealth[index];
		charactor.HealthPack = AnimalPacks[index];
		charactor.damge = AnimalDamage[index];
		charactor.DeadPack = 3;
		charactor.WalkAreaName = name + "Area";
		// The hit effect starts off, with a DeactiveWithTime time of 1.
		charactor.HitEffect = Make("HitEffect", animal, null, false);
		charactor.HitEffect.AddComponent<DeactiveWithTime>().time = 1;
		// The wild wolves are wolves too: defeated, they can join the pack.
		if (name.Contains("Wolf"))
		{
			Controller wolf = animal.AddComponent<Controller>();
			wolf.IsEnemy = true;
			wolf.isFemale = name == "SheWolf";
		}
	}

	// Buttons that tint the wolf of a PlayerHealthSystem with their own colour.
	static void ColourButtons(GameObject parent, PlayerHealthSystem target)
	{
		foreach (Color colour in new[] { Color.red, Color.white, Color.black })
		{
			// Three buttons named after their colour, each tinting its own Image and passing it to
			// SetColor.
			Button button = Btn(parent, colour == Color.red ? "Red" : colour == Color.white ? "White" : "Black", null, null);
			button.GetComponent<Image>().color = colour;
			button.onClick.AddPersistentListener(target, "SetColor", button.GetComponent<Image>());
		}
	}

	// A popup; value: it shows PopUp's figure (Xp).
	static GameObject Popup(string path, string message, bool value, params string[] buttons)
	{
		// Tagged PopUp, so Host.Look lists them; each button id is both the object name and the
		// argument to OnButtonPress.
		GameObject popup = Prefab(path, "PopUp");
		PopUp script = popup.AddComponent<PopUp>();
		Txt(popup, "Message", message);
		if (value)
			script.Xp = Txt(popup, "Value");
		foreach (string id in buttons)
			Btn(popup, id, script, "OnButtonPress", id);
		return popup;
	}

	static void Prefabs()
	{
		// The player and the two partners share Wolf; only the female partner gets female set.
		Wolf(Prefab("Prefabs/Player2", "Player"), false, false);
		Wolf(Prefab("WolfPrefabsRagdoll/WolfMalePartner"), false, false);
		Wolf(Prefab("WolfPrefabsRagdoll/WolfFemalePartner"), true, false);
		foreach (string cubPath in new[] { "WolfPrefabsRagdoll/Cub", "WolfPrefabsRagdoll/CubGrown" })
		{
			// Both cubs grab through themselves, using their own Animator, and are draggable.
			GameObject cub = Prefab(cubPath, "Cub");
			Animator animator = cub.AddComponent<Animator>();
			cub.AddComponent<Rigidbody>();
			cub.AddComponent<NavMeshAgent>();
			cub.AddComponent<BehaviorTree>();
			cub.AddComponent<CapsuleCollider>();
			cub.AddComponent<Cub>();
			GrabObject grab = cub.AddComponent<GrabObject>();
			grab.PlayerObject = cub;
			grab.ObjectAnimator = animator;
			grab.isDragAble = true;
		}
		// Each animal gets two prefabs, offline and online, ten in all.
		for (int i = 0; i < AnimalNames.Length; i++)
		{
			Animal(AnimalNames[i], i, false);
			Animal(AnimalNames[i], i, true);
		}
		GameObject meat = Prefab("Prefabs/RibCage_Meat", "Meat");
		meat.AddComponent<Animator>();
		meat.AddComponent<Rigidbody>();
		meat.AddComponent<CapsuleCollider>();
		// The meat carries a Charactor with health 1 and three dead packs.
		Charactor ribs = meat.AddComponent<Charactor>();
		ribs.Health = 1;
		ribs.DeadPack = 3;

		// The pack's HUD panel, one a member.
		GameObject panel = Prefab("UIPrefabs/Player1");
		PlayerHealthSystem health = panel.AddComponent<PlayerHealthSystem>();
		health.LionName = Txt(panel, "WolfName");
		health.DeathTimerText = Txt(panel, "DeathTimer");
		// Select and Open call different methods; Close starts hidden and hides the stats panel,
		// then itself.
		health.OpenButton = Btn(panel, "Select", health, "OnButtonPress").gameObject;
		Btn(panel, "Open", health, "OpenPanelAndCloseOtherPanel");
		health.StatsPanel = Make("StatsPanel", panel, null, false);
		health.CloseButton = Btn(panel, "Close", null, null, null, false).gameObject;
		health.CloseButton.GetComponent<Button>().onClick.AddPersistentListener(health.StatsPanel, "SetActive", false);
		health.CloseButton.GetComponent<Button>().onClick.AddPersistentListener(health.CloseButton, "SetActive", false);
		// An input field stands on an Image, as Unity's does.
		InputField nameField = Img(health.StatsPanel, "WolfNameField").gameObject.AddComponent<InputField>();
		// The field passes itself to ChangeName when editing ends, which Host's type command fires
		// after setting the text.
		nameField.onEndEdit.AddPersistentListener(health, "ChangeName", nameField);
		ColourButtons(health.StatsPanel, health);
		Btn(health.StatsPanel, "Save", health, "SaveData");
		Btn(health.StatsPanel, "Remove", health, "RemoveFromClan");
		Btn(health.StatsPanel, "Clan", health, "OnClanButton");
		Prefab("UIPrefabs/Cub");

		GameObject bar = Prefab("UIPrefabs/EnemyHealthBar");
		bar.AddComponent<CameraFacingBillboard>();
		HealthSystem enemyHealth = Make("EnemyHealth", bar).AddComponent<HealthSystem>();
		enemyHealth.HealthBarFillImage = Img(enemyHealth.gameObject, "EnemyHealthBar");
		// Each enemy health bar gets two pack images.
		enemyHealth.Points = new[] { Img(enemyHealth.gameObject, "Pack1"), Img(enemyHealth.gameObject, "Pack2") };
		Txt(Prefab("UIPrefabs/GetPoints"), "Points");

		GameObject newKid = Prefab("UI/NewKid");
		Kid kid = newKid.AddComponent<Kid>();
		kid.KidName = Txt(newKid, "KidName");
		kid.Status = Txt(newKid, "KidStatus");
		Btn(newKid, "ViewCub", kid, "ViewCub");

		// Buy shows a value and holds a hidden Gem; LevelUp below gets a Level text.
		GameObject buy = Popup("UI/Buy", "Buy a special attack", true, "Buy", "BuyCancel");
		buy.GetComponent<PopUp>().Gem = Make("Gem", buy, null, false);
		Popup("UI/ShortOfCoins", "You do not have enough gems", false, "BuyGems", "OK");
		GameObject levelUp = Popup("UI/LevelUp", "Level up!", false, "LevelUpCancel");
		levelUp.GetComponent<PopUp>().CurrentLevel = Txt(levelUp, "Level");
		Popup("UI/Enjoying", "Enjoying the game?", false, "Yes", "No");
		Popup("UI/RateUs", "Rate us", false, "Review", "Later");
		Popup("UI/Quit", "Leave the game?", false, "StartOver", "Exit", "Cancle");
		// Both revive popups set revive; Quest Complete shows a value and sets XpPopUp.
		Popup("UI/Revive", "Your pack is gone", false, "WatchVideo", "StartOver", "Exit").GetComponent<PopUp>().revive = true;
		Popup("UI/ReviveOnline", "You died: revive for gems?", false, "WatchVideo", "Exit").GetComponent<PopUp>().revive = true;
		Popup("UI/Unlocked Successfully", "Unlocked!", false, "BuyCancel");
		Popup("UI/Quest Complete", "Quest complete! XP", true, "LevelUpCancel").GetComponent<PopUp>().XpPopUp = true;
		Popup("UI/PlayerIsHungry", "Your wolf is hungry. Eat from the storage?", false, "HungryYes", "No");

		// The effects remove themselves after 2 and 3 seconds.
		Prefab("Effects/LevelUpEffect").AddComponent<DestroyWithTime>().time = 2;
		GameObject blood = Prefab("Effects/bloodSpread");
		blood.AddComponent<Rigidbody>();
		blood.AddComponent<DestroyWithTime>().time = 3;
	}
}
