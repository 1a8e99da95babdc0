/*
 * Keeps the first instance as a static Instance that survives scene loads. On every Awake it calls
 * Init when the "_init" PlayerPrefs key exists, and Load otherwise. Save runs whenever the app
 * regains focus or is paused.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public TextAsset itemConfigurationFile;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        if (PlayerPrefs.HasKey("_init"))
        {
            // use the saved data for gaming

            Init();
        }

        else
        {
            Load();
        }

    }

    void Start()
    {

    }

    public void Save()
    {

    }

    public void Load()
    {

    }

    public void Init()
    {

    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            Save();
        }


    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // save indexes when player happens to leave the game
            Save();
        }
    }
}
