// The start: does the engine's part, building the scenes and passing on the player's commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Engine.Load calls this loader with the scene index after it has destroyed every object
        // of the old scene and cleared pending routines and destroys, so it must be set before the
        // first LoadLevel.
        Engine.loader = Build;
        // Scene 0 is the menu; Build treats any other index as the level scene.
        Application.LoadLevel(0);
        // Commands come one per line from standard input until it ends, and each is echoed with a
        // leading "> " so the output lines up with its command.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped as comments.
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // A failing command only prints its message, and the loop goes on to the next line.
            // Methods called through reflection in Click throw wrapped in
            // TargetInvocationException, so the inner exception's message is the script's own.
            try { Execute(line); }
            catch (Exception e) { Console.WriteLine("failed: " + (e.InnerException ?? e).Message); }
        }
    }

    public static void Execute(string line)
    {
        // Empty entries are dropped, so extra spaces between words don't matter, but no argument
        // can contain a space.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            // Engine.Run advances in frames of 0.1 s and rounds seconds times 10: "wait 2.1" runs
            // 21 frames, and "wait 0.04" runs none.
            case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            // The fourth word is optional; ElementAtOrDefault gives null when it is missing, and
            // Click then calls the method with no arguments.
            case "click": Click(Find(words[1]), words[2], words.ElementAtOrDefault(3)); break;
            // Engine.Run clears the held keys at the end of each frame, so this single 0.1 s frame
            // is the only one in which Input.GetKey sees the key. The word must match a KeyCode
            // member exactly, or Enum.Parse throws.
            case "key": Engine.held.Add(Enum.Parse<KeyCode>(words[1])); Engine.Run(0.1f); break;
            case "destroy": GameObject.Destroy(Find(words[1])); break;
            case "hit":
                var target = Find(words[1]);
                // The hit is placed at the target's own position and rotation; with no third word,
                // hitName is null.
                target.GetComponent<vHitDamageParticle>().TriggerHitParticle(new HitEffectInfo
                    { hitName = words.ElementAtOrDefault(2), position = target.transform.position, rotation = target.transform.rotation });
                break;
            case "look": Console.Write(Look()); break;
            default: throw new Exception("unknown command " + words[0]);
        }
    }

    // A UI button: the public method of the script that has it, with an int or an object as argument.
    static void Click(GameObject target, string method, string argument)
    {
        // Scripts are searched in the order they were added, and the first whose type has a public
        // method of that name is used. GetMethod without binding flags sees only public members.
        var script = target.GetComponents<MonoBehaviour>().FirstOrDefault(s => s.GetType().GetMethod(method) != null)
            ?? throw new Exception("no method " + method + " on " + target.name);
        // A numeric argument is passed as an int, and anything else is looked up as an object
        // path. "SoundClick 1" passes 1, and "CloseClicked RateUs" passes the RateUs object. An
        // object whose name parses as a number can't be passed.
        var arguments = argument == null ? null : new object[] { int.TryParse(argument, out int number) ? number : Find(argument) };
        script.GetType().GetMethod(method).Invoke(script, arguments);
    }

    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        // Only objects with no parent can match the first name; if several share it, the one
        // created first wins.
        var found = Engine.objects.Find(g => g.transform.parent == null && g.name == names[0])?.transform;
        // Each further name goes down one child level. Once a step finds nothing, found stays null
        // and the method throws with the whole path.
        foreach (var name in names.Skip(1)) found = found?.FindChild(name);
        return found?.gameObject ?? throw new Exception("no object " + path);
    }

    /// <summary>
    /// Lists every active object in creation order, one per line. An object with a Text component
    /// also shows its text, e.g. "  Coins: 50".
    /// </summary>
    public static string Look() => string.Concat(Engine.objects.Where(g => g.activeInHierarchy)
        .Select(g => "  " + g.name + (g.GetComponent<Text>() is Text text ? ": " + text.text : "") + "\n"));

    static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        var created = new GameObject(name);
        // The parent is set before SetActive, so the activeness sync already sees the object in
        // its hierarchy. Scripts are added after New returns, so they start at the next sync.
        if (parent != null) created.transform.parent = parent.transform;
        created.SetActive(active);
        return created;
    }

    static Text Label(string name, GameObject parent = null) => New(name, parent).AddComponent<Text>();

    /// <summary>
    /// This is the method set as Engine.loader, called on each LoadLevel. Index 0 builds the menu,
    /// and any other index builds the level scene.
    /// </summary>
    public static void Build(int scene)
    {
        if (scene == 0) BuildMenu();
        else BuildLevel();
    }

    static void BuildMenu()
    {
        var camera = New("Main Camera");
        camera.AddComponent<Animator>();
        New("Ads").AddComponent<AdsShower>();
        var settings = New("Settings").AddComponent<SettingControllerScript>();
        settings.AL = camera.AddComponent<AudioListener>();
        settings.Camera = camera;
        settings.steering = New("Steering", settings.gameObject);
        settings.tilt = New("Tilt", settings.gameObject);
        settings.buttons = New("Buttons", settings.gameObject);
        settings.soundon = New("SoundOn", settings.gameObject);
        settings.soundoff = New("SoundOff", settings.gameObject);
        // The main menu and the rate panel start hidden; the tests see MainMenu appear about a
        // second later.
        settings.MainMenuObject = New("MainMenu", null, false);
        settings.rateUs = New("RateUs", null, false);

        var selector = New("CharacterSelector", null, false).AddComponent<VehicleSelector>();
        settings.CharacterSelector = selector.gameObject;
        selector.MainMenu = settings.gameObject;
        selector.Camera = camera;
        // There is one vehicle per price, so the array length sets how many Vehicle and Details
        // pairs are made, here Vehicle0 to Vehicle2.
        int[] prices = { 0, 100, 300 };
        selector.vehicles = new GameObject[prices.Length];
        selector.vehiclesDetails = new GameObject[prices.Length];
        for (int i = 0; i < prices.Length; i++)
        {
            selector.vehicles[i] = New("Vehicle" + i, selector.gameObject, false);
            selector.vehiclesDetails[i] = New("Vehicle" + i + "Details", selector.gameObject, false);
            var details = selector.vehiclesDetails[i].AddComponent<VehicleDetails>();
            details.price = prices[i];
            // Only vehicle 0 starts open. VehicleDetails.Awake then replaces this with any value
            // saved under the panel's name, e.g. "Vehicle1Details" once it has been bought.
            details.isUnlocked = i == 0 ? 1 : 0;
        }
        selector.BuyVehiclePopup = New("BuyPopup", selector.gameObject, false);
        selector.NotEnoughMoneyPop = New("NotEnoughMoneyPopup", selector.gameObject, false);
        selector.Amount = Label("Coins", selector.gameObject);

        // The settings script and the selector share this one object.
        settings.LevelSelector = selector.LevelSelector = New("LevelSelector", null, false);
        for (int id = 1; id <= 3; id++)
        {
            // Levels are numbered from 1, matching levelId, and each has a Lock child as its
            // unlock image.
            var level = New("Level" + id, settings.LevelSelector).AddComponent<levelID>();
            level.levelId = id;
            level.unlockImage = New("Lock", level.gameObject);
        }
    }

    static void BuildLevel()
    {
        var controller = New("Controller").AddComponent<Controller>();
        var timer = controller.gameObject.AddComponent<TimeController>();
        var tutorial = controller.gameObject.AddComponent<TutorialScript>();
        // It starts disabled, so its Update, which sets the tutorial panel, doesn't run until it
        // is enabled.
        tutorial.enabled = false;
        // Dialogs are in level order, so level 3 shows the third one, "Destroy the robot.".
        controller.LevelDialogs = new[] { "Punch the bag until the clock runs out.", "Destroy both robots.", "Destroy the robot." };
        controller.Levels = new GameObject[3];
        controller.Players = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            controller.Levels[i] = New("Level" + (i + 1), null, false);
            // The spawn points sit at x = 0, 10 and 20 for levels 1 to 3.
            New("SpawnPoint", controller.Levels[i]).transform.position = new Vector3(10 * i, 0, 5);
            controller.Players[i] = New("Vehicle" + i, null, false);
        }
        controller.level = New("LevelPanel", null, false);
        controller.leveltext = Label("Title", controller.level);
        controller.LevelDetails = Label("Details", controller.level);
        controller.EnemyCount = Label("EnemyCount");
        timer.timeRemaining = Label("Time");
        timer.EaringText = Label("Coins");
        controller.GameEnd = timer.GameEnd = New("GameEnd", null, false);
        controller.PauseMenu = New("PauseMenu", null, false);
        controller.EndBlackScreen = New("EndBlackScreen", null, false);
        tutorial.TutorialPanel = New("TutorialPanel", null, false);

        var sparks = New("Sparks", null, false);
        var oil = New("Oil", null, false);
        string[] enemies = { "PunchingBag", "Robot1", "Robot2", "Robot3" };
        // levels[i] is the index into controller.Levels for enemies[i]. The punching bag goes to
        // level 1, Robot1 and Robot2 to level 2, and Robot3 to level 3.
        int[] levels = { 0, 1, 1, 2 };
        for (int i = 0; i < enemies.Length; i++)
        {
            var enemy = New(enemies[i], controller.Levels[levels[i]]);
            enemy.tag = "Enemy";
            enemy.AddComponent<EnemyDestroy>().isPunchingBag = i == 0;
            var particle = enemy.AddComponent<vHitDamageParticle>();
            particle.defaultHitEffect = sparks;
            // A hit named "Oil" spawns the oil effect. Any other name, or none, falls back to
            // sparks, as the tests show.
            particle.customHitEffects.Add(new HitEffect { hitName = "Oil", hitPrefab = oil });
            // Only the robots get EnemyHandler, so its count leaves out the punching bag. It
            // counts in OnEnable, so only robots of an active level are counted: level 2 gives 2.
            if (i > 0) enemy.AddComponent<EnemyHandler>();
            // The tests destroy this child to defeat an enemy.
            New("enemyHealthUI", enemy);
        }
    }
}
