using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

/// <summary>
/// Handles the in-game events. Player deaths, scores etc. Yeah, basically the most important script in the game.
/// </summary>
public class gameManager : MonoBehaviour
{
    public static int m_DeathsSinceColorChange = 0;  // Cool variable that counts the deaths before we go to the main menu and after that to the game, to update the color scheme of our game

    private int m_Score; // Our current play score

    public int earnedDots; // How much dots the player earned this round

    [SerializeField]
    private GameObject m_ScheibenPrefab;  // A GFX prefab for our sphere

    [SerializeField]
    private Transform m_Player; // Our player bitches

    [SerializeField]
    private float[] m_ScheibenPossibleSizes = new float[2];  // We spawn spheres randomly, that's why we have so many random variables around(size[0] and size[1]) that we just Random.Range between

    [SerializeField]
    private float[] m_ScheibenPossibleYOffsets = new float[2];

    [SerializeField]
    private float m_SpeedIncrease = 5f;  // By how much our current speed increases at the beginning

    [SerializeField]
    private GameObject m_Deathscreen;  // Our deathscreeenzzzzzz?!

    private Text m_ScoreText; // Text that holds our player score.

    private objectPool m_ScheibenPool; // Self explanatory.
    private Vector2 m_nextScheibenSpawn = new Vector2(0, 0); // The position for our next sphere spawn
    private Vector2 m_nextScheibenSize = new Vector2(2.5f, 2.5f); // The next spheres size

    [SerializeField]
    private float m_nextScheibenSpeed = 100;  // The next spheres speed of spinning

    [SerializeField]
    private float m_MaxScheibenDrehSpeed = 800;  // The max speed one of the sphere can rotate. Obviously depending on the current speed

    private Vector2 m_ScreenDimensionMax; // Yet another Max+Min X and Y positions
    private Vector2 m_ScreenDimensionMin; // But this is used for checking whether the player's offscreen and end the game if he is

    private bool m_NewHighscore;  // Whether our highscore's been broken this round or not

    private Text m_HighscoreText;  // Text that displays the highscore we achieved on the deathscreen. It blinks and changes color

    private float targetValue = 1; // In which position should our color be. 1 means the end our fucking gradient, 0 means the beginning
    private float t;  // Yeah...
    
    [SerializeField]
    private Gradient rainbowGradient; // Well this is the gradient from which we pick our color change

    [SerializeField]
    private GameObject PauseScreen;  // Screens that show up when the user hits pause button
    [SerializeField]
    private GameObject PauseButton;
    [SerializeField]
    private GameObject ContinueText;
    [SerializeField]
    private GameObject Continue;

    [SerializeField]
    private Text m_DistanceText;  // Displays how high player got

    public static bool IsTutorial = false;  // Whether the player pressed on tutorial button in menu or not and if he did it will make the player right above a sphere without a rotation, so he can't die    

    private static float m_LastAdRealtime = -1;  // Basically the play time since the last ad was shown

    public static string m_CurrentGamemode = "classic";

    private void Awake()
    {
        if (m_LastAdRealtime == -1)
        {
            m_LastAdRealtime = Time.time;
        }

        if (m_DeathsSinceColorChange >= 3)
        {
            ColorManager.Instance.UpdateColors();
            m_DeathsSinceColorChange = 0;
        }

        PlayerController.isTutorial = IsTutorial;

        m_ScreenDimensionMax = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)); // Set max left/right point
        m_ScheibenPool = new objectPool(m_ScheibenPrefab, 128); // Create new pool with the size of 128 objects

        CreateNewScheibe(); // Create a new sphere
        IsTutorial = false; // Stop tutorializing yourself

        m_Score = 0;

        CreateNewScheibe(); // Create two new spheres to make the game look smooth
        CreateNewScheibe();

        m_ScoreText = GameObject.FindGameObjectWithTag("UI").transform.FindChild("Score").GetComponent<Text>();  // Find the text we will display the score on 
    }

    private void Update()
    {
        // Handle the blinking highscore text when it is active on the deathscreen after the player dies
        if (m_NewHighscore == true)
        {
            // This whole thing is something I still don't understand, but it works so who cares?
            if (targetValue > t)
            {
                t += 0.2f * Time.deltaTime;
            }
            else
            {
                t -= 0.2f * Time.deltaTime;
            }
            t = Mathf.Clamp(t, 0, 1);
            if (t == targetValue)
            {
                targetValue = 1 - targetValue;
                t = 1 - targetValue;
            }

            m_HighscoreText.color = rainbowGradient.Evaluate(t);
        }

        if (m_Player.gameObject.activeInHierarchy == false)
        {
            return;
        }

        m_ScreenDimensionMax = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)); // Set max left/right point
        m_ScreenDimensionMin = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)); // Set min left/right point

        // Check if we're inside the screen bounds -> Kill the player if he falls offscreen and they do not match
        if (IsPlayerInBoundaries() == false)
        {
            KillPlayer();
            return;
        }

        CheckPoolObjectsVisibility(); // Check if the spheres got offscreen -> disable them
    }

    /// <summary>
    /// Shows up deathscreen after a certain amount of delay. 
    /// </summary>
    private IEnumerator ShowDeathscreen()
    {
        yield return new WaitForSeconds(.2f);
        m_Deathscreen.SetActive(true);
    }

    /// <summary>
    /// Handles the death of a player and everything that is around it.
    /// </summary>
    private void KillPlayer()
    {
        SoundManager.Instance.PlaySound("death");

        // Create the particle at the player death position, shake the camera, disable the player, hide the ingame UI
        ParticleManager.Instance.CreateParticleAnimation(m_Player.transform.position, ParticleManager.Instance.GetParticleAnimation("Death Animation"));
        CameraManager.Instance.ShakeCamera(.12f, .004f);
        m_Player.gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("UI").SetActive(false);

        UpdateDeathScreen();  // Update our deathscreen with new data

        StartCoroutine(ShowDeathscreen());

        m_DeathsSinceColorChange++;
        StatsHandler.Instance.DeathsSinceLastAd++;

        if (Purchaser.Instance.getProduct(Purchaser.m_ProductIDNoAds).receipt == null && Time.time - m_LastAdRealtime >= 90)
        {
            StartCoroutine(DelayAd());
            StatsHandler.Instance.DeathsSinceLastAd = 0;
            m_LastAdRealtime = Time.time;
        }
    }

    /// <summary>
    /// Called by the button on the main UI. Pauses the game if it's running and vice versa.
    /// </summary>
    public void PauseButtonClicked()
    {
        if (Time.timeScale == 1)
        {
            PauseGame();
        }
        else
        {
            StartCoroutine(ContinueGame());
        }
    }

    /// <summary>
    /// Pauses game, disables main UI, enables pause screen, and sets the time scale to 0.
    /// </summary>
    private void PauseGame()
    {
        PauseButton.SetActive(false);
        PauseScreen.SetActive(true);
        m_ScoreText.gameObject.SetActive(false);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Handles the continuing of the game after hitting pause, shows a short delay of freezed screen so the player gets ready to play again.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ContinueGame()
    {
        Continue.SetActive(true);
        PauseScreen.SetActive(false);
        m_ScoreText.gameObject.SetActive(true);

        for (int i = 0; i < 3; i++)
        {
            ContinueText.GetComponent<Text>().text = (3 - i).ToString();
            yield return new WaitForSecondsRealtime(1);
        }
        ContinueText.GetComponentInParent<Animator>().Play("CountDown");
        ContinueText.GetComponent<Text>().text = "GO";
        PauseButton.SetActive(true);
        Time.timeScale = 1;

        yield return new WaitForSecondsRealtime(0.5f);

        Continue.SetActive(false);
    }

    /// <summary>
    /// Plays a delayed ad - letting previous listeners handle their stuff.
    /// </summary>
    private IEnumerator DelayAd()
    {
        yield return new WaitForSeconds(0.1f);

        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    /// <summary>
    /// Updates our deathscreen with all the new info about our current play through.
    /// </summary>
    private void UpdateDeathScreen()
    {
        if (earnedDots > StatsHandler.Instance.Highscore)
        {
            earnedDots += 5;
        }

        m_HighscoreText = m_Deathscreen.transform.FindChild("Neppy").FindChild("HighScore").GetComponent<Text>();

        float TruePlayerPos = (m_Player.position.y > 0) ? m_Player.position.y : 0;
        m_DistanceText.text = string.Format(m_DistanceText.text, TruePlayerPos);

        if (m_Score > StatsHandler.Instance.Highscore) // Set highscore with the new parameters
        {
            SoundManager.Instance.PlaySound("newhighscore");
            m_HighscoreText.text = "! NEW ";
            m_NewHighscore = true;

            StatsHandler.Instance.Highscore = m_Score;
        }

        if(m_Score == 1)
        {
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.BAD_LUCK_BRIAN);
        }
        if (m_Score >= 5)
        {
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.ITS_SOMETHING);
        }
        if (m_Score >= 20)
        {
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.UP_WE_GO);
        }
        if (m_Score >= 30)
        {
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.TAKE_ME_HIGHER);
        }
        if (m_Score >= 50)
        {
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.HIGHER_THAN_THE_STARS);
        }

        m_Deathscreen.transform.FindChild("Earned").FindChild("Money").GetComponent<Text>().text = string.Format("YOU EARNED {0} DOTS", earnedDots); // Update the dot text
        m_Deathscreen.transform.FindChild("Neppy").FindChild("Score").GetComponent<Text>().text = m_Score.ToString(); // Update the score

        // Update the highscore 
        m_HighscoreText.text += string.Format("HIGHSCORE: {0}", StatsHandler.Instance.Highscore);
        if (m_NewHighscore)
        {
            m_HighscoreText.text += " !";
        }

        StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0) + earnedDots);

        switch (m_CurrentGamemode)
        {
            case "classic":
                AchievementsManager.PostToScoreLeaderbord(m_Score);
                break;
            case "extreme":
                AchievementsManager.PostToExtremeScoreLeaderbord(m_Score);
                break;
        }
    }

    /// <summary>
    /// Checks if the player's insideal the screen boundaries, checks both X and Y.
    /// </summary>
    private bool IsPlayerInBoundaries()
    {
        return (m_Player.position.x >= m_ScreenDimensionMin.x - m_Player.localScale.x * .5f && m_Player.position.x <= m_ScreenDimensionMax.x + m_Player.localScale.x * .5f && m_Player.position.y >= m_ScreenDimensionMin.y - m_Player.localScale.y * .5f);
    }

    /// <summary>
    /// Checks spheres visibility. If the shpere's out of the screen it destroys it "returns it to pool" and protects us from memory leaking.
    /// </summary>
    private void CheckPoolObjectsVisibility()
    {
        for (int i = 0; i < m_ScheibenPool.Objects.Count; i++)
        {
            if (m_ScheibenPool.Objects[i].activeInHierarchy)
            {
                if (m_ScheibenPool.Objects[i].transform.position.y + m_ScheibenPool.Objects[i].transform.localScale.y < m_ScreenDimensionMin.y)
                {
                    m_ScheibenPool.Objects[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Creates a new sphere and plots it according to the current settings or default settings if the player hadn't played yet.
    /// </summary>
    public Transform CreateNewScheibe()
    {
        var pooledObject = m_ScheibenPool.GetFreePoolObject();

        if (pooledObject == null)
        {
            return null;
        }

        var t = pooledObject.transform;

        // Set the needed transorms
        t.position = m_nextScheibenSpawn;
        t.localScale = m_nextScheibenSize;
        t.GetComponent<drehBehaviour>().DrehSpeed = (IsTutorial) ? 0 : m_nextScheibenSpeed;
        t.gameObject.SetActive(true);

        if (m_CurrentGamemode == "extreme")
        {
            t.GetComponent<drehBehaviour>().IsMoving = true;
        }

        // Set random size and set random next spawn position
        float LastSize = m_nextScheibenSize.x;
        float RandY = UnityEngine.Random.Range(m_ScheibenPossibleSizes[0], m_ScheibenPossibleSizes[1]);

        m_nextScheibenSize = new Vector2(RandY, RandY);

        if (IsTutorial)
        { 
            m_nextScheibenSpawn = new Vector2(0, m_nextScheibenSpawn.y + LastSize + 2);
        }
        else
        {
            m_nextScheibenSpawn = new Vector2(UnityEngine.Random.Range(-m_ScreenDimensionMax.x + RandY * .5f + m_Player.localScale.x, m_ScreenDimensionMax.x - RandY * .5f - m_Player.localScale.x), // X coord
            m_nextScheibenSpawn.y + LastSize + UnityEngine.Random.Range(m_ScheibenPossibleYOffsets[0], m_ScheibenPossibleYOffsets[1])); // Y coord
        }

        bool CurrLeftRotation = m_nextScheibenSpeed >= 0;

        // Increment next drehspeed until we reach the defined max speed which is 800 atm
        if (m_Score < 30)
        {
            m_nextScheibenSpeed = Mathf.Abs(m_nextScheibenSpeed) + m_SpeedIncrease;
            m_nextScheibenSpeed = Mathf.Clamp(m_nextScheibenSpeed, 0, m_MaxScheibenDrehSpeed);
        }

        if (CurrLeftRotation)
        {
            m_nextScheibenSpeed = -m_nextScheibenSpeed; 
        }

        // Return it just in case
        return t;
    }

    /// <summary>
    /// Handles the score in one property along with the events.
    /// </summary>
    public int Score
    {
        set
        {
            m_Score = value;
            m_ScoreText.text = m_Score.ToString();
        }
        get
        {
            return m_Score;
        }
    }

    /// <summary>
    /// Cashes dimensions and returns if needed.
    /// </summary>
    public Vector2 ScreenDimensionMin
    {
        get
        {
            return m_ScreenDimensionMin;
        }
    }
}

/// <summary>
/// An object pool for spheres.
/// </summary>
class objectPool
{
    private GameObject m_PoolObject;
    private List<GameObject> m_Objects;

    public objectPool(GameObject ObjectToPool, int PoolSize = 32)
    {
        m_PoolObject = ObjectToPool;
        m_Objects = new List<GameObject>(PoolSize);
        FillPool();
    }

    public List<GameObject> Objects
    {
        get
        {
            return m_Objects;
        }
    }

    private void FillPool()
    {
        for (int i = 0; i < m_Objects.Capacity; i++)
        {
            m_Objects.Add(GameObject.Instantiate(m_PoolObject));
        }

        for (int i = 0; i < m_Objects.Capacity; i++)
        {
            m_Objects[i].SetActive(false);
        }
    }

    public GameObject GetFreePoolObject()
    {
        for (int i = 0; i < m_Objects.Capacity; i++)
        {
            if (m_Objects[i].activeInHierarchy == false)
            {
                return m_Objects[i];
            }
        }

        return null;
    }
}
