// The start: does the engine's part. It builds the prefabs and scene 0 in code, wired as the inspector would, runs the frames and takes typed commands as the player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Command returns this for any line it cannot match, so a wrong command shows the list again.
    /// </summary>
    public const string Usage = "commands: press | release | wait SECONDS | key G | click play|pause|replay|revive|skip|shop|back|car0..car3|restore|removead|ok|close | swipe car0..car3";

    // The scene's buttons by name, each with what tapping it does.
    static readonly Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();
    /// <summary>
    /// BuildPrefabs makes these once per Start, before scene 0 is first built. BuildScene reads
    /// them on every load of that scene: the cars become the shop's items and the platform sets the
    /// level's only environment.
    /// </summary>
    static GameObject[] cars, platformSets;
    static GameObject water;
    /// <summary>
    /// Each BuildScene sets this anew to the shop's scroll group, which swipe moves.
    /// </summary>
    static ScrollSnapLayoutGroup carList;

    public static void Main()
    {
        Start();
        Console.WriteLine(Usage);
        Console.WriteLine(Status());
        // ReadLine gives null when input ends, which ends the loop. Every other line, empty ones
        // included, gets a reply.
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Command(line));
    }

    /// <summary>Launches the game as on a new device: nothing saved, scene 0 loaded and started.</summary>
    public static void Start()
    {
        // Reset clears the engine's and the game's static fields, the saved prefs and the button
        // table among them, and marks the old objects destroyed, so a second Start begins as empty
        // as the first.
        Engine.Reset(typeof(GameManager).Assembly);
        // The prefabs are made inactive and kept across loads, so none of their scripts wake and
        // no load removes them.
        Engine.Build(BuildPrefabs);
        Engine.Scene(0, BuildScene);
        // This only asks for scene 0. The load and its build happen at the end of the next frame,
        // which Settle runs.
        SceneManager.LoadScene(0);
        Settle();
    }

    // Runs frames while a scene that is loading has not started yet, so its car stands.
    static void Settle()
    {
        while (Controller.self == null || Controller.self.playerController.playerView == null) Engine.Frame();
    }

    public static string Command(string line)
    {
        // Runs of spaces are dropped, so "wait  2" still has two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The argument counts only when there are exactly two words. "wait 1 2" leaves it null, so
        // the parse fails and the Usage text comes back.
        string what = words.Length == 2 ? words[1] : null;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "press" when words.Length == 1:
                // The press lands at (540, 960) on the 1080-wide screen, outside the pause
                // button's rect, which spans x 980 to 1080 and y 1820 to 1920. The down flag lasts
                // only until the frame run below clears it, so each press is seen for one frame.
                Engine.Press(new Vector3(Screen.width / 2, 960, 0));
                break;
            case "release" when words.Length == 1:
                Engine.Release();
                break;
            // Frames are 1/60 s long, so "wait 0.5" runs 30 frames. The number is read with a dot
            // whatever the machine's culture. This case returns without the extra frame that the
            // other commands take.
            case "wait" when float.TryParse(what, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Engine.Run(seconds);
                Settle();
                return Status();
            case "key" when what == "G":
                Engine.Key(KeyCode.G);
                break;
            // The click runs the button's action directly, but only while the button and all its
            // parents are active.
            case "click" when what != null && buttons.TryGetValue(what, out var button):
                if (!button.button.activeInHierarchy) return what + " is not on the screen";
                button.click();
                break;
            // Only the shop's cars are named car0 to car3, so a swipe reaches the scroll group
            // only for them.
            case "swipe" when what != null && what.StartsWith("car") && buttons.TryGetValue(what, out var car):
                if (!car.button.activeInHierarchy) return what + " is not on the screen";
                carList.MoveTo(car.button);
                break;
            default:
                return Usage;
        }
        // One frame lets the command's effects run: Update, coroutines and actions queued for
        // later. Settle then covers any scene reload that frame started.
        Engine.Frame();
        Settle();
        return Status();
    }

    public static string Status()
    {
        var popup = IncentivePopUp.Instance;
        // UIGameOver.Instance stays null until the game-over screen has first been shown.
        var revive = UIGameOver.Instance != null && UIGameOver.Instance.revivePanel.activeInHierarchy;
        // The popup wins over the revive panel, which wins over the shown screen's name.
        string screen = popup.panel.activeSelf ? "popup \"" + popup.titleText.text + "\"" : revive ? "revive" : UI.Instance.shownScreen.name;
        var car = Controller.self.playerController.playerView.transform.position;
        // The invariant culture keeps z and y printed with a dot, as in z=12.50.
        return string.Create(CultureInfo.InvariantCulture,
            $"screen={screen} level={PlayerPrefs.GetInt(LevelController.LEVEL_KEY)} score={ScoreManager.score} best={PlayerPrefs.GetInt(CONSTANT.BEST_SCORE_KEY)} " +
            $"coins={StoreManager.GetBalance("VIRTUAL_CURRENCY")} car={PlayerPrefs.GetString(CONSTANT.CAR_PREFAB_KEY)} z={car.z:0.00} y={car.y:0.00} " +
            $"paused={GlobalData.isInPause} over={GlobalData.isGameOver}");
    }

    static void BuildPrefabs()
    {
        // Four cars, char0 to char3. Car registers each one as a resource under the car prefab
        // path plus its name.
        cars = Enumerable.Range(0, 4).Select(Car).ToArray();
        // GetPlatformSet never picks element 0, and from level 5 on picks up to element 9.
        platformSets = Enumerable.Range(0, 10).Select(PlatformSet).ToArray();
        // The prefab that LevelController's pool copies.
        water = Prefab("water");
        water.AddComponent<WaterView>();
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // A copy made by Instantiate takes this inactive flag, so it starts inactive and must be
        // activated, as BuildScene does for the shop cars.
        prefab.SetActive(false);
        Object.DontDestroyOnLoad(prefab);
        return prefab;
    }

    static GameObject Child(Transform parent, string name, float x = 0, float y = 0, float z = 0)
    {
        var child = new GameObject(name);
        child.transform.parent = parent;
        child.transform.localPosition = new Vector3(x, y, z);
        return child;
    }

    static GameObject Car(int index)
    {
        var car = Prefab("char" + index);
        // The body sits on its own child and carries the physics. PlatformView checks this
        // object's layer, and Status reads its position.
        var body = Child(car.transform, "playerView");
        body.layer = CONSTANT.PLAYER_LAYER;
        var view = body.AddComponent<PlayerView>();
        view.rb = body.AddComponent<Rigidbody>();
        var box = body.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.15f, 0);
        // The box is 1 wide, 0.5 high and 2.3 long, with its centre raised 0.15 above the body's
        // origin.
        box.size = new Vector3(1, 0.5f, 2.3f);
        view.trailRenderer = body.AddComponent<TrailRenderer>();
        view.material = new Material();
        // The mask is a layer bitmask with one bit at the platform layer's index, so only
        // platforms count as ground.
        body.AddComponent<StickToGround>().mask = 1 << CONSTANT.PLATFORM_LAYER;
        // ItemInfo sits on the root and is given the body and the locker child. A click on a shop
        // car calls its Select.
        var info = car.AddComponent<ItemInfo>();
        info.key = CONSTANT.CAR_PREFAB_KEY;
        info.playerView = view;
        info.locker = Child(car.transform, "locker");
        Engine.Resource(CONSTANT.CAR_PREFAB_PATH + car.name, car);
        return car;
    }

    // Three platforms, 16 long with gaps of 6: held, the car jumps each gap; slowed, it drops in.
    static GameObject PlatformSet(int index)
    {
        var set = Prefab("platformSet" + index);
        var view = set.AddComponent<PlatformSetView>();
        // Platform i is centred at z 6 + 22i and is 16 long, so the platforms span -2..14, 20..36
        // and 42..58, with gaps of 6 between them. The finish line stands at 58, the end of the
        // last one. With sets 66 apart, the next set's first platform spans 64..80, again 6 past
        // the finish line.
        view.size = 66;
        view.platformViews = new PlatformView[3];
        for (int i = 0; i < 3; i++)
        {
            // Raised 0.75 with a height of 1.5, each platform runs from y 0 to y 1.5, the height
            // of the finish line.
            var platform = Child(set.transform, "platform" + i, 0, 0.75f, 6 + 22 * i);
            platform.layer = CONSTANT.PLATFORM_LAYER;
            platform.AddComponent<BoxCollider>().size = new Vector3(4, 1.5f, 16);
            view.platformViews[i] = platform.AddComponent<PlatformView>();
        }
        view.finishLine = Child(set.transform, "finishLine", 0, 1.5f, 58);
        return set;
    }

    /// <summary>
    /// Hidden unless asked, so showing it later through UI.Show wakes its scripts and fires their
    /// OnEnable.
    /// </summary>
    static GameObject Panel(GameObject parent, string name, bool shown = false)
    {
        var panel = Child(parent.transform, name);
        panel.SetActive(shown);
        return panel;
    }

    /// <summary>
    /// Each button goes into the table under its name, and a later button with the same name
    /// replaces it there. Only the pause button is given a rect here.
    /// </summary>
    static GameObject Button(GameObject parent, string name, Action click, Rect screenRect = default)
    {
        var button = Child(parent.transform, name);
        button.AddComponent<Image>().screenRect = screenRect;
        buttons[name] = (button, click);
        return button;
    }

    static Text Label(GameObject parent, string name)
    {
        return Child(parent.transform, name).AddComponent<Text>();
    }

    static void BuildScene()
    {
        // The table still holds the last load's buttons, whose objects that load destroyed.
        buttons.Clear();

        // One object for the services that outlive scene loads; Navigation removes a later copy.
        var services = new GameObject("Services");
        // Added first, so that on a later load of scene 0 its Awake destroys the new Services
        // object before the other services on it wake. Components wake in order, and a destroyed
        // object counts as inactive. The first Services object, kept across loads with its audio
        // children, stays.
        services.AddComponent<Navigation>();
        services.AddComponent<AdService>();
        services.AddComponent<PurchaseManager>();
        services.AddComponent<StoreManager>().nonConsumableProducts =
            new[] { 1, 2, 3 }.Select(i => new StoreManager.Product { id = "char" + i, price = 100 }).ToArray();
        var sound = services.AddComponent<SoundManager>();
        // Every public AudioSource field of SoundManager gets its own child source, named after
        // the field.
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            field.SetValue(sound, Child(services.transform, field.Name).AddComponent<AudioSource>());

        var cameraParent = new GameObject("CameraParent");
        var camera = Child(cameraParent.transform, "Main Camera", 0, 5, -10).AddComponent<Camera>();
        camera.backgroundColor = new Color(0.6f, 0.85f, 1f);
        var cameraController = new GameObject("CameraController").AddComponent<CameraController>();
        cameraController.cameraParent = cameraParent.transform;
        cameraController.anim = camera.gameObject.AddComponent<Animator>();

        var controller = new GameObject("Controller").AddComponent<Controller>();
        controller.cameraController = cameraController;
        var player = controller.playerController = new GameObject("PlayerController").AddComponent<PlayerController>();
        player.groundMask = 1 << CONSTANT.PLATFORM_LAYER;
        player.groundRB = Child(player.transform, "groundRB").AddComponent<Rigidbody>();
        player.nonGroundRB = Child(player.transform, "nonGroundRB").AddComponent<Rigidbody>();
        // Both bodies are kinematic, so physics never moves them.
        player.groundRB.isKinematic = player.nonGroundRB.isKinematic = true;

        var level = controller.levelController = new GameObject("LevelController").AddComponent<LevelController>();
        level.levelView = level.gameObject.AddComponent<LevelView>();
        // A single environment holds all ten sets, from which GetPlatformSet picks.
        level.environments = new[] { new Environments { platforms = platformSets } };
        level.levelEnvironments = new[]
        {
            new LevelEnvironment { waterTexture = new Texture2D(), environmentColor = new Color(1f, 0.6f, 0.4f) },
            new LevelEnvironment { waterTexture = new Texture2D(), environmentColor = new Color(0.3f, 0.4f, 0.7f) }
        };
        level.waterMaterial = new Material();
        level.waterPool = level.gameObject.AddComponent<ObjectPool>();
        level.waterPool.firstPrefab = water;
        level.maxWaterPanelCount = 5;
        level.levelFinishParticle = new GameObject("levelFinishParticle");
        level.levelFinishParticle.SetActive(false);

        var game = new GameObject("GameManager");
        game.AddComponent<GameManager>();
        game.AddComponent<IncentiveService>();
        var score = game.AddComponent<ScoreManager>();

        // The canvas sits high above the road, so the shop's cars stay clear of it.
        var canvas = new GameObject("Canvas");
        canvas.transform.localPosition = new Vector3(0, 500, 0);
        var ui = canvas.AddComponent<UI>();
        ui.UICanvas = canvas.AddComponent<Canvas>();
        // The menu starts as the only shown screen; the other screens start hidden.
        var menu = ui.shownScreen = Panel(canvas, "menu", true);
        var gamePlay = ui.gamePlayPrefab = Panel(canvas, "gameplay");
        var gameOver = ui.gameOverPrefab = Panel(canvas, "gameover");
        var shop = Panel(canvas, "shop");

        Button(menu, "play", () => GameManager.Instance.DoPlay());
        Button(menu, "shop", () => ui.Show(shop));
        // UIRemoveAd on this button lets its static ShowButton and RemoveButton show or hide it.
        Button(menu, "removead", () => PurchaseManager.Instance.RemoveAd()).AddComponent<UIRemoveAd>();

        var info = Child(gamePlay.transform, "info");
        info.AddComponent<UIGameInfo>();
        score.scoreText = Label(info, "score");
        var coins = Label(info, "coins");
        // The text is set here, before the component's Awake. That Awake waits until the gameplay
        // panel is first shown, then copies the text into the static label; until then
        // UpdateCurrency writes nothing.
        coins.gameObject.AddComponent<UIGamePlayCurrency>().text = coins;
        Button(gamePlay, "pause", () => GameManager.Instance.DoPause(), new Rect(980, 1820, 100, 100));
        player.perfect = Child(gamePlay.transform, "perfect");
        player.perfectTextCount = player.perfect.AddComponent<Text>();

        // Its OnEnable runs each time the game-over panel is shown and picks between the revive
        // panel and the menu.
        var gameOverUI = gameOver.AddComponent<UIGameOver>();
        gameOverUI.revivePanel = Panel(gameOver, "revive");
        var revive = gameOverUI.revivePanel.AddComponent<UIRevive>();
        revive.reviveCounterImage = gameOverUI.revivePanel.AddComponent<Image>();
        Button(gameOverUI.revivePanel, "revive", revive.Revive);
        revive.skipButton = Button(gameOverUI.revivePanel, "skip", revive.Close);
        // The skip button starts hidden inside the revive panel.
        revive.skipButton.SetActive(false);
        gameOverUI.menu = Panel(gameOver, "menu");
        Button(gameOverUI.menu, "replay", () => GameManager.Instance.DoReplay());

        var purchase = shop.AddComponent<UIPurchase>();
        var shopCoins = Label(shop, "coins");
        shopCoins.gameObject.AddComponent<UIPurchasePageCurrency>().text = shopCoins;
        purchase.coinRoot = shopCoins.transform;
        carList = purchase.carScrollSnapLayoutGroup = Child(shop.transform, "cars").AddComponent<ScrollSnapLayoutGroup>();
        for (int i = 0; i < cars.Length; i++)
        {
            var item = Object.Instantiate(cars[i]);
            item.transform.parent = carList.transform;
            // Each shop car sits 400 further along x, so car2 is at 800.
            item.transform.localPosition = new Vector3(400 * i, 0, 0);
            // Copies start inactive like their prefab, so each is activated here. Inside the
            // hidden shop, its scripts still wait until the shop is shown.
            item.SetActive(true);
            carList.items.Add(item);
            // The copy keeps its prefab's name, so char2 gets the key car2. A click selects that
            // car through its ItemInfo.
            buttons[item.name.Replace("char", "car")] = (item, item.GetComponent<ItemInfo>().Select);
        }
        Button(shop, "back", () => ui.Show(menu));
        Button(shop, "restore", () => PurchaseManager.Instance.RestorePurchase());

        var popup = canvas.AddComponent<IncentivePopUp>();
        // The popup panel starts hidden; Status reports it whenever it is shown.
        popup.panel = Panel(canvas, "popup");
        popup.titleText = popup.panel.AddComponent<Text>();
        popup.buttonText = Button(popup.panel, "ok", popup.OnButton).AddComponent<Text>();
        popup.closeButton = Button(popup.panel, "close", popup.OnCloseButton);
    }
}
