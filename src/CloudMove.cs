using UnityEngine;

public class CloudMove : MonoBehaviour
{
    float timeCount = 30f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Drifts by the player's speed scaled by speedRatio for parallax, so it stops when the
        // player stops.
        transform.Translate(new Vector3(MonoSingleton<PlayerController>.Instance.currentSpeed * Time.deltaTime * MonoSingleton<CloudsManager>.Instance.speedRatio,0,0));

        timeCount -= Time.deltaTime;
        // Each cloud removes itself after 30 seconds.
        if (timeCount < 0)
        {
            Destroy(this.gameObject);
        }
    }
}
