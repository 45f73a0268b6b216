/*
 * Keeps a single manager alive across scene loads, holding global flags, key bindings and
 * settings. NewGame, ContinueGame and MainMenu fade to black for delay seconds and then load a
 * scene. OnSceneLoaded, hooked to SceneManager.sceneLoaded, runs a save load if ContinueGame asked
 * for one, re-reads the audio and display preferences from PlayerPrefs and fades the new scene in.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public int Level;

    public bool mobile;
    public bool noClip;
    public bool godMode;
    public bool fps;
    public Texture2D cursorArrow;
    public bool freezePlayerInput;
    public bool freezeOptions;
    bool loadGame;
    public float Ambient;

    public string Version = "1.0";
    public float delay = 1f;

    public bool bobEnabled;
    public bool hideArrows;
    public bool fullScreenEnabled;
    public bool winLargeEnabled = true;
    public bool winSmallEnabled;

   
    public float coolDownTimerWeaponSlot;
    public float coolDownTimerMagicSlot;
    public float coolDownTimerSpellSlot;

    public KeyBinding[] keyBindings = {
        new KeyBinding { keyAction = KeyAction.forward, keyCode = KeyCode.UpArrow },
        new KeyBinding { keyAction = KeyAction.back, keyCode = KeyCode.DownArrow },
        new KeyBinding { keyAction = KeyAction.left, keyCode = KeyCode.A },
        new KeyBinding { keyAction = KeyAction.right, keyCode = KeyCode.D },
        new KeyBinding { keyAction = KeyAction.turnLeft, keyCode = KeyCode.LeftArrow },
        new KeyBinding { keyAction = KeyAction.turnRight, keyCode = KeyCode.RightArrow },
        new KeyBinding { keyAction = KeyAction.map, keyCode = KeyCode.M },
        new KeyBinding { keyAction = KeyAction.inventory, keyCode = KeyCode.I }
    };

    

    /// <summary>
    /// Copies that arrive with later scenes are destroyed, so the first instance and its field
    /// values survive. The default bindings are pushed to KeyBindingManager only once.
    /// </summary>
    void Awake() {
        if(Instance != null) {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        foreach(KeyBinding keyBinding in keyBindings) {
            KeyBindingManager.UpdateDictionary(keyBinding);
        }
    }

    void OnEnable() {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Runs after each scene has loaded, so SaveLoadSystem.Load can reach the new scene's objects.
    /// The flag is cleared every time, so only the first load after ContinueGame restores a save.
    /// </summary>
    void OnSceneLoaded (Scene scene, LoadSceneMode mode) {
        if(loadGame) {
            SaveLoadSystem.SaveLoadSystem.Load();
        }
        loadGame = false;
        // Missing keys fall back to defaults: ambient volume 1, WinLarge on, and HeadBob, Arrows,
        // Screen and WinSmall off.
        Ambient = PlayerPrefs.GetFloat("Ambient", 1f);
        AudioManager.Instance.SetVolume(Ambient, AudioManager.AudioChannel.Ambient);

        if(scene.name == "MainMenu") {
            AudioManager.Instance.PlayAmbient("MainTheme", 1f);
        }

        if(PlayerPrefs.GetInt("HeadBob", 0) == 1) {
            bobEnabled = true;
        }
        else {
            bobEnabled = false;
        }

        
        if(PlayerPrefs.GetInt("Arrows", 0) == 1) {
            hideArrows = true;
        }
        else {
            hideArrows = false;
        }



        if(PlayerPrefs.GetInt("Screen", 0) == 1) {
            fullScreenEnabled = true;
        }
        else {
            fullScreenEnabled = false;
        }

        if(PlayerPrefs.GetInt("WinLarge", 1) == 1) {
            winLargeEnabled = true;
        }
        else {
            winLargeEnabled = false;
        }

        if(PlayerPrefs.GetInt("WinSmall", 0) == 1) {
            winSmallEnabled = true;
        }
        else {
            winSmallEnabled = false;
        }



        // Calls FadeIn with zero duration and then FadeOut over 2 seconds, so every newly loaded
        // scene starts covered in black and is revealed over 2 seconds.
        EasyFader.FadeIn(Color.black, 0f);
        EasyFader.FadeOut(Color.black, 2f);
    }

    void OnDisable() {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void Start() {
        Cursor.SetCursor(cursorArrow, Vector2.zero, CursorMode.Auto);
        freezePlayerInput = false;
    }

    void Update() {
        // In the editor only, Space wipes all PlayerPrefs; the fields here pick up the defaults
        // only on the next scene load, when they are read again.
        if(Application.isEditor && Input.GetKeyDown(KeyCode.Space)) {
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// Input is unfrozen immediately, before the fade and scene load finish.
    /// </summary>
    public void NewGame() {
        StartCoroutine(StartNewGame());
        freezePlayerInput = false;
    }

    public IEnumerator StartNewGame() {
        EasyFader.FadeIn(Color.black, delay);
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene("Dungeon");
        yield return null;
    }

    public void ContinueGame() {
        // Must be set before the scene loads, since OnSceneLoaded reads it to decide whether to
        // load the save.
        loadGame = true;
        StartCoroutine(LoadGame());
        freezePlayerInput = false;
    }

    public IEnumerator LoadGame() {
        EasyFader.FadeIn(Color.black, delay);
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene("Dungeon");
        yield return null;
        
    }

    public void MainMenu() {
        StartCoroutine(BackToMainMenu());
        freezePlayerInput = false;
        freezeOptions = false;
    }

    public IEnumerator BackToMainMenu() {
        EasyFader.FadeIn(Color.black, delay);
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene("MainMenu");
        yield return null;
        
    }

}
