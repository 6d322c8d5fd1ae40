/*
 * Drives level 1 through its dash and enemy rules. Each test starts from GameTest's fresh engine,
 * loads the level in its constructor, then feeds scripted flicks and waits and checks positions
 * and state-machine states. Flicks start at the screen centre, so the pixel offsets passed to
 * Flick set both the length and the direction of the swipe.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace LanreVio.Tests
{
    public class DashTests : GameTest
    {
        public DashTests() { Load(1); }

        [Fact]
        public void AFlickPastTheDeadZoneDashesThatWay()
        {
            // A 200 pixel flick to the right dashes; a second later the dash has ended with the
            // player 4 units along x, checked to two decimals.
            Flick(200, 0);
            Assert.True(Dashing);
            Play("wait 1");
            Assert.False(Dashing);
            Assert.Equal(4f, Position(Player).x, 2);
        }

        [Fact]
        public void AFlickInsideTheDeadZoneDoesNotDash()
        {
            // 40 pixels falls short of the dead zone, so half a second later the player is still
            // at the origin; the threshold lies between 40 and 200 pixels.
            Flick(40, 0);
            Play("wait 0.5");
            Assert.Equal(Vector2.zero, Position(Player));
        }

        [Fact]
        public void SlingshotDashesTheOtherWay()
        {
            // The scheme is stored before a second Load so the freshly loaded level starts under
            // it; the downward flick then ends the dash 4 units up the y axis.
            PlayerPrefs.SetInt("ControlScheme", 1);
            Load(1);
            Flick(0, -200);
            Play("wait 0.5");
            Assert.Equal(new Vector2(0, 4), Position(Player));
        }

        [Fact]
        public void AnAimWithinTheForgivenessAngleTurnsOntoTheEnemy()
        {
            // The aim is off by about 16.7 degrees (atan of 60 / 200), yet the dash kills Enemy 1
            // and ends exactly on the x axis, so the aim was turned onto the enemy.
            Flick(200, 60);
            Play("wait 1");
            Assert.Equal(Enemy("Enemy 1").Death, Enemy("Enemy 1").StateMachine.CurrentState);
            Assert.Equal(new Vector2(4, 0), Position(Player));
        }

        [Fact]
        public void AWallStopsTheDashShortOfIt()
        {
            Flick(-200, 0);
            Play("wait 1");
            // The dash stops 0.05 short of the wall face it hit at x = -2.5, since -2.5 + 0.05 =
            // -2.45, with the normal pointing back along +x.
            Assert.Equal(new Vector2(-2.45f, 0), Position(Player));
            Assert.Equal(new Vector2(-2.5f, 0), Player.HitPoint);
            Assert.Equal(new Vector2(1, 0), Player.HitNormal);
        }
    }

    public class EnemyTests : GameTest
    {
        public EnemyTests() { Load(1); }

        [Fact]
        public void AnEnemyThatSeesThePlayerAlertsAttacksAndTheLevelIsLost()
        {
            // The player is placed where Enemy 1 sees it; the waits add up to an alert by 0.1 s,
            // still alert at 1.6 s, the kill by 2.2 s and the lose screen by 4.3 s.
            Player.transform.position = new Vector3(1.6f, 0.6f, 0);
            Play("wait 0.1");
            Enemy enemy = Enemy("Enemy 1");
            Assert.Equal(enemy.Alert, enemy.StateMachine.CurrentState);
            Assert.True(Active("Alert Meter"));
            Play("wait 1.5");
            Assert.Equal(enemy.Alert, enemy.StateMachine.CurrentState);
            Play("wait 0.6");
            Assert.Equal(enemy.Kill, enemy.StateMachine.CurrentState);
            Assert.Equal(Player.Death, Player.StateMachine.CurrentState);
            Play("wait 2.1");
            Assert.Equal("YOU LOSE!", Text("Title Text"));
        }

        [Fact]
        public void AWallBetweenThemHidesThePlayer()
        {
            // Moving the wall to x 2.2 puts it between the player at 1.3 and the enemy, so a full
            // second passes with the enemy still Idle.
            GameObject.Find("Wall").transform.position = new Vector3(2.2f, 0, 0);
            Player.transform.position = new Vector3(1.3f, 0, 0);
            Play("wait 1");
            Enemy enemy = Enemy("Enemy 1");
            Assert.Equal(enemy.Idle, enemy.StateMachine.CurrentState);
        }

        [Fact]
        public void APatrolVisitsTheNodesInOrderThenWraps()
        {
            Enemy enemy = Enemy("Enemy 2");
            // Host.Set replaces the enemy's patrolNodes by name. At 1.1 s it stands on the second
            // node, at 3.1 s on the third, and by 4.6 s x has grown past 6.2, so it heads back
            // toward the first node at x 8 instead of stopping.
            UnityEngine.Host.Set(enemy, "patrolNodes", new[] { new Vector2(8, 1), new Vector2(7, 1), new Vector2(6, 1) });
            Play("wait 1.1");
            Assert.Equal(new Vector2(7, 1), Position(enemy));
            Play("wait 2");
            Assert.Equal(new Vector2(6, 1), Position(enemy));
            Play("wait 1.5");
            Assert.True(Position(enemy).x > 6.2f);
        }
    }
}
