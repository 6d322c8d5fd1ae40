/*
 * Plays level 1, and level 2 once, to their end states: score and combo after kills, the clock,
 * the win and lose screens, and the bests and award bits written to PlayerPrefs. KillBoth is the
 * shared winning route of two rightward flicks half a second apart; the lose paths use the laser
 * wall, the pit, or dying after the kills. Waits of 2 to 3 seconds after the deciding moment let
 * the result screen appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace LanreVio.Tests
{
    public class RunTests : GameTest
    {
        public RunTests() { Load(1); }

        /// <summary>
        /// Dashes through the glass and the first enemy, then onto the patrolling one.
        /// </summary>
        static void KillBoth()
        {
            // Half a second between flicks lets the first dash end before the second; both point
            // right, so the second starts where the first ended.
            Flick(200, 0);
            Play("wait 0.5");
            Flick(200, 0);
            Play("wait 0.5");
        }

        [Fact]
        public void TwoQuickKillsScoreWithTheComboAndTheClockRunsFromTheFirstDash()
        {
            // A full second with no input leaves the clock at zero; it starts on the first dash.
            Play("wait 1");
            Assert.Equal("0:00.000", Text("Time Text"));
            Flick(200, 0);
            Play("wait 0.5");
            // The first kill scores 1000; the second adds 2000, twice as much with the combo at 2,
            // for 3000 in all.
            Assert.Equal("00001000", Text("Score Text"));
            Assert.NotEqual("0:00.000", Text("Time Text"));
            Assert.False(Active("Glass Pane"));
            Assert.True(Active("Glass Broken"));
            Flick(200, 0);
            Play("wait 0.5");
            Assert.Equal("00003000", Text("Score Text"));
            Assert.Equal("2 x ", Text("Combo Text"));
        }

        [Fact]
        public void TheComboDecaysEachEmptyWindowDownToZero()
        {
            // Disabling Enemy 2 leaves one kill. Between the 4.5 s and 8.5 s readings the combo
            // drops by one step of 0.5, and a further 4 s leaves it at 0 rather than below.
            GameObject.Find("Enemy 2").SetActive(false);
            Flick(200, 0);
            Play("wait 4.5");
            Assert.Equal("0.5 x ", Text("Combo Text"));
            Play("wait 4");
            Assert.Equal("0 x ", Text("Combo Text"));
            Play("wait 4");
            Assert.Equal("0 x ", Text("Combo Text"));
        }

        [Fact]
        public void WinningShowsTheResultsSavesBestsAndAwardsAndOffersTheNextLevel()
        {
            KillBoth();
            // Three seconds after the last kill the results show. The best time lies within 1 to
            // 10000 ms, inside the 0:10.000 par, and Awards_1 of 7 holds all three bits, so
            // TotalAwards is 3.
            Play("wait 3");
            Assert.Equal("LEVEL 1 CLEAR!", Text("Title Text"));
            Assert.Equal("00003000", Text("Kill Score Text"));
            Assert.Equal(3000, PlayerPrefs.GetInt("BestKillScore_1"));
            Assert.InRange(PlayerPrefs.GetInt("BestTime_1"), 1, 10000);
            Assert.Equal(7, PlayerPrefs.GetInt("Awards_1"));
            Assert.Equal(3, PlayerPrefs.GetInt("TotalAwards"));
            // sNewBest shows because 3000 beats the unset best of 0; the Next button reaches scene
            // 2 within 0.6 s.
            Assert.Equal("sNewBest", Icon("Kill Best Icon"));
            Assert.True(Active("Next Button"));
            Assert.False(Active("HUD"));
            Play("click Next Button", "wait 0.6");
            Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void BetteringALevelRecountsItsAwards()
        {
            // With bit 4 already earned and TotalAwards at 1, the run adds bits 2 and 1, so
            // TotalAwards becomes 1 + 2 = 3, not 1 + 3: only the new bits count.
            PlayerPrefs.SetInt("Awards_1", 4);
            PlayerPrefs.SetInt("BestTime_1", 900);
            PlayerPrefs.SetInt("TotalAwards", 1);
            KillBoth();
            Play("wait 3");
            Assert.Equal(7, PlayerPrefs.GetInt("Awards_1"));
            Assert.Equal(3, PlayerPrefs.GetInt("TotalAwards"));
        }

        [Fact]
        public void TheTargetLevelIsWonByTheTargetAlone()
        {
            // Level 2 replaces the level the constructor loaded; one rightward dash kills the
            // target, and the level is won while Guard Enemy is still Idle.
            Load(2);
            Assert.Equal("Kill the target!", Text("Objective Text"));
            Flick(200, 0);
            Play("wait 0.5");
            Assert.False(Active("Target Marker"));
            Play("wait 3");
            Assert.Equal("LEVEL 2 CLEAR!", Text("Title Text"));
            Assert.Equal(Enemy("Guard Enemy").Idle, Enemy("Guard Enemy").StateMachine.CurrentState);
        }

        [Fact]
        public void TheLaserWallEndsTheRunAndEarnedAwardsStayShown()
        {
            // Bit 2 is stored in advance; on the lose screen the kill par icon still shows it and
            // the time par icon stays empty.
            PlayerPrefs.SetInt("Awards_1", 2);
            Flick(0, -200);
            Play("wait 0.5");
            Assert.Equal(Player.Death, Player.StateMachine.CurrentState);
            Play("wait 2");
            Assert.Equal("YOU LOSE!", Text("Title Text"));
            Assert.Equal("sParAward", Icon("Kill Par Icon"));
            Assert.Equal("sParEmpty", Icon("Time Par Icon"));
        }

        [Fact]
        public void ThePitEndsTheRunWhenTheDashStopsOverIt()
        {
            // A flick of +200 in y on the default scheme ends the dash over the pit, which kills
            // the player within half a second.
            Flick(0, 200);
            Play("wait 0.5");
            Assert.Equal(Player.Death, Player.StateMachine.CurrentState);
            Play("wait 2");
            Assert.Equal("YOU LOSE!", Text("Title Text"));
        }

        [Fact]
        public void DyingDuringTheWinDelayLosesTheRun()
        {
            KillBoth();
            // Putting the player on the laser wall after both kills ends the run before the win is
            // saved, so the lose screen shows and BestKillScore_1 reads the default 0.
            Player.transform.position = GameObject.Find("Laser Wall").transform.position;
            Play("wait 5");
            Assert.Equal("YOU LOSE!", Text("Title Text"));
            Assert.Equal(0, PlayerPrefs.GetInt("BestKillScore_1"));
        }
    }
}
