/*
 * Exercises the main menu, level select, options and pause screens by clicking buttons and setting
 * widgets through Game commands, then reading back widget state, PlayerPrefs and the music source.
 * Preferences set before Load(0) or Load(1) are read by the freshly loaded scene, since GameTest's
 * constructor has already loaded the menu once. The music source belongs to MusicManager.Ref,
 * which carries over between scenes and swaps its clip.
 */
using LanreVio.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace LanreVio.Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void MainMenuCountsAwardsPagesWorldsAndQuits()
        {
            // The award total is stored before reloading the menu so the counter reads it on load.
            PlayerPrefs.SetInt("TotalAwards", 5);
            Load(0);
            Assert.Equal("5", Text("Counter Text"));

            ScrollRect worlds = GameObject.Find("Worlds").GetComponent<ScrollRect>();
            Button prev = GameObject.Find("Prev World Button").GetComponent<Button>();
            Button next = GameObject.Find("Next World Button").GetComponent<Button>();
            Assert.False(prev.interactable);
            Play("click Next World Button");
            // Each click moves the world strip by 0.5 of its normalised scroll, giving three
            // stops, 0, 0.5 and 1; Prev is off at 0 and Next at 1.
            Assert.Equal(0.5f, worlds.horizontalNormalizedPosition, 3);
            Assert.True(prev.interactable && next.interactable);
            Play("click Next World Button");
            Assert.Equal(1f, worlds.horizontalNormalizedPosition, 3);
            Assert.False(next.interactable);
            Play("click Prev World Button");
            Assert.Equal(0.5f, worlds.horizontalNormalizedPosition, 3);

            Assert.False(Host.QuitRequested);
            Play("key escape");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void LevelSelectLocksShowsAwardsAndFillsTheInfoView()
        {
            // Awards_n acts as a bit set across these tests: 4 lights only the time par icon here,
            // 2 only the kill par icon in RunTests, and 7 counts as three awards.
            PlayerPrefs.SetInt("Awards_1", 4);
            PlayerPrefs.SetInt("BestTime_1", 5000);
            PlayerPrefs.SetInt("BestKillScore_1", 1234);
            Load(0);
            Assert.False(GameObject.Find("Level 2 Button").GetComponent<Button>().interactable);
            Assert.Equal("Req\n1\n", Text("Level 2 Text"));
            Assert.Equal("sAwards1", Icon("Level 1 Award"));

            Play("click Level 1 Button");
            Assert.False(Active("Main View"));
            Assert.Equal("Level 1", Text("Level Title"));
            // Times are stored in milliseconds and shown as m:ss.fff, so 5000 reads 0:05.000;
            // scores are zero-padded to eight digits, and the overall best, never stored, reads as
            // zeros.
            Assert.Equal("0:05.000", Text("Best Time"));
            Assert.Equal("00001234", Text("Best Kill Score"));
            Assert.Equal("00000000", Text("Best Overall Score"));
            // The par values are not taken from PlayerPrefs here: nothing above stores 10000 or
            // 100000.
            Assert.Equal("0:10.000", Text("Par Time"));
            Assert.Equal("00100000", Text("Par Overall Score"));
            Assert.Equal("sParAward", Icon("Time Par Icon"));
            Assert.Equal("sParEmpty", Icon("Kill Par Icon"));
            Assert.Equal("sParEmpty", Icon("Overall Par Icon"));

            Play("click Back Button");
            Assert.True(Active("Main View"));
            Assert.False(Active("Level Info View"));
        }

        [Fact]
        public void PlayLoadsTheLevelAfterTheTransitionWithLevelMusic()
        {
            AudioSource music = MusicManager.Ref.GetComponent<AudioSource>();
            Assert.Equal("Menu Theme", music.clip.name);
            // Reloading the menu leaves the clip on Menu Theme.
            Load(0);
            Assert.Equal("Menu Theme", music.clip.name);
            // After clicking Play the scene is still 0 at 0.3 s and 1 at 0.6 s, so the transition
            // delay lies between the two waits.
            Play("click Level 1 Button", "click Play Button", "wait 0.3");
            Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Play("wait 0.3");
            Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("Level Theme", music.clip.name);
            Assert.True(music.isPlaying);

            // Leaving through the pause menu switches back to the menu clip; Assert.Single with a
            // predicate requires exactly one MusicManager to be playing, so no second manager
            // plays over it.
            Play("click Pause Button", "click Menu Button");
            Assert.Equal("Menu Theme", music.clip.name);
            Assert.Single(Object.FindObjectsOfType<MusicManager>(), manager => manager.GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void OptionsWriteTheirPreferencesAndShowTheStoredOnes()
        {
            // The stored freeze value is set before the options open, so the slider shows 0.25
            // read from PlayerPrefs.
            PlayerPrefs.SetFloat("FreezeFrame", 0.25f);
            Play("click Options Button");
            Assert.Equal(0.25f, GameObject.Find("Freeze Slider").GetComponent<Slider>().value);

            // The shake slider is set to 1.5 but 1 is stored, so the value is capped at 1 before
            // saving; the -1 defaults make a missing key fail the asserts instead of passing.
            Play("set Shake Slider 1.5", "set Freeze Slider 0.5");
            Assert.Equal(1f, PlayerPrefs.GetFloat("ScreenShake", -1));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("FreezeFrame", -1));

            AudioSource music = MusicManager.Ref.GetComponent<AudioSource>();
            // Turning music off stores 0 and stops the source, and turning it on starts it again;
            // the default of 1 makes a missing key fail.
            Play("set Music Toggle off");
            Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
            Assert.False(music.isPlaying);
            Play("set Music Toggle on");
            Assert.True(music.isPlaying);

            // Sound off stores 0 and disables the main camera's AudioListener.
            Play("set Sound Toggle off");
            Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
            Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
        }

        [Fact]
        public void ThePauseViewShowsTheStoredOptionsAndANewControlSchemeReentersReadyWithIt()
        {
            // Stored preferences are set before level 1 loads so the pause view shows them;
            // Game.Show lists widgets as name: value lines.
            PlayerPrefs.SetInt("Music", 0);
            PlayerPrefs.SetFloat("ScreenShake", 0.5f);
            Load(1);
            Play("click Pause Button");
            Assert.Contains("Music Toggle: off\nShake Slider: 0.5\n", Example.Game.Show());
            // Setting the dropdown to 1 stores ControlScheme 1 and switches the live player to
            // Slingshot, the scheme DashTests selects through the same key.
            Play("set Music Toggle on", "set Control Dropdown 1");
            Assert.True(MusicManager.Ref.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(1, PlayerPrefs.GetInt("ControlScheme", 0));
            Assert.Equal(Controls.Slingshot, Player.PlayerRef.GetControls);
        }
    }
}
