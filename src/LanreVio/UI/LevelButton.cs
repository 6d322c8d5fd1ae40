/*
 * Menu button for one level. On Start it locks itself when the saved TotalAwards is below the
 * level's AwardsRequired, otherwise it shows a badge for how many of the level's three awards are
 * saved in its Awards_ bitmask. Clicking copies the level's best results and par values into
 * MainMenu, sets the three par icons from the same bitmask and opens the level info view.
 * levelIndex ties everything together: it is the PlayerPrefs key suffix, the scene build index
 * and, minus one, the index into levelData.levelInfos.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanreVio.UI
{
    public class LevelButton : MonoBehaviour
    {
        /// <summary>
        /// Must be 1 or more and match the scene's build index, since levelInfos is read at
        /// levelIndex - 1 and the same value becomes MainMenu's scene to load.
        /// </summary>
        [SerializeField] int levelIndex = 0;
        [Header("References")]
        [SerializeField] Text buttonText = null;
        [SerializeField] MainMenu mainMenu = null;
        [SerializeField] GameObject levelInfoView = null;
        [SerializeField] GameObject timeParImage = null;
        [SerializeField] GameObject killParImage = null;
        [SerializeField] GameObject overallParImage = null;
        [SerializeField] LevelData levelData = null;
        [SerializeField] Image awardImage = null;
        [SerializeField] Image awardImage2 = null;
        [SerializeField] Sprite awardSprite1 = null;
        [SerializeField] Sprite awardSprite2 = null;
        /// <summary>
        /// Indexed by how many awards are earned: 0 none, 1 one, 2 two, 3 all three.
        /// </summary>
        [SerializeField] Sprite[] awards = new Sprite[4];


        void Start()
        {
            // A locked button cannot be clicked, hides the badge, shows the second image and lists
            // the requirement instead of a badge.
            if (PlayerPrefs.GetInt("TotalAwards", 0) < levelData.levelInfos[levelIndex - 1].AwardsRequired)
            {
                gameObject.GetComponent<Button>().interactable = false;
                awardImage.enabled = false;
                awardImage2.enabled = true;
                buttonText.fontSize = 24;
                // For example, AwardsRequired 5 shows the text "Req", "5" and an empty line, at
                // font size 24.
                buttonText.text = "Req\n" + levelData.levelInfos[levelIndex - 1].AwardsRequired + "\n";
            }
            else
            {
                // The stored value is a three-bit mask, so the cases sort it by how many bits are
                // set: 7 has all three, 1, 2 and 4 have one, 3, 5 and 6 have two; 0 and any other
                // value fall to the empty badge.
                switch (PlayerPrefs.GetInt("Awards_" + levelIndex, 0))
                {
                    case 7:
                        awardImage.sprite = awards[3];
                        break;
                    case 1:
                    case 2:
                    case 4:
                        awardImage.sprite = awards[1];
                        break;
                    case 3:
                    case 5:
                    case 6:
                        awardImage.sprite = awards[2];
                        break;
                    default:
                        awardImage.sprite = awards[0];
                        break;
                }
            }
        }

        public void ButtonSelectLevel()
        {
            // One value drives both the scene to load and the "Level N" title.
            mainMenu.SceneToLoad = mainMenu.TitleToDisplay = levelIndex;

            // SCORE

            mainMenu.TimeToDisplay = PlayerPrefs.GetInt("BestTime_" + levelIndex, 0);

            // 000000000
            mainMenu.KillScoreToDisplay = PlayerPrefs.GetInt("BestKillScore_" + levelIndex, 0);

            // 000000000
            mainMenu.OverallScoreToDisplay = PlayerPrefs.GetInt("BestOverallScore_" + levelIndex, 0);

            // PAR

            mainMenu.TimeParToDisplay = levelData.levelInfos[levelIndex - 1].ParTime;

            // 000000000
            mainMenu.KillScoreParToDisplay = levelData.levelInfos[levelIndex - 1].ParKillScore;

            // 000000000
            mainMenu.OverallScoreParToDisplay = levelData.levelInfos[levelIndex - 1].ParOverallScore;

            // Bit 4 marks the time award, bit 2 the kill award and bit 1 the overall award; a set
            // bit gets awardSprite2, a clear bit awardSprite1. For example, 5 is 4 + 1, giving
            // time and overall.
            switch (PlayerPrefs.GetInt("Awards_" + levelIndex, 0))
            {
                case 7:
                    timeParImage.GetComponent<Image>().sprite = awardSprite2;
                    killParImage.GetComponent<Image>().sprite = awardSprite2;
                    overallParImage.GetComponent<Image>().sprite = awardSprite2;
                    break;
                case 6:
                    timeParImage.GetComponent<Image>().sprite = awardSprite2;
                    killParImage.GetComponent<Image>().sprite = awardSprite2;
                    overallParImage.GetComponent<Image>().sprite = awardSprite1;
                    break;
                case 5:
                    timeParImage.GetComponent<Image>().sprite = awardSprite2;
                    killParImage.GetComponent<Image>().sprite = awardSprite1;
                    overallParImage.GetComponent<Image>().sprite = awardSprite2;
                    break;
                case 3:
                    timeParImage.GetComponent<Image>().sprite = awardSprite1;
                    killParImage.GetComponent<Image>().sprite = awardSprite2;
                    overallParImage.GetComponent<Image>().sprite = awardSprite2;
                    break;
                case 4:
                    timeParImage.GetComponent<Image>().sprite = awardSprite2;
                    killParImage.GetComponent<Image>().sprite = awardSprite1;
                    overallParImage.GetComponent<Image>().sprite = awardSprite1;
                    break;
                case 2:
                    timeParImage.GetComponent<Image>().sprite = awardSprite1;
                    killParImage.GetComponent<Image>().sprite = awardSprite2;
                    overallParImage.GetComponent<Image>().sprite = awardSprite1;
                    break;
                case 1:
                    timeParImage.GetComponent<Image>().sprite = awardSprite1;
                    killParImage.GetComponent<Image>().sprite = awardSprite1;
                    overallParImage.GetComponent<Image>().sprite = awardSprite2;
                    break;
                default:
                    timeParImage.GetComponent<Image>().sprite = awardSprite1;
                    killParImage.GetComponent<Image>().sprite = awardSprite1;
                    overallParImage.GetComponent<Image>().sprite = awardSprite1;
                    break;
            }
            // Navigation runs after all values are filled, so the info view opens already showing
            // this level's data.
            mainMenu.ButtonNavigate(levelInfoView);
        }
    }
}
