using UnityEngine;

/// <summary>
/// One shared AudioSource for all effects. Assigning a new clip and calling Play cuts off whatever
/// was sounding.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    public AudioClip heal;
    public AudioClip eat;
    public AudioClip hit;
    public AudioClip fail;
    public AudioClip success;
    public AudioSource audioSource;
    
    // Start is called before the first frame update 
    void Start()
    {
        // Overrides any Inspector value, so an AudioSource must be on this GameObject.
        audioSource = GetComponent<AudioSource>();
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
