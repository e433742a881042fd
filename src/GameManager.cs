/*
 * Runs a countdown of hits per level. The saved level number becomes the count, and each click
 * during play either scores a hit on the target or loses. Reaching zero passes the level. Progress
 * is kept in PlayerPrefs under "level". Both outcomes freeze time and reload scene 0, whose Start
 * restores the time scale and the count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public bool isWin;

    public AudioClip bgSound;
    public AudioSource bgm;

    [SerializeField]
    private TextMeshProUGUI levelText;
    [SerializeField]
    private GameObject restartButton;
    [SerializeField]
    private SpriteRenderer bgb;

    public static GameManager GMInstance { get; private set; }

    public bool isStart { get; set; }
    public int level { get; set; }

    private int currentLevel;

    private AudioSource clickSound;

    // Make singleton
    private void Awake()
    {
        GMInstance = this;
        
        clickSound = GetComponent<AudioSource>();
    }

    private void Start()
    {
        SetLevel();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && isStart)
        {
            clickSound.Play();

            if (Enemy.EInstance.IsCollider())
            {
                // Set before RandomSpawn so the target's trigger exit is not taken as a loss;
                // ResetWin clears it again.
                isWin = true;

                level -= 1;
                levelText.text = "Level " + level.ToString();

                // Adds 3 to the speed in its current direction before RandomSpawn flips the sign,
                // so 80 becomes 83 and then -83.
                if (Player.PInstance.rotateSpeed > 0) Player.PInstance.rotateSpeed += 3;
                else Player.PInstance.rotateSpeed -= 3;

                Enemy.EInstance.RandomSpawn();

                StartCoroutine(ResetWin());
            }
            else
            {
                LostLevel();
            }
        }
    }

    private IEnumerator ResetWin()
    {
        yield return new WaitForSeconds(0.2f);
        isWin = false;
    }

    // Get level and show
    private void SetLevel()
    {
        Time.timeScale = 1;
        // Falls back to 1 when nothing is saved; timeScale is reset just above because both exits
        // set it to 0.
        currentLevel = PlayerPrefs.GetInt("level", 1);
        levelText.text = "Level " + currentLevel.ToString();

        level = currentLevel;
        isStart = false;

        ChangeBGColor(1);
    }

    public void ChangeBGColor(int state)
    {
        // State 1 is used while waiting to start and state 2 once play begins; any other value
        // changes nothing.
        if (state == 1)
        {
            bgb.color = new Color(255 / 255f, 113 / 255f, 52 / 255f, 1);
            Camera.main.backgroundColor = new Color(255 / 255f, 113 / 255f, 52 / 255f, 1);
        }
        else if (state == 2)
        {
            bgb.color = new Color(52 / 255f, 140 / 255f, 255 / 255f, 1);
            Camera.main.backgroundColor = new Color(52 / 255f, 140 / 255f, 255 / 255f, 1);
        }
    }

    // Save level, pause game and load scene
    public void PassLevel()
    {
        PlayerPrefs.SetInt("level", currentLevel + 1);
        Time.timeScale = 0;
        SceneManager.LoadScene(0);
    }

    // Save level, pause game and load scene
    public void LostLevel()
    {
        // Saves the hits still left as the next level, so starting at 5 and missing after two hits
        // stores 3; a count below 1 stores 1.
        if (level >= 1)
        {
            PlayerPrefs.SetInt("level", level);
            Time.timeScale = 0;
            SceneManager.LoadScene(0);
        }
        else
        {
            PlayerPrefs.SetInt("level", 1);
            Time.timeScale = 0;
            SceneManager.LoadScene(0);
        }
    }
}
