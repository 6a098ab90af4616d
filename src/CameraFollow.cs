using UnityEngine;

public class CameraFollow : MonoSingleton<CameraFollow>
{
    public GameObject Player;

    public Vector3 initialPos;

    public float offset;

    public float camSpeed;
    // Start is called before the first frame update
    void Start()
    {
        // Found once by tag. A player tagged later or replaced is not picked up.
        Player = GameObject.FindGameObjectWithTag("Player");

        initialPos = transform.position;
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only x follows. The starting x is added on top of the player's x plus offset, and y and
        // z never change.
        transform.position = initialPos + new Vector3(Player.transform.position.x + offset, 0, 0);
    }

    
    
}
