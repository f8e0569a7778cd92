/*
 * Drives the game through text commands passed to Game.Run and checks what it prints to the
 * console, sometimes also inspecting scene objects directly. The constructor seeds the random
 * generator, loads the game and runs one short wait before capturing output. After that,
 * everything printed goes into a single screen buffer that each test reads through Play.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// Nothing clears this buffer during a test, and Play starts every search at index 0, so a
    /// later Play call can match text printed by earlier calls.
    /// </summary>
    readonly StringWriter m_Screen = new StringWriter();

    public GameTests()
    {
        // A fixed seed makes every use of UnityEngine.Random repeat the same sequence on each run.
        UnityEngine.Random.InitState(7);
        Game.Load();
        // This wait runs before the console is redirected, so whatever the first 0.02 seconds
        // print never reaches m_Screen.
        Game.Run("wait 0.02");
        Console.SetOut(m_Screen);
    }

    // Plays the commands, then finds each line on the screen in order; one after "!" is not seen there.
    void Play(string commands, params string[] seen)
    {
        // Commands are split on "; " and empty entries are dropped, so Play("") runs nothing and
        // only checks the screen.
        commands.Split("; ", StringSplitOptions.RemoveEmptyEntries).ToList().ForEach(Game.Run);
        int at = 0;
        foreach (string line in seen)
        {
            // A leading "!" is stripped before the search, which starts where the previous match
            // ended. For example, with screen "ab cd" and lines "ab", "cd": "ab" is found at 0, at
            // becomes 2, and "cd" is then found at 3.
            int found = m_Screen.ToString().IndexOf(line.TrimStart('!'), at);
            Assert.True(line[0] == '!' ? found < 0 : found >= 0, line);
            // A line that is not found, which is the expected result for a "!" line, leaves the
            // search position unchanged.
            at = found < 0 ? at : found + line.Length;
        }
    }

    static Human[] Humans => Object.FindObjectsOfType<Human>();
    static Vector3 Velocity(Component c) => c.GetComponent<Rigidbody>().velocity;

    /// <summary>
    /// Each row is a command string followed by the lines that must appear in order. A "!" line
    /// must not appear anywhere after the previous match.
    /// </summary>
    [Theory]
    [InlineData("click credits; click start; status", "Menu credits", "shown: Player(Clone)", "hidden: MenuCamera", "hidden: Menu", "SuspenseMusic plays", "health 100/100 at (0.0, 0.0, -5.0)")]
    [InlineData("click start; wait 80", "shown: BossBar", "Scream plays", "PainSound plays", "shown: MenuCamera", "ActionMusic stops",
        "shown: RestartButton", "hidden: Player(Clone)", "you don't exist anymore")]
    [InlineData("click start; press escape; release escape; status; press escape; click restart; release escape; status; click start; press escape; click exit; release escape",
        "shown: RestartButton", "shown: ExitButton", "hidden: RestartButton", "Locked, visible False", "scene loaded", "health / at", "quit")]
    [InlineData("click start; wait 0.02; move 6 -8; wait 0.04", "shown: Pistol(Clone)", "PickupFeedback(Clone)", "hidden: PistolPickup", "!PickupFeedback", "!PistolPickup")]
    [InlineData("click controls; press escape; release escape; press escape; release escape", "shown: ControlsPanel", "hidden: ControlsPanel", "!ControlsPanel")]
    public void Played(string commands, params string[] seen) => Play(commands, seen);

    [Fact]
    public void HumansWalkTurnBackAndTheNearestBecomesTheBossUnharmed()
    {
        Play("click start; wait 0.02");
        // Atan2(x, z) in degrees, plus 450 and mod 360, gives the walk heading plus 90. For
        // example, a velocity along +z gives 450 % 360 = 90 as the expected yaw.
        Assert.All(Humans, h => Assert.Equal((MathF.Atan2(Velocity(h).x, Velocity(h).z) * 57.29578f + 450) % 360, h.transform.eulerAngles.y, 2));
        Vector3 before = Velocity(Humans[1]);
        // Moving the player onto Humans[1] must exactly reverse that human's velocity within 0.04
        // seconds.
        Play($"move {Humans[1].transform.position.x} {Humans[1].transform.position.z}; wait 0.04");
        Assert.Equal(before * -1, Velocity(Humans[1]));
        Play("move 0 -5; wait 10.1", "coming to this city", "needs a host", "give birth", "Trust no one", "It's here", "\" \"", "SuspenseMusic stops");
        Transform player = Game.Find("Player");
        // The host is the human nearest the player, and it is the only one that stands still.
        Human host = Humans.MinBy(h => Vector3.Distance(h.transform.position, player.position));
        Assert.All(Humans, h => Assert.Equal(h == host, Velocity(h).magnitude == 0));
        // The host takes damage here, yet the "!Human death" check that follows shows it does not
        // die.
        host.GetComponent<Health>().TakeDamage(1, player.gameObject);
        Play("wait 7", "!Human death", "Human xuluv", "XulRay", "hidden: XulRay", "Xuluv(Clone)", "ActionMusic plays");
        Assert.Equal(host.transform.position, Game.Find("Xuluv").position);
        Play("wait 9", "moving True", "Steps plays");
        Assert.True(Vector3.Distance(Game.Find("Xuluv").position, player.position) < Vector3.Distance(host.transform.position, player.position));
    }

    [Fact]
    public void KilledHumanFallsDiesOnceAndWarnsOnlyForThePlayer()
    {
        Assert.All(Game.Find("PistolPickup").GetComponentsInChildren<Transform>(), t => Assert.Equal(0, t.gameObject.layer));
        Play("click start; wait 0.02; aim Human; press fire; release fire", "DeathScream", "Human death", "Don't kill innocents", "Human(Clone)");
        // Single requires exactly one human whose Human component has been disabled by the shot.
        Health dead = Humans.Single(h => !h.enabled).GetComponent<Health>();
        int deaths = 0;
        dead.onDie += () => deaths++;
        // A second hit on the dead human must not raise onDie again.
        dead.TakeDamage(1, null);
        Assert.True(deaths == 0 && dead.currentHealth == 0 && Velocity(dead).magnitude == 0 && !dead.GetComponent<Collider>().enabled);
        // The attacker here is the dead human rather than the player, so after the second "Human
        // death" no "UI show" line may follow.
        Humans.First(h => h.enabled).GetComponent<Health>().TakeDamage(1, dead.gameObject);
        Play("", "UI show", "Human death", "!UI show");
        Enumerable.Range(0, 2).ToList().ForEach(i => UIDontKillInnocents.instance.showWarning());
        Play("", "people too", "Don't kill");
    }

    [Fact]
    public void BossHitsShowAndFlashTheGunEmptiesUntilReloadAndTheBossDies()
    {
        // One second of held fire counts as a single hit, so the bar reaches 0.90 but not 0.80.
        Play("click start; wait 17.2; aim Xuluv; press fire; wait 1; release fire", "PainScream", "BossUI pain", "BossBarFill 0.90", "BossHealthFill 0.90", "!BossBarFill 0.80");
        Transform pivot = Game.Find("BossHealthBar");
        // A dot product above 0.999 keeps the health bar within about 2.6 degrees of facing the
        // camera.
        Assert.True(Vector3.Dot((Camera.main.transform.position - pivot.position).normalized, pivot.forward) > 0.999f);
        Material material = Game.Find("Xuluv").GetComponent<Renderer>().material;
        Color faded = material.color;
        Play("press fire; release fire");
        // The earlier sample is mid-recovery (green between 0.95 and 1), while the color read
        // right after the new hit has green below 0.3.
        Assert.True(faded.r == 1 && faded.g >= 0.95f && faded.g < 1 && material.color.g < 0.3f);
        Enumerable.Range(0, 4).ToList().ForEach(i => Play("wait 0.3; press fire; release fire"));
        // Six hits bring the bar to 0.40. The next press lands no hit and a reload follows, so
        // only the shot after the one-second wait reaches 0.30.
        Play("wait 0.3; press fire; release fire; wait 1; press fire; release fire", "BossBarFill 0.40", "PistolModel reload", "BossBarFill 0.30", "!BossBarFill 0.20");
        // Game.Find returns a Transform whose implicit bool conversion is false once Xuluv is
        // destroyed, which ends the loop early.
        for (int i = 0; i < 60 && Game.Find("Xuluv"); i++)
        {
            Play("aim Xuluv; press fire; release fire; wait 0.3");
        }
        Play("status", "hidden: BossBar", "shown: EndingCamera", "ActionMusic stops", "shown: RestartButton", "shown: ExitButton", "hidden: Player(Clone)",
            "Xuluv is gone. Her priests await her return", "camera EndingCamera");
    }

    [Fact]
    public void HudWithoutPlayerLogsAnErrorAndPainShowsAndFadesOnThePlayersHud()
    {
        var hud = new GameObject("HUD");
        hud.AddComponent<PlayerHealthBar>();
        // Without a player, the HUD health bar throws during the next frame and also logs the
        // error checked below.
        Assert.Throws<NullReferenceException>(() => Play("wait 0.02"));
        Play("", "error: PlayerHealthBar on HUD found no PlayerCharacterController in the scene");
        Object.Destroy(hud);
        Play("click controls");
        // Clicking controls must leave no UI element selected.
        Assert.Null(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        Play("click start");
        Game.Find("Player").GetComponent<Health>().TakeDamage(25, null);
        // 25 damage out of 100 gives a fill of 0.75, and the pain overlay fades from 0.80 to 0.60
        // over 0.2 seconds.
        Play("status; wait 0.2; status", "pain 0.80", "!error", "HealthFill 0.75", "pain 0.60");
    }
}
