/*
 * Shared base for menu screens. Write-only properties turn a level number, millisecond times and
 * scores into display strings, keep them in protected fields and write them straight into the
 * assigned Text components, so those components must be set before any property is used. It also
 * provides view switching with one step of history, asynchronous scene loading by build index, and
 * simple show and hide helpers. MainMenu and PauseMenu use these to fill their result panels and
 * change scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace LanreVio.UI
{
    public class MenuBase : MonoBehaviour
    {
        // Data

        protected string titleToDisplay = "Level 0";
        /// <summary>
        /// For example, 3 shows "Level 3".
        /// </summary>
        public int TitleToDisplay
        {
            set
            {
                titleToDisplay = "Level " + value;
                levelTitleComponent.text = titleToDisplay;
            }
        }

        protected string timeToDisplay = "0:00.000";
        public int TimeToDisplay
        {
            set
            {
                // Treats the value as milliseconds: 83456 becomes "1:23.456". The "m" format shows
                // only the minutes part of the TimeSpan, so an hour or more loses its hours.
                System.TimeSpan span = new System.TimeSpan(0, 0, 0, 0, value);
                timeToDisplay = span.ToString("m\\:ss\\.fff");
                timeComponent.text = timeToDisplay;
            }
        }

        // 000000000
        protected string killScoreToDisplay = "000000000";
        public int KillScoreToDisplay
        {
            set
            {
                // ParseScore always yields at least eight digits, so the written text may differ
                // in width from the nine-zero starting string.
                killScoreToDisplay = ParseScore(value);
                killScoreComponent.text = killScoreToDisplay;
            }
        }

        // 000000000
        protected string overallScoreToDisplay = "000000000";
        public int OverallScoreToDisplay
        {
            set
            {
                overallScoreToDisplay = ParseScore(value);
                overallScoreComponent.text = overallScoreToDisplay;
            }
        }

        protected string timeParToDisplay = "0:00.000";
        public int TimeParToDisplay
        {
            set
            {
                System.TimeSpan span = new System.TimeSpan(0, 0, 0, 0, value);
                timeParToDisplay = span.ToString("m\\:ss\\.fff");
                timeParComponent.text = timeParToDisplay;
            }
        }

        // 000000000
        protected string killScoreParToDisplay = "000000000";
        /// <summary>
        /// Same formatting as KillScoreToDisplay, for the par value.
        /// </summary>
        public int KillScoreParToDisplay
        {
            set
            {
                killScoreParToDisplay = ParseScore(value);
                killScoreParComponent.text = killScoreParToDisplay;
            }
        }

        // 000000000
        protected string overallScoreParToDisplay = "000000000";
        public int OverallScoreParToDisplay
        {
            set
            {
                overallScoreParToDisplay = ParseScore(value);
                overallScoreParComponent.text = overallScoreParToDisplay;
            }
        }

        // Text Field Components

        [Header("Text Components: ")]
        [SerializeField] protected Text levelTitleComponent;
        [SerializeField] protected Text timeComponent;
        [SerializeField] protected Text killScoreComponent;
        [SerializeField] protected Text overallScoreComponent;
        [SerializeField] protected Text timeParComponent;
        [SerializeField] protected Text killScoreParComponent;
        [SerializeField] protected Text overallScoreParComponent;


        // Setting/Return Views

        [SerializeField] protected GameObject currentView;
        /// <summary>
        /// Only one step of history is kept. ButtonReturn needs a ButtonNavigate first, because
        /// prevView is unassigned until then.
        /// </summary>
        protected GameObject prevView;

        /// <summary>
        /// The current view becomes the previous one before the target replaces it, so ButtonReturn
        /// can go back to it.
        /// </summary>
        public void ButtonNavigate(GameObject targetView)
        {
            currentView.SetActive(false);
            prevView = currentView;
            targetView.SetActive(true);
            currentView = targetView;
        }

        /// <summary>
        /// prevView is not updated here, so a second return stays on the same view instead of going
        /// further back.
        /// </summary>
        public void ButtonReturn()
        {
            currentView.SetActive(false);
            prevView.SetActive(true);
            currentView = prevView;
        }

        // Level Loading

        protected IEnumerator ChangeLevelAsync(int levelIndex)
        {
            // Loads by build index; the loop only waits each frame until loading has finished.
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(levelIndex);

            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }

        public void ShowObject(GameObject obj)
        {
            obj.SetActive(true);
        }

        public void HideObject(GameObject obj)
        {
            obj.SetActive(false);
        }

        /// <summary>
        /// Pads a positive score with leading zeros to eight digits: 1234 becomes "00001234", and a
        /// score with more than eight digits is left as is. Zero or any negative score shows
        /// "00000000".
        /// </summary>
        protected string ParseScore(int score)
        {
            string formattedScore;

            if (score > 0)
            {
                int scoreLength = score.ToString().Length;
                formattedScore = score.ToString();
                for (int i = 0; i < (8 - scoreLength); i++)
                {
                    formattedScore = "0" + formattedScore;
                }
            }
            else
            {
                formattedScore = "00000000";
            }

            return formattedScore;
        }
    }
}
