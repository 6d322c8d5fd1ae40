using System.Linq;
using Example;
using LanreVio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanreVio.Tests
{
    /// <summary>
    /// Starts each test on a fresh engine with the example's scenes and the main menu loaded.
    /// </summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            Host.Reset();
            Game.Start();
            Host.Frame();
        }

        protected static void Play(params string[] commands)
        {
            foreach (string command in commands)
                Game.Execute(command);
        }

        /// <summary>
        /// Loads a scene as the game does and runs its first frame.
        /// </summary>
        protected static void Load(int scene)
        {
            SceneManager.LoadScene(scene);
            Host.Frame();
        }

        /// <summary>
        /// A flick from the screen centre by dx, dy pixels.
        /// </summary>
        protected static void Flick(float dx, float dy)
        {
            Play("down 960 540", "up " + (960 + dx) + " " + (540 + dy));
        }

        protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
        protected static string Icon(string name) { return GameObject.Find(name).GetComponent<Image>().sprite.name; }
        protected static bool Active(string name) { return GameObject.Find(name) != null; }
        protected static Player Player { get { return Player.PlayerRef; } }
        protected static Enemy Enemy(string name) { return GameObject.Find(name).GetComponent<Enemy>(); }
        protected static Vector2 Position(Component c) { return c.transform.position; }
        protected static bool Dashing { get { return Player.StateMachine.CurrentState == Player.Dash; } }
    }
}
