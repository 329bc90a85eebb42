/*
 * Drives the example host through Program.Command and checks the status lines it returns. Play
 * seeds the engine's random numbers, restarts the host on scene 0 and plays comma-separated
 * commands, giving one status line per command. Tests read the last line or the shared engine
 * state left behind, such as Cursor.lockState or a found object. The host, Input and the engine
 * keep their state in statics, so tests in this assembly run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // With Calm the first hole opens in front of the robot and no meteor strikes; with Strike one
    // does at 10 s, none at 20 s.
    const int Calm = 5, Strike = 4;
    /// <summary>
    /// Drives forward for 2 s, stops and presses Interact; the trailing ", " lets a further command
    /// be appended.
    /// </summary>
    const string Drive = "Vertical 1, wait 2, Vertical 0, Interact 1, ";

    static string[] Play(string commands, int seed = Calm)
    {
        // Seeding before Start means every run with the same seed draws the same holes and
        // strikes.
        Random.InitState(seed);
        Program.Start();
        return commands.Split(", ").Select(Program.Command).ToArray();
    }

    [Fact]
    public void MenuButtonsSwitchPanels()
    {
        string[] seen = Play("click OnCreditClick, click OnbackClick, click OnHowToPlayClick, click OnbackClick");
        // Takes the text between the first "| " and the last " |". For example, "0.05s | credit |
        // holes 0" gives "credit", the only panel active after that click.
        Assert.Equal(new[] { "credit", "menu", "how", "menu" }, seen.Select(s => s[(s.IndexOf('|') + 2)..s.LastIndexOf(" |")]));
    }

    [Fact]
    public void PlayLoadsTheGameAndLocksTheCursor()
    {
        Assert.Contains("Space Station Health: 100 | Charge: 100", Play("click OnPlayClick")[0]);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Assert.Equal("Quit: the game has ended.", Play("click OnQuitClick")[0]);
    }

    [Fact]
    public void RepairNeedsCharge()
    {
        Play("click OnPlayClick, " + Drive + "wait 0.25");
        // Empties the robot's charge through reflection so the next wait shows a repair made with
        // no charge.
        GameObject.Find("Robot").GetComponent<MovementController>().Set("charge", 0f);
        Assert.Contains("Health: 96 | Charge: 0 | holes 2", Program.Command("wait 2"));
    }

    // Each job and the rules it rests on, on the line after the last command.
    [Theory]
    [InlineData("wait 3.5", "Health: 97 | Charge: 100 | holes 2")]
    [InlineData("wait 10.5", "Health: 65 | Charge: 100 | warning", Strike)]
    [InlineData("wait 20.5", "Charge: 100 | holes", Strike)]
    [InlineData("wait 10.5", "Health: 90 | Charge: 100 | holes")]
    [InlineData("wait 100.5", "Health: 0 |")]
    [InlineData("wait 101.5", "s | menu | holes 0")]
    [InlineData("Vertical 1, wait 1, Vertical 0, wait 1, Mouse X 1, wait 1.40625, Mouse X 0, Vertical -1, wait 1", "<-2.0, -2.2, 0.0>")]
    [InlineData(Drive + "wait 8.25", "Health: 98 | Charge: 98 | holes 2")]
    [InlineData("Interact 1, Vertical 1, wait 2, Vertical 0, wait 0.75", "Health: 100 | Charge: 99")]
    [InlineData("Interact 1, wait 2.5", "Health: 98 | Charge: 100 | holes")]
    [InlineData(Drive + "wait 0.25", "spark")]
    [InlineData(Drive + "wait 0.25, Vertical -1, wait 1, Vertical 0, wait 1", "Health: 96 | Charge: 99 | holes 2")]
    [InlineData(Drive + "wait 1.5, Vertical -1, wait 4, Vertical 0, wait 3", "Charge: 100")]
    public void PlayingShows(string commands, string shown, int seed = Calm)
    {
        // [^1] is the status line of the last command only.
        Assert.Contains(shown, Play("click OnPlayClick, " + commands, seed)[^1]);
    }
}
