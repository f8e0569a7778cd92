// The engine player's part: composes scene 0 and its prefabs, runs frames and reads typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    static readonly Dictionary<string, (GameObject button, Action click)> s_Buttons = new();

    public static void Main()
    {
        Load();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null && line != "quit";)
        {
            Run(line);
        }
    }

    public static void Load()
    {
        SceneManager.Register(0, Compose);
        SceneManager.LoadScene(0);
    }

    // The nearest active object of that name, a copy's "(Clone)" aside.
    public static Transform Find(string name, Vector3 near = default) => Object.FindObjectsOfType<Transform>()
        .Where(t => t.name.Replace("(Clone)", "") == name).MinBy(t => Vector3.Distance(t.position, near));

    public static void Run(string command)
    {
        string[] w = (command + " .").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Transform player = Find("Player");
        if (w[0] == "click" && s_Buttons[w[1]].button.activeInHierarchy)
        {
            EventSystem.current.SetSelectedGameObject(s_Buttons[w[1]].button);
            s_Buttons[w[1]].click();
        }
        else if (w[0] == "click")
        {
            Console.WriteLine(w[1] + " is hidden");
        }
        else if (w[0] == "press" || w[0] == "release")
        {
            Input.SetKey(w[1] == "fire" ? KeyCode.Mouse0 : KeyCode.Escape, w[0] == "press");
            Engine.Frame();
        }
        else if (w[0] == "aim")
        {
            // Stands in for mouse look, which src/ has no code for.
            player.forward = Find(w[1], player.position).position - player.position;
        }
        else if (w[0] == "move")
        {
            player.position = new Vector3(float.Parse(w[1]), 0, float.Parse(w[2]));
        }
        else if (w[0] == "wait")
        {
            for (int i = 0; i < Math.Round(float.Parse(w[1]) / Time.deltaTime); i++)
            {
                Engine.Frame();
            }
        }
        else if (w[0] == "status")
        {
            Health health = player?.GetComponent<Health>();
            Console.WriteLine($"story \"{UIDontKillInnocents.instance.storyText.text}\", warning \"{Find("WarningText").GetComponent<TextMeshProUGUI>().text}\"\n" +
                $"player health {health?.currentHealth}/{health?.maxHealth} at {player?.position}, pain {Find("PainImage").GetComponent<Image>().color.a:0.00}\n" +
                $"boss at {Find("Xuluv")?.position}, bar shown {UIXuluvLife.instance.bar.activeSelf}, fill {UIXuluvLife.instance.healthBar.fillAmount:0.00}\n" +
                $"buttons {string.Join(" ", s_Buttons.Keys.Where(k => s_Buttons[k].button.activeInHierarchy))}; cursor {Cursor.lockState}, visible {Cursor.visible}; camera {Camera.main?.name}");
            Object.FindObjectsOfType<Human>().ToList().ForEach(h => Console.WriteLine($"human at {h.transform.position}, {(h.GetComponent<Rigidbody>().velocity.magnitude > 0 ? "walking" : "still")}"));
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, 0, z);
        go.SetActive(active);
        return go;
    }

    // Adds a component and sets its fields by name, as the inspector does.
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    static AudioSource Sound(string name, GameObject parent, float volume = 1) => Add<AudioSource>(Make(name, parent), "m_Volume", volume);

    static T Gun<T>(GameObject go, WeaponShootType type, float delay, float damage, int ammo, GameObject model) where T : WeaponController, new()
    {
        Animator animator = Add<Animator>(model);
        animator.AddEvent("reload", 1f, "EndReload");
        T gun = Add<T>(go, "shootType", type, "delayBetweenShots", delay, "damage", damage, "maxAmmo", ammo, "animator", animator);
        Add<GunReload>(model, "weaponController", gun);
        return gun;
    }

    static void Compose()
    {
        GameObject pistol = Make("Pistol"), feedback = Engine.Prefab(Make("PickupFeedback"));
        WeaponController pistolGun = Gun<WeaponController>(pistol, WeaponShootType.Manual, 0.3f, 100f, 6, Make("PistolModel", pistol));
        Engine.Prefab(pistol);

        GameObject player = Make("Player");
        Health health = Add<Health>(player, "maxHealth", 100f);
        Add<Collider>(player);
        Add<PlayerCharacterController>(player);
        Add<PlayerHub>(player, "health", health, "painSound", Sound("PainSound", player));
        Add<PlayerWeaponsManager>(player, "weaponParentSocket", Make("WeaponSocket", player).transform);
        Add<Camera>(Make("PlayerCamera", player));
        GameObject hud = Make("HUD", player);
        Add<PlayerHealthBar>(hud, "healthFillImage", Add<Image>(Make("HealthFill", hud)));
        Add<WeaponHUDManager>(hud);

        GameObject boss = Make("Xuluv"), gun = Make("BossGun", boss), pivot = Make("BossHealthBar", boss);
        health = Add<Health>(boss, "maxHealth", 1000f);
        Add<Collider>(boss, "radius", 1f);
        Add<Renderer>(boss);
        Add<DamageEffect>(boss, "health", health);
        Add<WorldspaceHealthBar>(boss, "health", health, "healthBarImage", Add<Image>(Make("BossHealthFill", pivot)), "healthBarPivot", pivot.transform);
        Add<Boss>(boss, "weaponController", Gun<BossGun>(gun, WeaponShootType.Automatic, 0.5f, 5f, 4, gun), "rotationSpeed", 2f, "health", health,
            "speed", 3f, "rb", Add<Rigidbody>(boss), "tipoAnimator", Add<Animator>(boss), "screamAudio", Sound("Scream", boss),
            "walkAudio", Sound("Steps", boss), "painSound", new AudioClip { name = "PainScream" });

        GameObject human = Make("Human");
        health = Add<Health>(human, "maxHealth", 10f);
        Add<Collider>(human);
        Add<Renderer>(human);
        Add<DamageEffect>(human, "health", health);
        Add<Human>(human, "speed", 1f, "rb", Add<Rigidbody>(human), "health", health, "animator", Add<Animator>(human),
            "xulRayPrefab", Engine.Prefab(Make("XulRay")), "xulRaySound", Add<AudioSource>(human), "xulSocket", Make("XulSocket", human),
            "xuluvPrefab", Engine.Prefab(boss), "deathAudio", new AudioClip { name = "DeathScream" });

        GameObject menuCamera = Add<Camera>(Make("MenuCamera")).gameObject, start = Make("StartingPosition", null, 0, -5), menu = Make("Menu");
        MainMenu mainMenu = Add<MainMenu>(menu, "startingPosition", start, "playerPrefab", Engine.Prefab(player), "cam", menuCamera, "animator", Add<Animator>(menu));
        s_Buttons["start"] = (Make("StartButton", menu), mainMenu.StartGame);
        s_Buttons["credits"] = (Make("CreditsButton", menu), mainMenu.Credits);
        GameObject controls = Make("ControlsButton", menu);
        var toggle = Add<ToggleGameObjectButton>(controls, "objectToToggle", Make("ControlsPanel", menu, active: false), "resetSelectionAfterClick", true);
        s_Buttons["controls"] = (controls, () => toggle.SetGameObjectActive(true));
        Add<EventSystem>(Make("EventSystem"));

        GameObject ui = Make("UI"), restart = Make("RestartButton", ui, active: false), exit = Make("ExitButton", ui, active: false);
        var innocents = Add<UIDontKillInnocents>(ui, "animator", Add<Animator>(ui), "text", Add<TextMeshProUGUI>(Make("WarningText", ui)),
            "messages", new[] { "Don't kill innocents", "They were people too" }, "storyText", Add<TextMeshProUGUI>(Make("StoryText", ui)),
            "restartButton", restart, "exitButton", exit, "imgPain", Add<Image>(Make("PainImage", ui), "color", new Color(1, 0, 0, 0)));
        s_Buttons["restart"] = (restart, innocents.Restart);
        s_Buttons["exit"] = (exit, innocents.Exit);

        GameObject bossUi = Make("BossUI"), bossBar = Make("BossBar", bossUi, active: false);
        Add<UIXuluvLife>(bossUi, "animator", Add<Animator>(bossUi), "bar", bossBar, "healthBar", Add<Image>(Make("BossBarFill", bossBar)));

        GameObject manager = Make("XuluvManager");
        Add<XuluvManager>(manager, "suspensoAudio", Sound("SuspenseMusic", manager, 0), "actionAudio", Sound("ActionMusic", manager),
            "cam", menuCamera, "endingCam", Add<Camera>(Make("EndingCamera", active: false)).gameObject, "humanPrefab", Engine.Prefab(human), "turnUpVolumeSpeed", 0.1f,
            "humanSpawnPoints", new[] { Make("SpawnPoint", null, -12, 10), Make("SpawnPoint", null, 12, 10), Make("SpawnPoint", null, 0, 20) });

        foreach (float x in new[] { -6f, 0f, 6f })
        {
            GameObject townsman = Object.Instantiate(human);
            townsman.name = "Human";
            townsman.transform.position = new Vector3(x, 0, 8 + Math.Abs(x));
        }

        foreach (Vector3 place in new[] { start.transform.position, new Vector3(6, 0, -8) })
        {
            GameObject pickup = Make("PistolPickup", null, place.x, place.z);
            Add<Collider>(pickup, "isTrigger", true, "radius", 1f);
            Add<Pickup>(pickup, "pickupFeedbackPrefab", feedback);
            Add<WeaponPickup>(pickup, "weaponPrefab", pistolGun);
            Make("PistolModel", pickup).layer = 5;
        }
    }
}
