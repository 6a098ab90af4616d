/*
 * Moves the player right at currentSpeed and sets its height from the voice. Every
 * initialTimeCount seconds it samples Analyzer's normalized pitch, eases toward it and maps it
 * onto 0–heightRange. A wall hit costs health and score, snaps the player to that column's centre
 * and runs a 2.5 s recovery that halts movement. Triggers reward food and heal pickups. uIManager
 * mirrors health as hearts and decides on defeat, and SetFreq picks the range that GetPitch scales
 * against.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoSingleton<PlayerController>
{
    // Start is called before the first frame update

    public int score;

    public int currentScore;

    public int perFoodScore;

    public int health;

    public int currentHealth;

    public int perHealRecover;

    public float initialSpeed;

    public float currentSpeed;

    public float initialTimeCount;
    float timeCount;

    public float currentPitch;

    public float outpitch;

    public float heightRange;

    float _minFreq = 110f;
    float _maxFreq = 330f;

    Rigidbody2D rigid;

    public GameObject parHem;
    public GameObject parSphere;
    
    [SerializeField]
    ParticleSystem _scoreParticle;
    
    bool isRecovering;

    public UIManager uIManager;
    void Start()
    {

        rigid = GetComponent<Rigidbody2D>();

        timeCount = initialTimeCount;

        currentSpeed = initialSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (MonoSingleton<GameManager>.Instance.state == GameState.Play)
        {
            // While recovering, the player neither moves nor samples pitch, and the R key is
            // ignored.
            if (isRecovering)
            {
                return;
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                SceneManager.LoadScene(0);
            }


            timeCount -= Time.deltaTime;
            if (timeCount < 0)
            {
                timeCount = initialTimeCount;
                // Reads the pitch range chosen by SetFreq, 110 to 330 Hz until one is chosen.
                currentPitch = Analyzer.Instance.GetPitch(_minFreq, _maxFreq);
                
                
            }
            // Each frame this closes about 2·deltaTime of the gap, smoothing jumps between
            // samples. With heightRange 10, a pitch of 0.5 settles at y = 5.
            outpitch = Mathf.Lerp(outpitch, currentPitch, 2 * Time.deltaTime);

            transform.Translate(new Vector3(currentSpeed * Time.deltaTime, 0, 0));

            transform.position = new Vector3(transform.position.x, outpitch * heightRange, 0);
        }
    }

    

    void OnCollisionEnter2D(Collision2D collision)
    {
        ContactPoint2D contact = collision.contacts[0];
        // Turns the particle's up toward the contact normal. The effect plays on every collision,
        // wall or not, and is removed after 1 s.
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);

        GameObject par = Instantiate(parHem, contact.point, rotation);
        Destroy(par, 1);
        if (collision.gameObject.CompareTag("wall"))
        {
            
            MonoSingleton<CameraFollow>.Instance.transform.GetChild(0).DOShakePosition(0.2f, 0.3f, 5, 90);
            
            
            // The hit costs the same amount a heal restores, plus 200 score.
            health -= perHealRecover;
            score -= 200;
            
            MonoSingleton<AudioManager>.Instance.audioSource.clip = MonoSingleton<AudioManager>.Instance.hit;
            MonoSingleton<AudioManager>.Instance.audioSource.Play();

            // Holds the player at the column's centre line during recovery; afterwards Update
            // again sets height from pitch.
            transform.position = MonoSingleton<CreateByData>.Instance.ReturnPosByObject(collision.gameObject);
            StartCoroutine(BackToMiddle());

            // Removes the wall and one heart icon, then lets PlayerDead check whether health has
            // reached 0.
            Destroy(collision.gameObject);
            uIManager.DeleteHealth();
            uIManager.PlayerDead();
        }
    }

      

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Spawned for every trigger, whatever its tag.
        GameObject par = Instantiate(parSphere, collision.transform.position, Quaternion.identity);
        Destroy(par, 1);
        
        if (collision.gameObject.CompareTag("food"))
        {

            
            score += perFoodScore;
            MonoSingleton<AudioManager>.Instance.audioSource.clip = MonoSingleton<AudioManager>.Instance.eat;
            MonoSingleton<AudioManager>.Instance.audioSource.Play();
            _scoreParticle.Play();
            Destroy(collision.gameObject);

        }
        else if (collision.gameObject.CompareTag("heal"))
        {
            health += perHealRecover;
            uIManager.AddHealth();
            Destroy(collision.gameObject);
            MonoSingleton<AudioManager>.Instance.audioSource.clip = MonoSingleton<AudioManager>.Instance.heal;
            MonoSingleton<AudioManager>.Instance.audioSource.Play();
        }
    }

    public IEnumerator BackToMiddle()
    {
        currentSpeed = 0;
        isRecovering = true;
        // Blinks the sprite off and on twice over 2.5 s. A speed of 0 also halts CloudMove, which
        // scales by currentSpeed.
        yield return new WaitForSeconds(0.5f);
        this.GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        this.GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        this.GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        this.GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        
        isRecovering = false;
        currentSpeed = initialSpeed;
        
    }


    public void SetFreq(int code)
    {
        // Any other code leaves the range unchanged; Recognizer passes 0, 1 or 2.
        switch (code)
        {
            case 0:
                _minFreq = 110f;
                _maxFreq = 330f;
                break;
            case 1:
                _minFreq = 110f;
                _maxFreq = 440f;
                break;
            case 2:
                _minFreq = 165f;
                _maxFreq = 500f;
                break;
        }
        
    }
    
    
}
