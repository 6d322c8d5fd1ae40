/*
 * Runs one level: it counts the objectives, times the run in milliseconds, scores kills with a
 * decaying combo multiplier, and decides win or loss. Awake picks the level's LevelInfo from the
 * scene's build index. It then builds the target list, either from placed KillTarget components or
 * by tagging every Enemy. Other objects report in through AddScore, NeutralizeTarget, FailGame and
 * the pause methods, and removing the last target starts the win coroutine. Both end paths wait,
 * then fill the result screen through the pause menu script, and a win also records bests and par
 * awards in PlayerPrefs keyed by level index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using LanreVio;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Single instance reached through the class; a second LevelManager destroys its own GameObject
    /// in Awake.
    /// </summary>
    public static LevelManager Ref;

    /// <summary>
    /// Seconds left in the current combo window; when it runs out the multiplier decays.
    /// </summary>
    float currentComboTime;

    bool timerEnabled = false;
    bool decrementCombo = false;

    int targetsLeft = 0;
    /// <summary>
    /// Elapsed run time in milliseconds, advanced only while the timer is enabled and the game is
    /// not paused.
    /// </summary>
    float time = 0.0f;
    /// <summary>
    /// Length of one combo window in seconds.
    /// </summary>
    float comboTime = 4.0f;

    /// <summary>
    /// Accumulated kill points, each scaled by the multiplier at the time of the kill, so it can
    /// hold fractions.
    /// </summary>
    double killScore = 0;
    double currentKillScore = 0;
    double comboMultiplier = 0;
    [SerializeField] double comboAddition = 1;

    bool killAll = true;
    List<KillTarget> killTargets = new List<KillTarget>();

    /// <summary>
    /// isPaused stops the timer; isMenuPaused is set only by the menu pause, so the end of a timed
    /// freeze does not resume play under an open menu.
    /// </summary>
    bool isPaused = false;
    bool isMenuPaused = false;
    /// <summary>
    /// Scene MonoBehaviours implementing IPauseable, which are paused and unpaused together.
    /// </summary>
    List<IPauseable> pauseables = new List<IPauseable>();

    [Header("Level Data: ")]
    [SerializeField] LevelData levelData;
    /// <summary>
    /// Scene build index, also used as the level number in titles and in PlayerPrefs keys.
    /// </summary>
    int levelIndex;
    LevelInfo levelInfo;

    [Header("References: ")]
    [SerializeField] Text objectiveDisplayText;
    [SerializeField] Text scoreDisplayText;
    [SerializeField] Text timeDisplayText;
    [SerializeField] Text titleText;
    [SerializeField] Text timeScoreText;
    [SerializeField] Text killScoreText;
    [SerializeField] Text overallScoreText;
    [SerializeField] GameObject HUD;
    [SerializeField] GameObject menuView;
    [SerializeField] GameObject nextButton;
    [SerializeField] GameObject pauseButton;
    [SerializeField] GameObject returnButton;
    [SerializeField] GameObject timeBestIcon;
    [SerializeField] GameObject timeParIcon;
    [SerializeField] GameObject killBestIcon;
    [SerializeField] GameObject killParIcon;
    [SerializeField] GameObject overallBestIcon;
    [SerializeField] GameObject overallParIcon;
    [SerializeField] LanreVio.UI.PauseMenu pauseMenuScript;
    [SerializeField] Text comboText;
    [SerializeField] Sprite newBestSprite;
    [SerializeField] Sprite awardSprite;

    public bool DecrementCombo { get => decrementCombo; set => decrementCombo = value; }
    public bool TimerEnabled { get => timerEnabled; set => timerEnabled = value; }
    public double ComboMultiplier { get => comboMultiplier; set => comboMultiplier = value; }
    public Text ComboText { get => comboText; set => comboText = value; }

    void Awake()
    {
        if (Ref == null)
            Ref = this;
        else
            Destroy(gameObject);

        // The level list is offset by one, so build index 1 reads levelInfos[0]; this needs a
        // build index of at least 1.
        levelIndex = SceneManager.GetActiveScene().buildIndex;
        levelInfo = levelData.levelInfos[levelIndex - 1];

        killTargets = FindObjectsOfType<KillTarget>().ToList();
        // With no placed KillTarget, every Enemy becomes a target: a KillTarget is added to it and
        // the particle system in its children is stopped.
        if (killTargets.Count == 0)
        {
            killAll = true;

            Enemy[] enemies = FindObjectsOfType<Enemy>();
            foreach (Enemy enemy in enemies)
            {
                killTargets.Add(enemy.gameObject.AddComponent<KillTarget>());
                enemy.GetComponentInChildren<ParticleSystem>().Stop();
            }

            objectiveDisplayText.text = "Kill all enemies!";
            StartCoroutine(ShowAndFade(objectiveDisplayText));
        }
        else
        {
            killAll = false;

            if (killTargets.Count == 1)
            {
                objectiveDisplayText.text = "Kill the target!";
                StartCoroutine(ShowAndFade(objectiveDisplayText));
            }
            else
            {
                objectiveDisplayText.text = "Kill the " + killTargets.Count + " targets!";
                StartCoroutine(ShowAndFade(objectiveDisplayText));
            }
        }

        if (pauseables.Count == 0)
        {
            pauseables = FindObjectsOfType<MonoBehaviour>().OfType<IPauseable>().ToList();
        }

        currentComboTime = 0;
    }

    void Start()
    {
        // Rebuilt here so the list reflects the scene after every object's Awake has run.
        pauseables = FindObjectsOfType<MonoBehaviour>().OfType<IPauseable>().ToList();
    }

    void Update()
    {
        if (!isPaused && timerEnabled)
        {
            // Frame time is added in milliseconds; for example 75250 ms becomes a TimeSpan shown
            // as 1:15.250.
            time += Time.deltaTime * 1000.0f;
            TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, (int)time);
            timeDisplayText.text =
                timeSpan.ToString("m\\:ss\\.fff");

            // Combo decay: each time the window runs out the window restarts and the multiplier
            // drops by 0.5, so a multiplier of 3 with no further kills falls to 0 after six
            // windows, about 24 seconds.
            if (currentComboTime > 0)
            {
                currentComboTime -= Time.deltaTime;
            }
            else
            {
                currentComboTime = comboTime;

                if (comboMultiplier > 0)
                {
                    comboMultiplier -= 0.5;
                }

                UpdateComboText();
            }
        }
    }

    /// <summary>
    /// Shows the multiplier in general format followed by " x ", for example 2.5 as "2.5 x ".
    /// </summary>
    public void UpdateComboText()
    {
        comboText.text = comboMultiplier.ToString("g") + " x ";
    }

    /// <summary>
    /// Each kill restarts the combo window and raises the multiplier before applying it, so with
    /// comboAddition 1 and a multiplier of 0, two kills worth 100 add 100 and then 200.
    /// </summary>
    public void AddScore(int amount)
    {
        currentComboTime = comboTime;
        comboMultiplier += comboAddition;
        killScore += amount * comboMultiplier;
        decrementCombo = false;

        // The display drops the fractional part of the score and pads it to eight digits.
        scoreDisplayText.text = ParseScore((int)killScore);
        // Both displays replay their jiggle animation from the start on every kill, so each needs
        // an Animator.
        scoreDisplayText.gameObject.GetComponent<Animator>().Play("aJiggle", -1);
        comboText.gameObject.GetComponent<Animator>().Play("aJiggle", -1);

        UpdateComboText();
    }

    /// <summary>
    /// Called once per defeated target; the win starts when the list reaches zero, just after the
    /// message reads "0 targets remaining!".
    /// </summary>
    public void NeutralizeTarget(KillTarget target)
    {
        killTargets.Remove(target);

        if (killTargets.Count == 1)
        {
            objectiveDisplayText.text = "One target left!";

            StartCoroutine(ShowAndFade(objectiveDisplayText));
        }
        else
        {
            objectiveDisplayText.text = killTargets.Count + " targets remaining!";

            StartCoroutine(ShowAndFade(objectiveDisplayText));
        }

        if (killTargets.Count == 0)
        {
            WinGame();
        }
    }

    public void WinGame()
    {
        StartCoroutine("WinAfterDelay");
    }

    /// <summary>
    /// A loss stops the clock and player input at once; the result screen appears two seconds
    /// later.
    /// </summary>
    public void FailGame()
    {
        timerEnabled = false;
        Player.PlayerRef.HasInput = false;

        pauseMenuScript.HideObject(pauseButton);
        StartCoroutine(FailAfterDelay(2.0f));
    }

    /// <summary>
    /// Win sequence: the timer runs again while any enemy is still alerted, so the run ends only
    /// once the player is out of danger, and then any dash is waited out.
    /// </summary>
    IEnumerator WinAfterDelay()
    {
        timerEnabled = false;

        yield return new WaitForSeconds(0.2f);
        // The loop body runs at least once, so the timer is re-enabled even with no alerted
        // enemies, and the condition is polled every 0.2 seconds.
        do
        {
            timerEnabled = true;
            yield return new WaitForSeconds(0.2f);
        }
        while (Player.PlayerRef.AlertedEnemies.Count > 0);

        // Wait until the player isn't dashing
        do
        {
            yield return new WaitForSeconds(0.2f);
        }
        while (Player.PlayerRef.StateMachine.CurrentState == Player.PlayerRef.Dash);

        // Interrupt if the player is already dead
        if (Player.PlayerRef.StateMachine.CurrentState == Player.PlayerRef.Death)
        {
            StopCoroutine("WinAfterDelay");
        }

        timerEnabled = false;
        Player.PlayerRef.HasInput = false;

        pauseMenuScript.HideObject(pauseButton);

        yield return new WaitForSeconds(2.0f);

        // Score, saving and screen setup happen only after the two-second pause that follows input
        // being disabled.
        float overallScore = CalculateOverallScore((int)killScore, time);

        UpdateLevelData((int)overallScore);
        pauseMenuScript.UpdateScores();

        titleText.text = "LEVEL " + levelIndex + " CLEAR!";

        TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, (int)time);
        timeScoreText.text = timeSpan.ToString("m\\:ss\\.fff");
        killScoreText.text = ParseScore((int)killScore);
        overallScoreText.text = ParseScore((int)overallScore);

        pauseMenuScript.ButtonNavigate(menuView);
        pauseMenuScript.HideObject(HUD);
        pauseMenuScript.HideObject(returnButton);

        // The next level is levelInfos[levelIndex] because the current one sits at levelIndex - 1;
        // its button appears only if that entry exists and the saved award total meets its
        // AwardsRequired.
        if ((levelIndex < levelData.levelInfos.Length) && (PlayerPrefs.GetInt("TotalAwards", 0) >= levelData.levelInfos[levelIndex].AwardsRequired))
        {
            pauseMenuScript.ShowObject(nextButton);
        }
    }

    /// <summary>
    /// Loss screen: nothing is saved, but par icons already earned in earlier runs are shown from
    /// the stored mask.
    /// </summary>
    IEnumerator FailAfterDelay(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        float overallScore = CalculateOverallScore((int)killScore, time);

        // Set the par awards for those that were already earned
        int prevAwardsMask = PlayerPrefs.GetInt("Awards_" + levelIndex, 0);
        switch(prevAwardsMask)
        {
            case 7:
                timeParIcon.GetComponent<Image>().sprite = awardSprite;
                killParIcon.GetComponent<Image>().sprite = awardSprite;
                overallParIcon.GetComponent<Image>().sprite = awardSprite;
                break;
            case 6:
                timeParIcon.GetComponent<Image>().sprite = awardSprite;
                killParIcon.GetComponent<Image>().sprite = awardSprite;
                break;
            case 5:
                timeParIcon.GetComponent<Image>().sprite = awardSprite;
                overallParIcon.GetComponent<Image>().sprite = awardSprite;
                break;
            case 4:
                timeParIcon.GetComponent<Image>().sprite = awardSprite;
                break;
            case 3:
                killParIcon.GetComponent<Image>().sprite = awardSprite;
                overallParIcon.GetComponent<Image>().sprite = awardSprite;
                break;
            case 2:
                killParIcon.GetComponent<Image>().sprite = awardSprite;
                break;
            case 1:
                overallParIcon.GetComponent<Image>().sprite = awardSprite;
                break;
            default:
                break;
        }

        pauseMenuScript.UpdateScores();

        titleText.text = "YOU LOSE!";

        TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, (int)time);
        timeScoreText.text = timeSpan.ToString("m\\:ss\\.fff");
        killScoreText.text = ParseScore((int)killScore);
        overallScoreText.text = ParseScore((int)overallScore);

        pauseMenuScript.HideObject(HUD);
        pauseMenuScript.ButtonNavigate(menuView);
        pauseMenuScript.HideObject(returnButton);
    }

    /// <summary>
    /// Menu pause: blocks input and pauses every IPauseable, and isMenuPaused marks the pause as
    /// held by the menu.
    /// </summary>
    public void PauseGame()
    {
        Player.PlayerRef.HasInput = false;
        isPaused = true;
        isMenuPaused = true;

        foreach (IPauseable pauseable in pauseables)
        {
            pauseable.Pause();
        }
    }

    /// <summary>
    /// Resumes everything and gives input back, whichever kind of pause was active.
    /// </summary>
    public void UnpauseGame()
    {
        Player.PlayerRef.HasInput = true;
        isPaused = false;
        isMenuPaused = false;

        foreach (IPauseable pauseable in pauseables)
        {
            pauseable.Unpause();
        }
    }

    /// <summary>
    /// Pauses the IPauseables for the given seconds without touching player input; inside this
    /// method the parameter hides the time field.
    /// </summary>
    public IEnumerator FreezeForSeconds(float time)
    {
        isPaused = true;
        foreach (IPauseable pauseable in pauseables)
        {
            pauseable.Pause();
        }

        yield return new WaitForSeconds(time);

        // A pause menu opened during the freeze keeps the game paused until it resumes it.
        if (isMenuPaused)
            yield break;

        isPaused = false;
        foreach (IPauseable pauseable in pauseables)
        {
            pauseable.Unpause();
        }
    }

    /// <summary>
    /// Shows a message in opaque red with a black outline for three seconds, then lowers both
    /// alphas by 0.05 per frame over about twenty frames until they reach about zero. The text
    /// needs an Outline component.
    /// </summary>
    IEnumerator ShowAndFade(Text text)
    {
        Outline outline = text.gameObject.GetComponent<Outline>();
        float step = 0.05f;
        text.color = new Color(1, 0, 0);
        outline.effectColor = new Color(0, 0, 0);

        yield return new WaitForSeconds(3);
        for (int i = 0; i < 1 / step; i++)
        {
            text.color = new Color(1, 0, 0, text.color.a - step);
            outline.effectColor = new Color(0, 0, 0, outline.effectColor.a - step);
            yield return null;
        }
    }

    /// <summary>
    /// Saves bests for this level and computes par awards from the saved bests. It keeps
    /// TotalAwards consistent by swapping this level's old award count for its new one.
    /// </summary>
    void UpdateLevelData(int overallScore)
    {
        int newAwardsMask = 0;
        int prevAwardsMask = PlayerPrefs.GetInt("Awards_" + levelIndex, 0);

        int newAwardsCount = 0;

        // Check if any of the player's times are better than before
        if ((time < PlayerPrefs.GetInt("BestTime_" + levelIndex, 0)) || (PlayerPrefs.GetInt("BestTime_" + levelIndex, 0) == 0))
        {
            PlayerPrefs.SetInt("BestTime_" + levelIndex, (int)time);
            timeBestIcon.GetComponent<Image>().sprite = newBestSprite;
        }
        if (killScore > PlayerPrefs.GetInt("BestKillScore_" + levelIndex, 0))
        {
            PlayerPrefs.SetInt("BestKillScore_" + levelIndex, (int)killScore);
            killBestIcon.GetComponent<Image>().sprite = newBestSprite;
        }
        if (overallScore > PlayerPrefs.GetInt("BestOverallScore_" + levelIndex, 0))
        {
            PlayerPrefs.SetInt("BestOverallScore_" + levelIndex, (int)overallScore);
            overallBestIcon.GetComponent<Image>().sprite = newBestSprite;
        }

        // Check if any of the player's times hit a par time
        if (PlayerPrefs.GetInt("BestTime_" + levelIndex, 0) != 0 && (PlayerPrefs.GetInt("BestTime_" + levelIndex, 0) < levelInfo.ParTime))
        {
            timeParIcon.GetComponent<Image>().sprite = awardSprite;
            newAwardsMask += 4;
            newAwardsCount += 1;
        }

        if (PlayerPrefs.GetInt("BestKillScore_" + levelIndex, 0) > levelInfo.ParKillScore)
        {
            killParIcon.GetComponent<Image>().sprite = awardSprite;
            newAwardsMask += 2;
            newAwardsCount += 1;
        }

        if (PlayerPrefs.GetInt("BestOverallScore_" + levelIndex, 0) > levelInfo.ParOverallScore)
        {
            overallParIcon.GetComponent<Image>().sprite = awardSprite;
            newAwardsMask += 1;
            newAwardsCount += 1;
        }

        // Check if the player got anything better than before
        switch(prevAwardsMask)
        {
            case 7:
                break;
            case 6:
                PlayerPrefs.SetInt("TotalAwards", (PlayerPrefs.GetInt("TotalAwards", 2) - 2) + newAwardsCount);
                break;
            case 5:
                PlayerPrefs.SetInt("TotalAwards", (PlayerPrefs.GetInt("TotalAwards", 2) - 2) + newAwardsCount);
                break;
            case 3:
                PlayerPrefs.SetInt("TotalAwards", (PlayerPrefs.GetInt("TotalAwards", 2) - 2) + newAwardsCount);
                break;
            case 4:
                PlayerPrefs.SetInt("TotalAwards", (PlayerPrefs.GetInt("TotalAwards", 1) - 1) + newAwardsCount);
                break;
            case 2:
                PlayerPrefs.SetInt("TotalAwards", (PlayerPrefs.GetInt("TotalAwards", 1) - 1) + newAwardsCount);
                break;
            case 1:
                PlayerPrefs.SetInt("TotalAwards", (PlayerPrefs.GetInt("TotalAwards", 1) - 1) + newAwardsCount);
                break;
            default:
                PlayerPrefs.SetInt("TotalAwards", (PlayerPrefs.GetInt("TotalAwards", 0)) + newAwardsCount);
                break;
        }

        // Stored after the total is updated, so the next win subtracts this run's count.
        PlayerPrefs.SetInt("Awards_" + levelIndex, newAwardsMask);
    }

    /// <summary>
    /// Left-pads the score to eight digits, so 1234 becomes 00001234; longer numbers are returned
    /// unchanged, and zero or a negative score becomes 00000000.
    /// </summary>
    string ParseScore(int score)
    {
        string newScore;

        if (score > 0)
        {
            int scoreLength = score.ToString().Length;
            newScore = score.ToString();


            for (int i = 0; i < 8 - scoreLength; i++)
            {
                newScore = "0" + newScore;
            }
        }
        else
        {
            newScore = "00000000";
        }

        return newScore;
    }

    /// <summary>
    /// Adds to the kill score ten points per millisecond under twice the par time; a par of 30000
    /// and a run of 45000 add (60000 - 45000) * 10 = 150000, and runs slower than twice par add
    /// nothing.
    /// </summary>
    int CalculateOverallScore(int score, float milliseconds)
    {
        return (int)(score + (Mathf.Max(levelInfo.ParTime * 2 - milliseconds, 0) * 10));
    }
}
