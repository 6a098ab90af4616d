/*
 * Holds the shared state that other scripts poll each frame, and ties play and pause to starting
 * and stopping microphone capture through Analyzer.Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum GameState
{
    Menu,
    Play,
    Pause
}



public class GameManager : MonoSingleton<GameManager>
{

    public GameState state;
    // Start is called before the first frame update
    void Start()
    {
        // The game starts in Menu, so nothing moves until SwitchStateToPlay.
        state = GameState.Menu;
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void SwitchStateToPlay()
    {
        state = GameState.Play;
        Analyzer.Instance.StartRecord();
    }

    public void SwitchStateToPause()
    {
        state = GameState.Pause;
        Analyzer.Instance.StopRecord();
    }

    public void ReloadScene()
    {
        SceneManager.LoadScene(0);
    }


    public void Quit()
    {
        Application.Quit();
    }
}
