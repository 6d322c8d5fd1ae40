/*
 * In-level pause menu built on MenuBase. In Update, Escape presses the pause button when that view
 * is current, or quits from the menu view. UpdateScores uses the active scene's build index as the
 * level number, fills the best and par fields through the base setters and swaps an icon to
 * awardIcon for each par that is met. The load buttons reload the current scene, load a given
 * index, or play the transition and load the next build index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LanreVio.UI
{
    public class PauseMenu : MenuBase
    {
        [Header("References")]
        [SerializeField] LevelData levelData = null;
        [SerializeField] Text totalAwardsComponent = null;
        [SerializeField] Sprite awardIcon = null;
        [SerializeField] GameObject timeIconObject = null;
        [SerializeField] GameObject killIconObject = null;
        [SerializeField] GameObject overallIconObject = null;

        void Update()
        {
            if (Input.GetKeyDown("escape"))
            {
                // Matches GameObject names exactly; when any other view is current, Escape does
                // nothing.
                switch (currentView.name)
                {
                    case "Pause Button":
                        currentView.GetComponent<Button>().onClick.Invoke();
                        break;
                    case "Menu View":
                        Application.Quit();
                        break;
                    default:
                        break;
                }
            }
        }

        public void UpdateScores()
        {
            // The build index doubles as the level number, and the level's data sits in levelInfos
            // at index - 1.
            int levelIndex = SceneManager.GetActiveScene().buildIndex;

            // Values set here
            TitleToDisplay = levelIndex;
            levelTitleComponent.text = titleToDisplay;

            TimeToDisplay = PlayerPrefs.GetInt("BestTime_" + levelIndex, 0);
            TimeParToDisplay = levelData.levelInfos[levelIndex - 1].ParTime;
            timeComponent.text = timeToDisplay;
            timeParComponent.text = timeParToDisplay;
            // A time counts when a time is recorded (0 means none) and it is at or under par; for
            // example, par 60000 ms and best 58500 earns the icon. Icons are only ever set to
            // awardIcon here, never reset.
            if (PlayerPrefs.GetInt("BestTime_" + levelIndex, 0) != 0 && PlayerPrefs.GetInt("BestTime_" + levelIndex, 0) <= levelData.levelInfos[levelIndex - 1].ParTime)
                timeIconObject.GetComponent<Image>().sprite = awardIcon;

            KillScoreToDisplay = PlayerPrefs.GetInt("BestKillScore_" + levelIndex, 0);
            KillScoreParToDisplay = levelData.levelInfos[levelIndex - 1].ParKillScore;
            killScoreComponent.text = killScoreToDisplay;
            killScoreParComponent.text = killScoreParToDisplay;
            // Higher kill scores are better, so the check is at least par; with the saved default
            // of 0 and a positive par, no icon is shown.
            if (PlayerPrefs.GetInt("BestKillScore_" + levelIndex, 0) >= levelData.levelInfos[levelIndex - 1].ParKillScore)
                killIconObject.GetComponent<Image>().sprite = awardIcon;

            OverallScoreToDisplay = PlayerPrefs.GetInt("BestOverallScore_" + levelIndex, 0);
            OverallScoreParToDisplay = levelData.levelInfos[levelIndex - 1].ParOverallScore;
            overallScoreComponent.text = overallScoreToDisplay;
            overallScoreParComponent.text = overallScoreParToDisplay;
            // Same at-least-par rule as the kill score, for the overall score.
            if (PlayerPrefs.GetInt("BestOverallScore_" + levelIndex, 0) >= levelData.levelInfos[levelIndex - 1].ParOverallScore)
                overallIconObject.GetComponent<Image>().sprite = awardIcon;

            totalAwardsComponent.text = "" + PlayerPrefs.GetInt("TotalAwards", 0);
        }

        /// <summary>
        /// Loads right away, with no transition animation.
        /// </summary>
        public void ButtonLoadLevel(int sceneToLoad)
        {
            StartCoroutine(ChangeLevelAsync(sceneToLoad));
        }

        public void ButtonReloadLevel()
        {
            StartCoroutine(ChangeLevelAsync(SceneManager.GetActiveScene().buildIndex));
        }

        public void ButtonLoadNextLevel()
        {
            // Same as the parameterless ButtonLoadLevel: both play the transition and then load
            // the next build index.
            StartCoroutine(LoadingTransition());
        }

        public void ButtonLoadLevel()
        {
            StartCoroutine(LoadingTransition());
        }

        IEnumerator LoadingTransition()
        {
            // GameObject.Find only finds active objects, so an active "Transition View" with an
            // Animator must be in the scene each time this runs.
            Animator animator = GameObject.Find("Transition View").GetComponent<Animator>();

            animator.Play("aTransitionIn", -1);
            // The new state becomes current on the animator's next update.
            yield return null;

            AnimatorClipInfo[] clipInfos = animator.GetCurrentAnimatorClipInfo(0);
            float duration = clipInfos[0].clip.length;
            yield return new WaitForSeconds(duration);

            // The next level is the next build index, so level scenes must be in play order in the
            // build settings.
            StartCoroutine(ChangeLevelAsync(SceneManager.GetActiveScene().buildIndex + 1));
        }
    }
}
