/*
 * Runs the title screen: it slides the menu and options panels in and out, starts or continues a
 * game, and keeps six option toggles in step with settings held on GameManager and in PlayerPrefs.
 * A Toggle fires onValueChanged whenever isOn actually changes, so Start's copying of stored
 * settings into the toggles runs the same handlers a click would, and those write the values back.
 * The three screen toggles act like a radio group: choosing one turns the other two off, and the
 * active one cannot be clicked off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{

    public GameObject Menu, Options, Credits;
    /// <summary>
    /// Filled in Start from the panels' scene positions; panels are moved 2000 units on y rather
    /// than deactivated, and being Vector2 they set localPosition z to 0 when assigned.
    /// </summary>
    Vector2 MenuShowPosition, MenuHidePosition, OptionsShowPosition, OptionsHidePosition;

    public Toggle AmbientToggle, HeadBobToggle, ArrowsToggle, ScreenToggle, WinLargeToggle, WinSmallToggle;

    /// <summary>
    /// Set on the first New Game or Continue click and never cleared in this class, so later clicks
    /// do nothing for this object's lifetime.
    /// </summary>
    private bool ContinuePressed = false, NewGamePressed = false;

    /// <summary>
    /// Paired with OnDisable so a disabled menu ignores toggle changes and re-enabling does not
    /// register the handlers twice.
    /// </summary>
    private void OnEnable()
    {
        AmbientToggle.onValueChanged.AddListener(OnToggleAmbient);
        HeadBobToggle.onValueChanged.AddListener(OnToggleHeadBob);
        ArrowsToggle.onValueChanged.AddListener(OnToggleArrows);
        ScreenToggle.onValueChanged.AddListener(OnToggleScreen);
        WinLargeToggle.onValueChanged.AddListener(OnToggleWinLarge);
        WinSmallToggle.onValueChanged.AddListener(OnToggleWinSmall);
    }

    private void OnDisable()
    {
        AmbientToggle.onValueChanged.RemoveListener(OnToggleAmbient);
        HeadBobToggle.onValueChanged.RemoveListener(OnToggleHeadBob);
        ArrowsToggle.onValueChanged.RemoveListener(OnToggleArrows);
        ScreenToggle.onValueChanged.RemoveListener(OnToggleScreen);
        WinLargeToggle.onValueChanged.RemoveListener(OnToggleWinLarge);
        WinSmallToggle.onValueChanged.RemoveListener(OnToggleWinSmall);
    }

    private void OnToggleAmbient(bool value)
    {
        AmbientSound(value);
    }

    private void OnToggleHeadBob(bool value)
    {
        HeadBob(value);
    }

    private void OnToggleArrows(bool value)
    {
        Arrows(value);
    }

    /// <summary>
    /// If full screen is already active, an attempt to turn it off is undone; that write fires this
    /// handler again with true, which sets isOn true with no change, so no further event follows.
    /// Otherwise the value goes to FullScreen, which ignores false.
    /// </summary>
    private void OnToggleScreen(bool value)
    {
        if(GameManager.Instance.fullScreenEnabled)
            ScreenToggle.GetComponent<Toggle>().isOn = true;
        else
            FullScreen(value);
    }

    /// <summary>
    /// Same guard as OnToggleScreen, for the large window mode.
    /// </summary>
    private void OnToggleWinLarge(bool value)
    {
        if(GameManager.Instance.winLargeEnabled)
            WinLargeToggle.GetComponent<Toggle>().isOn = true;
        else
            WinLarge(value);
    }

    /// <summary>
    /// Same guard again, for the small window mode.
    /// </summary>
    private void OnToggleWinSmall(bool value)
    {
        if (GameManager.Instance.winSmallEnabled)
            WinSmallToggle.GetComponent<Toggle>().isOn = true;
        else
            WinSmall(value);
    }

    void Start()
    {
        // Menu starts on screen, so its scene spot is the show position and it hides 2000 up;
        // Options starts off screen, so its spot is the hide position and it shows 2000 down.
        // Example: Options at (0, 2000) shows at (0, 0).
        MenuShowPosition = Menu.transform.localPosition;
        MenuHidePosition = new Vector2(MenuShowPosition.x, MenuShowPosition.y + 2000);
        OptionsHidePosition = Options.transform.localPosition;
        OptionsShowPosition = new Vector2(OptionsHidePosition.x, OptionsHidePosition.y - 2000);
        // Any Ambient above 0 counts as on, matching the 1 or 0 that AmbientSound stores.
        if (GameManager.Instance.Ambient > 0)
            AmbientToggle.GetComponent<Toggle>().isOn = true;
        else
            AmbientToggle.GetComponent<Toggle>().isOn = false;
        if (GameManager.Instance.bobEnabled)
            HeadBobToggle.GetComponent<Toggle>().isOn = true;
        else
            HeadBobToggle.GetComponent<Toggle>().isOn = false;
        if (GameManager.Instance.hideArrows)
            ArrowsToggle.GetComponent<Toggle>().isOn = true;
        else
            ArrowsToggle.GetComponent<Toggle>().isOn = false;
        if (GameManager.Instance.fullScreenEnabled)
            ScreenToggle.GetComponent<Toggle>().isOn = true;
        else
            ScreenToggle.GetComponent<Toggle>().isOn = false;
        if (GameManager.Instance.winLargeEnabled)
            WinLargeToggle.GetComponent<Toggle>().isOn = true;
        else
            WinLargeToggle.GetComponent<Toggle>().isOn = false;
        if (GameManager.Instance.winSmallEnabled)
            WinSmallToggle.GetComponent<Toggle>().isOn = true;
        else
            WinSmallToggle.GetComponent<Toggle>().isOn = false;
    }
    void Update()
    {
        // Escape returns to the main panel from options.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowMenu();
        }
    }
    
    public void ShowCredits()
    {
        Credits.SetActive(true);
    }
    public void HideCredits()
    {
        Credits.SetActive(false);
    }
    public void ShowMenu()
    {
        Menu.transform.localPosition = MenuShowPosition;
        Options.transform.localPosition = OptionsHidePosition;
    }
    public void ShowOptions()
    {
        Options.transform.localPosition = OptionsShowPosition;
        Menu.transform.localPosition = MenuHidePosition;
    }
    public void NewGame()
    {
        if (!NewGamePressed)
        {
            NewGamePressed = true;
            AudioManager.Instance.FadeOutAmbient();
            GameManager.Instance.NewGame();
        }
    }
    public void Continue()
    {
        if (!ContinuePressed)
        {
            ContinuePressed = true;
            AudioManager.Instance.FadeOutAmbient();
            GameManager.Instance.ContinueGame();
        }
    }
    
    /// <summary>
    /// Volume and saved value are both 1 for on and 0 for off; each setter saves at once so the
    /// choice survives a quit.
    /// </summary>
    public void AmbientSound(bool value)
    {
        if (value == true)
        {
            AudioManager.Instance.SetVolume(1, AudioManager.AudioChannel.Ambient);
            PlayerPrefs.SetFloat("Ambient", 1);
            PlayerPrefs.Save();
        }
        else
        {
            AudioManager.Instance.SetVolume(0, AudioManager.AudioChannel.Ambient);
            PlayerPrefs.SetFloat("Ambient", 0);
            PlayerPrefs.Save();
        }
    }
    public void HeadBob(bool value)
    {
        if (value == true)
        {
            GameManager.Instance.bobEnabled = true;
            PlayerPrefs.SetInt("HeadBob", 1);
            PlayerPrefs.Save();
        }
        else
        {
            GameManager.Instance.bobEnabled = false;
            PlayerPrefs.SetInt("HeadBob", 0);
            PlayerPrefs.Save();
        }
    }
    public void Arrows(bool value)
    {
        if (value == true)
        {
            GameManager.Instance.hideArrows = true;
            PlayerPrefs.SetInt("Arrows", 1);
            PlayerPrefs.Save();
        }
        else
        {
            GameManager.Instance.hideArrows = false;
            PlayerPrefs.SetInt("Arrows", 0);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Only true does anything, so a toggle switched off by another mode's method leaves the screen
    /// alone. The mode uses the monitor's current resolution with 60 as the preferred refresh rate.
    /// </summary>
    public void FullScreen(bool value)
    {
        if (value == true)
        {
            FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
            Screen.fullScreenMode = fullScreenMode;
            Resolution currentResolution = Screen.currentResolution;
            Screen.SetResolution(currentResolution.width,currentResolution.height, fullScreenMode, 60);
            // Flags are cleared before the toggles below are switched off: turning WinLargeToggle
            // off runs OnToggleWinLarge(false), which would force it back on if winLargeEnabled
            // were still true; with the flag false it calls WinLarge(false), which does nothing.
            GameManager.Instance.fullScreenEnabled = true;
            GameManager.Instance.winLargeEnabled = false;
            GameManager.Instance.winSmallEnabled = false;
            PlayerPrefs.SetInt("Screen", 1);
            PlayerPrefs.SetInt("WinLarge", 0);
            PlayerPrefs.SetInt("WinSmall", 0);
            PlayerPrefs.Save();
            ScreenToggle.GetComponent<Toggle>().isOn = true;
            WinLargeToggle.GetComponent<Toggle>().isOn = false;
            WinSmallToggle.GetComponent<Toggle>().isOn = false;
        }
    }

    public void WinLarge(bool value)
    {
        if (value == true)
        {
            // Fixed 1920 by 1080 window; the same flag-before-toggle order as FullScreen keeps the
            // other handlers from re-checking their toggles.
            Screen.SetResolution(1920, 1080, false, 60);
            GameManager.Instance.fullScreenEnabled = false;
            GameManager.Instance.winLargeEnabled = true;
            GameManager.Instance.winSmallEnabled = false;
            PlayerPrefs.SetInt("Screen", 0);
            PlayerPrefs.SetInt("WinLarge", 1);
            PlayerPrefs.SetInt("WinSmall", 0);
            PlayerPrefs.Save();
            ScreenToggle.GetComponent<Toggle>().isOn = false;
            WinLargeToggle.GetComponent<Toggle>().isOn = true;
            WinSmallToggle.GetComponent<Toggle>().isOn = false;
        }
    }

    public void WinSmall(bool value)
    {
        if (value == true)
        {
            Screen.SetResolution(1280, 720, false, 60);
            GameManager.Instance.fullScreenEnabled = false;
            GameManager.Instance.winLargeEnabled = false;
            GameManager.Instance.winSmallEnabled = true;
            PlayerPrefs.SetInt("Screen", 0);
            PlayerPrefs.SetInt("WinLarge", 0);
            PlayerPrefs.SetInt("WinSmall", 1);
            PlayerPrefs.Save();
            ScreenToggle.GetComponent<Toggle>().isOn = false;
            WinLargeToggle.GetComponent<Toggle>().isOn = false;
            WinSmallToggle.GetComponent<Toggle>().isOn = true;
        }
    }
    public void Quit()
    {
        Application.Quit();
    }
}
