/*
 * Pause menu with an options panel whose toggles mirror and persist settings. Each panel is hidden
 * at its scene position and shown by moving it 2000 units down; ShowMenu also freezes or unfreezes
 * player input through GameManager. At Start each toggle is set from GameManager state, and every
 * later change goes through a listener into GameManager fields and PlayerPrefs. The three screen
 * toggles act as a radio group: the active one cannot be switched off directly, and choosing
 * another clears the rest. Escape opens or closes the menu unless a save or load is in its
 * one-second window or free look is active.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameMenu : MonoBehaviour
{
    [Header("UI Objects")]
    public GameObject Menu;

    public GameObject Options;

    public GameObject ArrowsPad;

    /// <summary>
    /// Show positions are worked out in Start as the hide position minus 2000 on y.
    /// </summary>
    private Vector2 MenuShowPosition;

    private Vector2 MenuHidePosition;

    private Vector2 OptionsShowPosition;

    private Vector2 OptionsHidePosition;

    public float delay = 0.5f;

    public bool MenuActive;

    public bool OptionsActive;

    /// <summary>
    /// True for one second after Save or Load starts, and blocks Escape during that time.
    /// </summary>
    private bool loadAndSave;

    public Toggle AmbientToggle;

    public Toggle HeadBobToggle;

    public Toggle ArrowsToggle;

    public Toggle ScreenToggle;

    public Toggle WinLargeToggle;

    public Toggle WinSmallToggle;

    private void OnEnable()
    {
        // Registered in OnEnable, which runs before Start, so the isOn assignments in Start
        // already reach these handlers.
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

    private void OnToggleScreen(bool value)
    {
        // Turning off the active mode is refused by setting isOn back to true. The re-entrant call
        // with true lands in this branch again and leaves the value unchanged, so the cycle ends.
        if (GameManager.Instance.fullScreenEnabled)
        {
            ScreenToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            // Also reached with false when another screen mode clears this toggle after clearing
            // fullScreenEnabled; FullScreen(false) then does nothing.
            FullScreen(value);
        }
    }

    private void OnToggleWinLarge(bool value)
    {
        if (GameManager.Instance.winLargeEnabled)
        {
            WinLargeToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            WinLarge(value);
        }        
    }

    private void OnToggleWinSmall(bool value)
    {
        if (GameManager.Instance.winSmallEnabled)
        {
            WinSmallToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            WinSmall(value);
        }
    }

    private void Start()
    {
        // The starting layout is the hidden one; for example, a menu at y 1500 is shown at y -500.
        MenuHidePosition = Menu.transform.localPosition;
        MenuShowPosition = new Vector2(MenuHidePosition.x, MenuHidePosition.y - 2000);

        OptionsHidePosition = Options.transform.localPosition;
        OptionsShowPosition = new Vector2(OptionsHidePosition.x, OptionsHidePosition.y - 2000);

        // Ambient is stored as 0 or 1, so any positive value counts as on. Changing isOn here
        // fires the listener, which writes the same value back to PlayerPrefs.
        if (GameManager.Instance.Ambient > 0)
        {
            AmbientToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            AmbientToggle.GetComponent<Toggle>().isOn = false;
        }
        if (GameManager.Instance.bobEnabled)
        {
            HeadBobToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            HeadBobToggle.GetComponent<Toggle>().isOn = false;
        }
        if (GameManager.Instance.hideArrows)
        {
            ArrowsToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            ArrowsToggle.GetComponent<Toggle>().isOn = false;
        }
        // If fullScreenEnabled is true and the toggle was off, OnToggleScreen(true) only
        // re-asserts isOn, so the resolution is not applied again here.
        if (GameManager.Instance.fullScreenEnabled)
        {
            ScreenToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            ScreenToggle.GetComponent<Toggle>().isOn = false;
        }
        if (GameManager.Instance.winLargeEnabled)
        {
            WinLargeToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            WinLargeToggle.GetComponent<Toggle>().isOn = false;
        }
        if (GameManager.Instance.winSmallEnabled)
        {
            WinSmallToggle.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            WinSmallToggle.GetComponent<Toggle>().isOn = false;
        }

    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // With options open, Escape closes them and returns to the menu instead of toggling
            // the menu.
            if (!loadAndSave && !GridCrawlerController.Instance.freeLookActive)               
            {
                if (!OptionsActive)
                {
                    ShowMenu();
                }
                else if (OptionsActive)
                {
                    ShowOptions();
                }
            }
        }
    }

    public void ShowMenu()
    {
        // The sound plays on every call, whether opening or closing.
        AudioManager.Instance.PlaySound2D("Sign");

        if (!MenuActive)
        {
            Menu.transform.localPosition = MenuShowPosition;
            MenuActive = true;
            // freezeOptions is cleared whenever the menu hides, including when ShowOptions swaps
            // the menu for the options panel.
            GameManager.Instance.freezeOptions = true;
            GameManager.Instance.freezePlayerInput = true;          
           
        }
        else if (MenuActive)
        {
            Menu.transform.localPosition = MenuHidePosition;
            MenuActive = false;
            GameManager.Instance.freezeOptions = false;
            GameManager.Instance.freezePlayerInput = false;

        }
    }

    public void ShowOptions()
    {
        if (!OptionsActive)
        {
            // When the menu is open, ShowMenu hides it and clears both freeze flags; the next
            // lines show the options panel and freeze player input again, leaving freezeOptions
            // false.
            ShowMenu();
            Options.transform.localPosition = OptionsShowPosition;
            OptionsActive = true;
            GameManager.Instance.freezePlayerInput = true;
        }
        else if (OptionsActive)
        {
            // Closing the options panel reopens the menu, which sets both freeze flags again.
            ShowMenu();
            Options.transform.localPosition = OptionsHidePosition;
            OptionsActive = false;
        }
    }

    public void ResumeGame()
    {
        ShowMenu();
    }

    public void SaveGame()
    {
        // ShowMenu toggles, so when this is called from the open menu the menu closes while the
        // save runs.
        StartCoroutine(Save());

        ShowMenu();
    }

    public void LoadGame()
    {
        StartCoroutine(Load());

        ShowMenu();
    }

    public void AmbientSound(bool value)
    {
        if (value)
        {
            // Only full volume or silence is ever set.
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
        if (value)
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
        // True means hide: the pad is deactivated and hideArrows is set.
        if (value)
        {           
            ArrowsPad.SetActive(false);
            GameManager.Instance.hideArrows = true;
            PlayerPrefs.SetInt("Arrows", 1);
            PlayerPrefs.Save();
        }
        else
        {
            ArrowsPad.SetActive(true);
            GameManager.Instance.hideArrows = false;
            PlayerPrefs.SetInt("Arrows", 0);
            PlayerPrefs.Save();
        }
    }

    public void FullScreen(bool value)
    {
        if (value)
        {
            // Uses the current screen resolution at 60 Hz. A false value does nothing, because
            // only a toggle turning on picks a mode.
            FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
            Screen.fullScreenMode = fullScreenMode;
            Resolution resolution = Screen.currentResolution;
            Screen.SetResolution(resolution.width, resolution.height, fullScreenMode, 60);

            // Flags are updated before the toggles so the handlers raised by the isOn changes
            // below see the new state. Clearing WinLargeToggle calls OnToggleWinLarge(false),
            // winLargeEnabled is already false, and WinLarge(false) does nothing.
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
        if (value)
        {
            // Fixed 1920x1080 windowed at 60 Hz, stored under the same three keys as FullScreen.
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
        if (value)
        {
            // Fixed 1280x720 windowed at 60 Hz.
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

    public void MainMenu()
    {
        GameManager.Instance.MainMenu();
    }

    public IEnumerator Save()
    {
        // Escape stays disabled for a fixed one second, however long SaveNew takes.
        loadAndSave = true;

        SaveLoadSystem.SaveLoadSystem.SaveNew();

        yield return new WaitForSeconds(1);

        loadAndSave = false;

        yield return null;
    }

    public IEnumerator Load()
    {
        loadAndSave = true;

        // Loading goes through GameManager.ContinueGame rather than calling SaveLoadSystem
        // directly.
        GameManager.Instance.ContinueGame();

        yield return new WaitForSeconds(1);

        loadAndSave = false;

        yield return null;
    }
}
