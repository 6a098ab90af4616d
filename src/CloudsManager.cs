/*
 * Spawns a random cloud prefab under this object during Play only, 15 units ahead of the player,
 * at an integer height from -1 to 7.
 */
using UnityEngine;

public class CloudsManager : MonoSingleton<CloudsManager>
{
    public GameObject[] clouds;
    public float initialTimeCount;
    float timeCount;

    public float speedRatio;


    // Start is called before the first frame update
    void Start()
    {
        timeCount = initialTimeCount;
    }

    // Update is called once per frame
    void Update()
    {

        if (MonoSingleton<GameManager>.Instance.state == GameState.Play)
        {
            timeCount -= Time.deltaTime;
            if (timeCount <= 0)
            {

                // After the first spawn, the interval is initialTimeCount plus 0 to 1 s.
                timeCount = initialTimeCount + Random.Range(0f, 1f);


                Instantiate(clouds[Random.Range(0, clouds.Length)], new Vector3(15 + MonoSingleton<PlayerController>.Instance.transform.position.x, Random.Range(-1, 8), 0), Quaternion.identity, transform);
            }
        }
        
    }
}
