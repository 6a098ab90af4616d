/*
 * Drives the menus by voice. A keyword recognizer started in Start listens for the phrases in
 * keyWords. SolveKeyWords acts on a match only in Menu state, which also holds while the death and
 * success panels show.
 */
using UnityEngine;
using UnityEngine.Windows.Speech;
using UnityEngine.SceneManagement;
public class Recognizer : MonoBehaviour
{
    // Start is called before the first frame update
    
    public string[] keyWords = new string[]{
        
    };
    private PhraseRecognizer recognizer;
    public ConfidenceLevel myConfidentLevel;
    public GameObject startMenu;
    public GameObject gameplayUI;
    public GameObject settingPanel;
    public UIManager uIManager;

    private void Start()
    {
        if (recognizer == null)
        {
            // Created once and released in OnDestroy; myConfidentLevel sets the minimum confidence
            // for a match.
            recognizer = new KeywordRecognizer(keyWords, myConfidentLevel);
            recognizer.OnPhraseRecognized += SolveKeyWords;
            recognizer.Start();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy()
    {
        recognizer?.Dispose();
    }

    public void SolveKeyWords(PhraseRecognizedEventArgs args)
    {
        if (MonoSingleton<GameManager>.Instance.state == GameState.Menu)
        {
            // Matching goes by position: 0 starts play, 1 opens settings, 2 quits, 3 reloads, and
            // 4–6 pick pitch range 0–2 and close settings. The chain reads up to keyWords[6], so
            // seven entries are needed for every branch.
            if (args.text == keyWords[0])
            {
                startMenu.SetActive(false);
                gameplayUI.SetActive(true);
                MonoSingleton<GameManager>.Instance.SwitchStateToPlay();
            }
            
            else if (args.text == keyWords[1])
            {
                settingPanel.SetActive(true);
            }
            
            else if (args.text == keyWords[2])
            {
                Application.Quit();
            }
            
            else if (args.text == keyWords[3])
            {
                SceneManager.LoadScene(0);
            }
            
            else if (args.text == keyWords[4])
            {
                MonoSingleton<PlayerController>.Instance.SetFreq(0);
                settingPanel.SetActive(false);
            }
            
            else if (args.text == keyWords[5])
            {
                MonoSingleton<PlayerController>.Instance.SetFreq(1);
                settingPanel.SetActive(false);
            }
             
            else if (args.text == keyWords[6])
            {
                MonoSingleton<PlayerController>.Instance.SetFreq(2);
                settingPanel.SetActive(false);
            }
           
            
        }
    }
    
    
    
    
}
