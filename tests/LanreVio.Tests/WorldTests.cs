/*
 * Checks level 1's world systems: pause and resume with the music volume, restart, camera shake,
 * punch and freeze scaled by their preferences, a wrapping cloud, falling gibs and the rule tiles'
 * neighbour type. Each test changes one input, usually a preference or a position, then waits and
 * compares positions; whether the patrolling Enemy 2 moves shows whether the level is running.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace LanreVio.Tests
{
    public class WorldTests : GameTest
    {
        public WorldTests() { Load(1); }

        [Fact]
        public void PausingFreezesTheLevelAndLowersTheMusicUntilResumed()
        {
            AudioSource music = MusicManager.Ref.GetComponent<AudioSource>();
            Enemy patrol = Enemy("Enemy 2");
            Play("click Pause Button");
            Assert.True(Active("Pause View"));
            // The paused volume of 0.3 is half the 0.6 that resuming restores.
            Assert.Equal(0.3f, music.volume);
            Vector2 patrolAt = Position(patrol), cameraAt = Position(Camera.main);
            // A flick and a second's wait while paused move neither the patrol nor the player.
            Flick(200, 0);
            Play("wait 1");
            Assert.Equal(patrolAt, Position(patrol));
            Assert.Equal(Vector2.zero, Position(Player));

            Play("click Resume Button");
            Assert.Equal(0.6f, music.volume);
            Play("wait 0.5");
            Assert.NotEqual(patrolAt, Position(patrol));

            Play("key escape");
            Assert.True(Active("Pause View"));
            Assert.Equal(0.3f, music.volume);

            Play("click Resume Button");
            // A freeze is started just before pausing; 0.5 s later, longer than the 0.2 asked for,
            // the volume is still the paused 0.3.
            LanreVioCamera.CameraRef.Freeze(0.2f);
            Play("click Pause Button", "wait 0.5");
            Assert.Equal(0.3f, music.volume);
        }

        [Fact]
        public void RestartReloadsTheLevelWithOneLiveLevelManager()
        {
            Flick(200, 0);
            // Restarting after a kill must leave one LevelManager, and LevelManager.Ref must be
            // live, since Unity's bool conversion is false for a destroyed object; 0.1 s later the
            // player is back at the origin and the score is zero.
            Play("wait 0.5", "click Pause Button", "click Restart Button");
            Assert.Single(Object.FindObjectsOfType<LevelManager>());
            Assert.True(LevelManager.Ref);
            Play("wait 0.1");
            Assert.Equal(Vector2.zero, Position(Player));
            Assert.Equal("00000000", Text("Score Text"));
        }

        [Fact]
        public void ShakeAndPunchScaleWithTheScreenShakePreference()
        {
            // Position drops z, so these magnitudes measure the camera's x, y offset from the
            // origin; with ScreenShake 0, shake and punch move it less than 0.01.
            Play("wait 0.5");
            PlayerPrefs.SetFloat("ScreenShake", 0);
            LanreVioCamera.CameraRef.Shake(1, 0.5f);
            LanreVioCamera.CameraRef.Punch(Vector2.one, 2, 0.5f);
            Play("wait 0.2");
            Assert.True(Position(Camera.main).magnitude < 0.01f);

            // With ScreenShake 1 a punch of strength 2 along (1, 1) has moved the camera more than
            // 0.5 after 0.2 s.
            PlayerPrefs.SetFloat("ScreenShake", 1);
            LanreVioCamera.CameraRef.Punch(Vector2.one, 2, 0.5f);
            Play("wait 0.2");
            Assert.True(Position(Camera.main).magnitude > 0.5f);
        }

        [Fact]
        public void AFreezeScalesWithTheFreezeFramePreference()
        {
            Enemy patrol = Enemy("Enemy 2");
            // FreezeFrame 0 makes Freeze(1) do nothing, so the patrol keeps moving; with 1 it
            // stays put for the whole 0.5 s.
            PlayerPrefs.SetFloat("FreezeFrame", 0);
            LanreVioCamera.CameraRef.Freeze(1);
            Vector2 before = Position(patrol);
            Play("wait 0.5");
            Assert.NotEqual(before, Position(patrol));

            PlayerPrefs.SetFloat("FreezeFrame", 1);
            LanreVioCamera.CameraRef.Freeze(1);
            before = Position(patrol);
            Play("wait 0.5");
            Assert.Equal(before, Position(patrol));
        }

        [Fact]
        public void ACloudPastTheRightEdgeWrapsLeft()
        {
            Transform cloud = GameObject.Find("Cloud").transform;
            // The cloud is put 150 pixels past the right edge; one 0.02 s step wraps it to between
            // -60 and 0, just off the left edge.
            cloud.position = new Vector3(Screen.width + 150, 500, 0);
            Play("wait 0.02");
            Assert.InRange(cloud.position.x, -60, 0);
        }

        [Fact]
        public void AGibDriftsDownAndIsGoneAfterFourSeconds()
        {
            // A fixed seed makes the gibs repeatable. Zeroing their velocities leaves only the
            // downward drift, 0.5 in 0.5 s or 1 unit per second, checked to two decimals; after
            // 4.12 s in all each gib is destroyed, which Unity's bool conversion reports as false.
            Random.InitState(2);
            Enemy("Enemy 1").GibsGameObject.SetActive(true);
            Play("wait 0.02");
            Gib[] gibs = Object.FindObjectsOfType<Gib>();
            Assert.NotEmpty(gibs);
            foreach (Gib gib in gibs)
                gib.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            float y = gibs[0].transform.position.y;
            Play("wait 0.5");
            Assert.Equal(y - 0.5f, gibs[0].transform.position.y, 2);
            Play("wait 3.6");
            Assert.All(gibs, gib => Assert.False(gib));
        }

        [Fact]
        public void RuleTilesReportTheirNeighbourType()
        {
            // Each generic tile reports its type argument as the neighbour type.
            Assert.Equal(typeof(int), new IsometricRuleTile<int>().m_NeighborType);
            Assert.Equal(typeof(string), new HexagonalRuleTile<string>().m_NeighborType);
        }
    }
}
