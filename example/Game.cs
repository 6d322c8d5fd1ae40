/*
 * Turns one typed line into an action on the running game and returns the text it prints. Execute
 * splits the line into words and switches on the first one: it drives the pointer or keys, clicks
 * or sets a named widget, advances time, or prints the screen through Show. Most actions then run
 * one Host.Frame. Find and Number report bad input as FormatException, which the caller catches
 * per line. Start has to run before any command so that the scenes exist.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using LanreVio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Turns typed commands into input and frames, as a player at the device would.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Builds the scenes and loads the main menu.
        /// </summary>
        public static void Start()
        {
            // Register adds the builders for build indexes 0 to 2 through Host.AddScene, so it has
            // to come before this load of index 0.
            Scenes.Register();
            SceneManager.LoadScene(0);
        }

        /// <summary>
        /// Runs one command and returns what it prints; a line it can't read throws FormatException.
        /// </summary>
        public static string Execute(string line)
        {
            // RemoveEmptyEntries collapses runs of spaces, so "down  3   4" still gives three
            // words, and a blank line gives none and prints nothing.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";
            // Rejoins every word after the command with single spaces, so object names with
            // spaces, such as "Play Button", come through whole.
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait":
                    Host.Run(Number(words, 1));
                    return "";
                case "down":
                case "drag":
                case "up":
                    // The three pointer commands share one call whose flag is false only for "up",
                    // so "up 5 2" releases at (5, 2) while "down" and "drag" hold.
                    Input.SetPointer(Number(words, 1), Number(words, 2), words[0] != "up");
                    Host.Frame();
                    return "";
                case "key":
                    Input.PressKey(rest);
                    Host.Frame();
                    return "";
                case "click":
                    // The object has to be active for Find to see it and has to carry a Button. A
                    // button that is not interactable is reported in the output, not thrown, and
                    // its listeners do not run.
                    Button button = Find(rest).GetComponent<Button>() ?? throw new FormatException(rest + " is no button");
                    if (!button.interactable)
                        return rest + " is not interactable\n";
                    button.onClick.Invoke();
                    Host.Frame();
                    return "";
                case "set":
                    // The last word is the value and everything between it and the command is the
                    // name, so "set Shake Slider 0.5" gives name "Shake Slider" and value "0.5".
                    string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                    string value = words[words.Length - 1];
                    GameObject widget = Find(name);
                    // Tried in the order Toggle, Dropdown, Slider. A toggle is on only for "on",
                    // "true" or "1", so any other value turns it off. A dropdown needs an integer
                    // index, and a slider takes a float.
                    if (widget.GetComponent<Toggle>() is Toggle toggle)
                        toggle.isOn = value == "on" || value == "true" || value == "1";
                    else if (widget.GetComponent<Dropdown>() is Dropdown dropdown)
                        dropdown.value = int.Parse(value, CultureInfo.InvariantCulture);
                    else
                        (widget.GetComponent<Slider>() ?? throw new FormatException(name + " is no widget")).value = Number(words, words.Length - 1);
                    Host.Frame();
                    return "";
                case "show":
                    return Show();
                default:
                    // Unknown words throw, so the caller prints them as unreadable instead of
                    // ignoring them.
                    throw new FormatException("unknown command " + words[0]);
            }
        }

        /// <summary>
        /// The screen as text: scene, active texts, images and option widgets, the player and the enemies.
        /// </summary>
        public static string Show()
        {
            // The first line is always the build index of the active scene, for example "scene 0"
            // in the main menu.
            StringBuilder screen = new StringBuilder("scene " + SceneManager.GetActiveScene().buildIndex + "\n");
            // Only enabled behaviours are listed, in the order FindObjectsOfType returns them.
            // Newlines in a text are escaped so that each widget stays on one line, and images
            // with no sprite are skipped.
            foreach (Behaviour widget in UnityEngine.Object.FindObjectsOfType<Behaviour>().Where(w => w.enabled))
            {
                if (widget is Text text)
                    screen.Append(text.gameObject.name + ": " + text.text.Replace("\n", "\\n") + "\n");
                else if (widget is Image image && image.sprite != null)
                    screen.Append(image.gameObject.name + ": " + image.sprite.name + "\n");
                else if (widget is Toggle toggle)
                    screen.Append(toggle.gameObject.name + ": " + (toggle.isOn ? "on" : "off") + "\n");
                else if (widget is Slider slider)
                    screen.Append(slider.gameObject.name + ": " + slider.value.ToString(CultureInfo.InvariantCulture) + "\n");
                else if (widget is Dropdown dropdown)
                    screen.Append(dropdown.gameObject.name + ": " + dropdown.value + "\n");
            }
            // This uses Unity's object truth test, so a missing or destroyed player prints no
            // line. The cast to Vector2 drops z from the printed position.
            if (Player.PlayerRef)
                screen.Append("player: " + Player.PlayerRef.StateMachine.CurrentState.GetType().Name + " at " + (Vector2)Player.PlayerRef.transform.position + "\n");
            foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
                screen.Append(enemy.gameObject.name + ": " + enemy.StateMachine.CurrentState.GetType().Name + "\n");
            return screen.ToString();
        }

        static GameObject Find(string name)
        {
            // GameObject.Find sees only active objects, so children of a view that starts inactive
            // cannot be clicked or set until that view is shown.
            return GameObject.Find(name) ?? throw new FormatException("no active object named " + name);
        }

        static float Number(string[] words, int index)
        {
            // A missing argument is reported the same way as a bad one. The invariant culture
            // makes "0.5" parse alike on every machine.
            if (index >= words.Length)
                throw new FormatException("a number is missing");
            return float.Parse(words[index], CultureInfo.InvariantCulture);
        }
    }
}
