/*
 * Keeps one persistent SoundManager in the static sfxInstance. It swaps menu and gameplay music
 * when the "MainMenu" or "Game" scene loads, and it plays one-shot effects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    [Header("BGM")]
    public AudioSource mainMenuBgm;
    public AudioSource GameplayBgm;

    [Header("FX")]
    public AudioClip loadCompleteFx;
    public AudioClip buttonClickFx;
    public AudioClip newTurnFx;
    public AudioClip gameOverFx;
    public AudioClip completeMovementFx;
    public AudioClip selectionFx;

    // Instance
    [Header("Instance")]
    public static SoundManager sfxInstance;

    public void Awake()
    {
        // A duplicate destroys itself before subscribing, so only the kept instance handles
        // sceneLoaded.
        if (sfxInstance != null && sfxInstance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        sfxInstance = this;
        DontDestroyOnLoad(this.gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // For any other scene name, both audio sources are left as they are.
        if (scene.name == "MainMenu")
        {
            mainMenuBgm.Play();
            GameplayBgm.Stop();
        } else if (scene.name == "Game")
        {
            sfxInstance.GameplayBgm.PlayOneShot(sfxInstance.loadCompleteFx);
            GameplayBgm.Play();
            mainMenuBgm.Stop();
        }
    }

    public void MainMenuOnButtonClick()
    {
        // Goes through the static instance, so a button wired to any copy plays the sound on the
        // surviving sources.
        sfxInstance.GameplayBgm.PlayOneShot(sfxInstance.buttonClickFx);
    }
}
