/*
 * Title screen menu built on MenuBase. Start shows the saved total awards count, and Escape quits
 * the application. A horizontal ScrollRect holds worldCount equal pages; the next and previous
 * buttons snap it one page at a time, and Update enables or disables them from the scroll
 * position. ButtonLoadLevel plays a transition animation and then loads the scene index that
 * LevelButton set through SceneToLoad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LanreVio.UI
{
    public class MainMenu : MenuBase
    {
        [Header("Refernces: ")]
        [SerializeField] int worldCount;
        [SerializeField] Button nextButton;
        [SerializeField] Button prevButton;
        [SerializeField] ScrollRect worldViewRect;
        [SerializeField] Animator transitionAnimator;
        [SerializeField] Text counterText;

        int sceneToLoad = 0;
        /// <summary>
        /// Write-only; it stays 0 until a level button sets it.
        /// </summary>
        public int SceneToLoad { set => sceneToLoad = value; }

        void Start()
        {
            counterText.text = "" + PlayerPrefs.GetInt("TotalAwards", 0);
        }

        void Update()
        {
            if (Input.GetKeyDown("escape"))
            {
                Application.Quit();
            }

            // Limits world 0 to move left
            if (worldViewRect.horizontalNormalizedPosition < (-.1f + (1f / (worldCount - 1))))
            {
                prevButton.interactable = false;
                nextButton.interactable = true;
            }
            else if (worldViewRect.horizontalNormalizedPosition > (.1f + ((worldCount - 2f) / (worldCount - 1))))
            {
                prevButton.interactable = true;
                nextButton.interactable = false;
            }
            else
            {
                prevButton.interactable = true;
                nextButton.interactable = true;
            }
        }

        public void ButtonNextWorld()
        {
            // Turns the position into a page number by dividing by the page width, adds one and
            // rounds to snap. For example, worldCount 5 (width 0.25) at 0.3 gives 1.2 + 1 = 2.2,
            // rounded to page 2, which is position 0.5.
            float targetPos = ((worldViewRect.horizontalNormalizedPosition) / (1 / (worldCount - 1f))) + 1;
            worldViewRect.horizontalNormalizedPosition = Mathf.Round(targetPos) * (1 / (worldCount - 1f));
        }

        public void ButtonPrevWorld()
        {
            // Same snapping as ButtonNextWorld, stepping one page back.
            float targetPos = ((worldViewRect.horizontalNormalizedPosition) / (1 / (worldCount - 1f))) - 1;
            worldViewRect.horizontalNormalizedPosition = Mathf.Round(targetPos) * (1 / (worldCount - 1f));
        }

        public void ButtonLoadLevel()
        {
            StartCoroutine(LoadingTransition());
        }

        IEnumerator LoadingTransition()
        {
            // The clip length is read a frame after Play, once the animator has made the state
            // current, so the scene load waits until the transition-in animation has covered
            // the screen.
            transitionAnimator.Play("aTransitionIn", -1);
            yield return null;

            AnimatorClipInfo[] clipInfos = transitionAnimator.GetCurrentAnimatorClipInfo(0);
            // Uses the first clip playing on layer 0; if none is playing yet, the array is empty
            // and indexing it throws.
            float duration = clipInfos[0].clip.length;
            yield return new WaitForSeconds(duration);

            // The scene load runs as its own coroutine, started only after the wait, so it begins
            // once the screen is covered.
            StartCoroutine(ChangeLevelAsync(sceneToLoad));
        }
    }
}
