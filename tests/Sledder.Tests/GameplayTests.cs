using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Sledder.Tests
{
    /// <summary>One test for each thing a player does, each driving the real game on an input script.</summary>
    public class GameplayTests
    {
        const string TitleMenu = "1 player | 2 players | Progress | Options | Exit";

        // Just before the first hill's kicker, a lean right and then hard left: the sled rides up the
        // side, takes off tilted and clips a tree at the lip.
        const string Bail = "wait 420\nRight 5\nLeft 20\nwait 200\n";

        [Fact]
        public void StartShowsThePromptAndEnterOpensTheTitleMenu()
        {
            string printed = Play.Run("wait 700\nEnter\nwait 60\n");

            Assert.Contains(TitleMenu, Play.After(printed, "Press Start to Begin"));
        }

        [Fact]
        public void OnePlayerRaceFinishesThenRetriesAndLeaves()
        {
            string printed = Play.Run(Play.ToFirstHill + "wait 700\nEnter\nEnter 700\nEscape\nwait 60\n");

            string finish = Play.After(printed, "Recording Win");
            Assert.Matches(@"Completion Time : \| Completion Time : \| \d+:\d\d:\d\d", finish);
            // Unsteered, the sled passes the top speed's mark of 1.2 and flies the kicker for over a second.
            Assert.Contains("Bronze Medal  | Awarded for  | Top Speed", finish);
            Assert.Contains("Bronze Medal  | Awarded for  | Longest Jump", finish);
            // Enter retries from the countdown: the clock is back at zero and the race runs again.
            string retry = Play.After(finish, "frame");
            Assert.Contains("0:00:00 | Go!", retry);
            Assert.Equal(2, Regex.Matches(printed, "Recording Win").Count);
            // Held through the second finish, Enter retries no more, and Escape leaves the finish screen.
            Assert.Contains("1. Silverton | Conditions: Snow", Play.After(retry, "0:00:00 | Go!"));
        }

        [Fact]
        public void SteeringIntoTheTreesBailsAndEscapeLeaves()
        {
            string printed = Play.Run(Play.ToFirstHill + Bail + "Escape\nwait 60\n");

            // The rider is thrown over the landing hill: a flight of over a second earns a medal.
            string bail = Play.After(printed, "Bail Time:");
            Assert.Matches(@"Bail Time: \| [1-9]:\d\d \| New Best \| \w+ Medal  \| Awarded for  \| Longest Bail", bail);
            Assert.DoesNotContain("Recording Win", printed);
            Assert.Contains("1. Silverton", bail);
        }

        [Fact]
        public void PauseRestartsTheCountdownAndQuits()
        {
            string printed = Play.Run(Play.ToFirstHill + "wait 300\nEscape\nwait 30\nDown\nDown\nEnter\nwait 250\nEscape\nwait 30\nUp\nEnter\nwait 30\n");

            string paused = Play.After(printed, "Resume | Instructions | Restart | Quit");
            // Restart: the race clock starts from zero again, unpaused.
            string restarted = Play.After(paused, "0:00:00 | Go!");
            Assert.DoesNotContain("Resume", restarted.Substring(0, restarted.IndexOf('\n')));
            // Quit, from the bottom entry reached by wrapping upwards.
            Assert.Contains("1. Silverton", Play.After(restarted, "Resume | Instructions | Restart | Quit"));
        }

        [Fact]
        public void TwoPlayersOnPadsBothFinish()
        {
            string printed = Play.Run("wait 30\nP1.Start\nwait 60\nP1.DPadDown\nP1.A\nwait 60\nP2.Start\nwait 10\nP1.A\nwait 60\nP1.A\nwait 100\nP1.Start\nwait 2000\n");

            Assert.Contains("Player 2 | Player 1 | Player 1 | Press Start", printed);
            Assert.Contains("Player 2 | Player 1 | Player 1 | Player 2", printed);
            Assert.Matches(@"Completion Time : \| Completion Time : \|.*Completion Time : \| Completion Time : ", printed);
        }

        [Fact]
        public void HillSelectKeepsLockedHillsAndWeatherClosed()
        {
            string printed = Play.Run("wait 30\nEnter\nwait 60\nEnter\nwait 60\n"
                + "Space\nwait 5\nEnter\nwait 100\n"          // Dusk is locked on the first hill
                + "Down\nwait 5\nEnter\nwait 100\n"           // Steamboat is locked
                + "Down\nwait 5\nEnter\nwait 100\n");         // Breckenridge is not in the trial

            string dusk = Play.After(printed, "1. Silverton | Conditions: Dusk");
            string steamboat = Play.After(dusk, "2. Steamboat | Conditions: Clear");
            Assert.DoesNotContain("0:00:00", dusk);
            Assert.Contains("Please log in with", Play.After(steamboat, "3. Breckenridge"));
        }

        [Fact]
        public void ProgressPagesShowRecordsAndTotal()
        {
            // A race and a bail on the first hill, back to the title, then the Progress pages.
            string printed = Play.Run(Play.ToFirstHill + "wait 700\nEscape\nwait 60\nEnter\nwait 100\nEnter\n" + Bail
                + "Escape\nwait 60\nEscape\nwait 60\nDown\nDown\nEnter\nwait 60\nA\nwait 5\nD\nwait 5\nD\nwait 5\n");

            // Platinum for the time, silver for the bail, bronze for the jump and the speed: 8 of 36.
            string page1 = Play.After(printed, "Return | Page 1/3 | Game Total: | 22% | Longest | Bail: | 0:01:92");
            Assert.Contains("Silverton | Best Time: | 0:06:68", page1);
            string page2 = Play.After(page1, "Page 2/3");
            Assert.Contains("Jump: | 0:01:23", page2);
            Assert.Contains("Page 1/3", Play.After(page2, "frame"));
            Assert.Contains("Top Speed | 41 mph", Play.After(page2, "Page 3/3"));
        }

        [Fact]
        public void OptionsToggleAndOpenTheirScreens()
        {
            string printed = Play.Run("wait 30\nEnter\nwait 60\nDown\nDown\nDown\nEnter\nwait 60\n"
                + "Down\nEnter\nwait 5\nDown\nEnter\nwait 5\n"
                + "Up\nUp\nEnter\nwait 70\nEscape\nwait 70\n"     // controls
                + "Down\nDown\nDown\nEnter\nwait 70\nEscape\nwait 70\n"   // dedication
                + "Down\nDown\nDown\nDown\nEnter\nwait 70\nEscape\nwait 70\n");     // credits

            string options = Play.After(printed, "Controls | Sound: On | Rumble: On | Dedication | Credits | Return");
            string soundOff = Play.After(options, "Controls | Sound: Off | Rumble: On");
            string rumbleOff = Play.After(soundOff, "Controls | Sound: Off | Rumble: Off");
            // Each of the three screens empties the menu, and Escape brings it back.
            Assert.Equal(3, Regex.Matches(rumbleOff, @"frame \d+: \n").Count);
            Assert.EndsWith("Controls | Sound: Off | Rumble: Off | Dedication | Credits | Return\n", rumbleOff.Replace("\r", ""));
        }

        [Fact]
        public void ExitEndsTheRunAndContinueReturns()
        {
            string printed = Play.Run("wait 30\nEnter\nwait 60\nUp\nEnter\nwait 60\nDown\nEnter\nwait 60\nUp\nEnter\nwait 60\nEnter\nwait 60\n# never read\n");

            // "Continue" returns to the title; "Exit Game" ends Run before the script does.
            Assert.Contains(TitleMenu, Play.After(printed, "Exit Game | Continue"));
            Assert.Contains("# never read", Play.Unread);
        }

        [Fact]
        public void FullVersionSavesTimesAndUnlocksEachHill()
        {
            string race = "wait 100\nP1.Start\nwait 1000\nP1.Back\nwait 80\n";
            string bail = "wait 100\nP1.Start\n" + Bail.Replace("Right", "P1.DPadRight").Replace("Left", "P1.DPadLeft") + "P1.Back\nwait 80\n";
            string script = "wait 30\nP1.Start\nwait 60\nP1.A\nwait 60\nP1.A\n" + bail + "P1.A\n" + race;
            // The last hill is retried with Start from its finish, which saves its time too.
            for (int hill = 2; hill <= 6; hill++)
                script += "P1.DPadRight\nwait 5\nP1.A\n" + (hill < 6 ? race : race.Replace("P1.Back", "P1.Start"));

            string printed = Play.RunFull(script);

            foreach (string unlocked in new[] { "Steamboat  | Unlocked", "Breckenridge  | Unlocked", "Aspen  | Unlocked", "Vail  | Unlocked", "Telluride  | Unlocked" })
                Assert.Contains(unlocked, printed);
            Assert.Equal(6, Regex.Matches(printed, "Recording Win").Count);
            string saved = File.ReadAllText(Path.Combine(Play.Home, "SavedGames", "Sledder", "Bail - Save Data", "besttimes.sav"));
            Assert.DoesNotContain("599.995", saved);

            string progress = Play.RunFull("wait 30\nP1.Start\nwait 60\nP1.DPadDown\nP1.DPadDown\nP1.A\nwait 60\nP1.DPadRight\nwait 5\nP1.DPadRight\nwait 5\n");
            Assert.Matches(@"Bail: \| 0:01:92 \| Medal: \| Silverton \| Best Time: \| 0:\d\d:\d\d", progress);
            Assert.Contains("Jump: | 0:01:23", progress);
            Assert.Contains("Top Speed | 41 mph", progress);
        }
    }
}
