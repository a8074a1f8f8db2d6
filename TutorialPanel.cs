/*
 * Shows a localized tutorial: screen 0 stays up for four seconds, is hidden, and three seconds
 * later the next screen appears, followed half a second after by the selection box. Clicks also
 * advance screens, but only once the initial 7.5 seconds have passed, then at most once per half
 * second.
 */
using UnityEngine;
using UnityEngine.UI;
using Gopher;
using MaterialUI;

[DependedOnDefaultScripts]
public class TutorialPanel : MonoBehaviour
{
    public ScreenManager screenManager;
    public Sprite[] enSprites;
    public Sprite[] jaSprites;
    public Image[] images;
    public GameObject selectionBox;

    int index = -1;
    int phase;
    float time;
    float blockTimer;

    void Awake()
    {
        var sprites = Application.systemLanguage == SystemLanguage.Japanese ? jaSprites : enSprites;
        for (var i = 0; i < images.Length; i++)
            images[i].sprite = sprites[i];
    }

    void Start()
    {
        blockTimer = 7.5f;
        screenManager.Set(0);
        selectionBox.SetActive(false);
    }

    void Update()
    {
        time += Time.deltaTime;
        blockTimer -= Time.deltaTime;
        if(phase == 0 && time > 4f)
        {
            phase++;
            time = 0;
            screenManager.currentScreen.Hide();
        }
        if(phase == 1 && time > 3f)
        {
            phase++;
            time = 0;
            NextScreen();
        }
        if(phase == 2 && time > 0.5f)
        {
            phase++;
            time = 0;
            selectionBox.SetActive(true);
        }
    }

    public void OnClick()
    {
        if(blockTimer <= 0)
        {
            NextScreen();
            blockTimer = 0.5f;
        }
    }

    /// <summary>
    /// Cycles only through screens 1 to Length-1, never returning to screen 0; with four screens,
    /// index runs 0,1,2,0 and shows screens 1,2,3,1.
    /// </summary>
    void NextScreen() { index = (index + 1) % (screenManager.screens.Length - 1); screenManager.Set(index + 1); }
}
