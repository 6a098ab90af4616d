/*
 * Updates the HUD in Play: a progress slider from the player's x, a score that gains 50 each
 * second and is shown with a count-up, and a finish check. PlayerController calls AddHealth,
 * DeleteHealth and PlayerDead to keep hearts in step with health and end the run. Both end checks
 * set the state to Menu, which halts Play-only updates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;


public class UIManager : MonoBehaviour
{
    public Slider progress;
    
    public TMP_Text scoreNum;
    
    public TMP_Text successScore;
    public TMP_Text deadScore;
    
    [Header("Sucess/Dead Panel")]
    public GameObject playerDeadPanel;
    public GameObject playerSuccessPanel;

    public GameObject health;
    public GameObject heart;

    const float DURATION = 1f;
    float _timeCounter;
    float _viewScore;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (MonoSingleton<GameManager>.Instance.state == GameState.Play)
        {
            // The value is 0 at the first column and 1 at the last. With prepareDis 10, width 5
            // and 21 columns, x = 60 gives 50/100 = 0.5. A 0-to-1 slider clamps at 1 past the end,
            // and PlayerSuccess tests for that value.
            progress.value = (MonoSingleton<PlayerController>.Instance.transform.localPosition.x - 
                              MonoSingleton<CreateByData>.Instance.prepareDis) /
                             ((MonoSingleton<CreateByData>.Instance.scoreHeight.Length - 1) *
                              MonoSingleton<CreateByData>.Instance.width);
            PlayerSuccess();
            scoreNum.text = "" + MonoSingleton<PlayerController>.Instance.score;
            
            
            
            //time +score
            if (_timeCounter <= 0)
            {
                // _timeCounter starts at 0, so the first Play frame adds 50 at once.
                MonoSingleton<PlayerController>.Instance.score += 50;
                _timeCounter = DURATION;
            }
            else
            {
                _timeCounter -= Time.deltaTime;
            }
            
            //number animation
            _viewScore = Mathf.Lerp(_viewScore, MonoSingleton<PlayerController>.Instance.score, 1f * Time.deltaTime);
            
            // Each frame the shown value moves deltaTime of the gap toward the real score.
            scoreNum.text = Mathf.RoundToInt(_viewScore).ToString();
        }
        
    }
    


    public void AddHealth()
    {
        Instantiate(heart).transform.SetParent(health.transform);
    }
    public void DeleteHealth()
    {
      
        foreach (Transform child in health.transform)
        {
            Destroy(child.gameObject);
            // Returning after the first child removes only one heart; with no hearts left, nothing
            // happens.
            return;
        }
        
    }

    public void PlayerDead()
    {
        if (MonoSingleton<PlayerController>.Instance.health <= 0)
        {
            playerDeadPanel.SetActive(true);
            MonoSingleton<GameManager>.Instance.state = GameState.Menu;
            deadScore.text = "" + MonoSingleton<PlayerController>.Instance.score;
            MonoSingleton<AudioManager>.Instance.audioSource.clip = MonoSingleton<AudioManager>.Instance.fail;
            MonoSingleton<AudioManager>.Instance.audioSource.Play();
        }
    }

    public void PlayerSuccess()
    {
        if (progress.value == 1)
        {

            MonoSingleton<GameManager>.Instance.state = GameState.Menu;
            playerSuccessPanel.SetActive(true);
            successScore.text = "" + MonoSingleton<PlayerController>.Instance.score;
            MonoSingleton<AudioManager>.Instance.audioSource.clip = MonoSingleton<AudioManager>.Instance.success;
            MonoSingleton<AudioManager>.Instance.audioSource.Play();

        }
    }
}
