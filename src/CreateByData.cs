/*
 * Builds the level once at start. It draws a height index from 0 to 14 per column, then places
 * high and low walls around each column's centre line, food in some gaps, and heal pickups. Column
 * i sits at x = prepareDis + i·width, with centre y = transform.y + height/14 · heightRange.
 */
using UnityEngine;

public class CreateByData : MonoSingleton<CreateByData>
{
    public int[] scoreHeight;
    public int[] healPos = new int[2];
    
    public GameObject food1;
    public GameObject food2;
    public GameObject cubeHigh;
    public GameObject cubeLow;
    public GameObject heal;

    public float width;
    public float prepareDis;

    public float heightDis;
    
    public float healDis;

    public Transform sceneParent;

    public float randomOffset;

    public float heightRange;
    // Start is called before the first frame update
    void Start()
    {
        
        
        for (int i = 0; i < scoreHeight.Length; i++)
        {
            scoreHeight[i] = Random.Range(0, 15);
            if(i >= 1)
            {
                // A jump of more than 5 becomes previous + 5 when that stays within 14. So 2 then
                // 12 gives 7, 8 then 0 gives 13, and 12 then 3 stays 3.
                if(Mathf.Abs(scoreHeight[i - 1] - scoreHeight[i])>5 && scoreHeight[i - 1] + 5 <= 14)
                {
                    scoreHeight[i] = scoreHeight[i - 1] + 5;
                }
            }
        }

        CreateCube();
    }

    

    public void CreateCube()
    {

        for(int j = 0; j < healPos.Length; j++)
        {
            // Each heal lands on a column from 10 to Length − 1, and two heals may share a column.
            healPos[j] = Random.Range(10, scoreHeight.Length);
        }
        
        for (int i = 0; i < scoreHeight.Length; i++)
        {
            
            
            // The lower edge of cubeHigh sits 1.5·heightDis above the centre line, and cubeLow is
            // mirrored below it.
            Instantiate(cubeHigh, new Vector3(prepareDis + i * width, Random.Range(-randomOffset, randomOffset) + heightDis/2 * 3f + cubeHigh.transform.localScale.y/2 + transform.position.y + scoreHeight[i]/14f * heightRange, 0), Quaternion.identity, sceneParent);
            Instantiate(cubeLow, new Vector3(prepareDis + i * width, Random.Range(-randomOffset, randomOffset) -heightDis / 2 * 3f - cubeHigh.transform.localScale.y / 2 + transform.position.y + scoreHeight[i] / 14f * heightRange, 0), Quaternion.identity, sceneParent);

            
            // The integer Random.Range(-1, 1) returns -1 or 0. Half the columns get no food, and
            // the rest split evenly between food1 and food2.
            if (Random.Range(-1, 1) < 0)
            {
                continue;
            }
            if (Random.Range(-1, 1) >= 0)
            {
                Instantiate(food1, new Vector3(prepareDis + i * width, Random.Range(-randomOffset, randomOffset) + transform.position.y + scoreHeight[i] / 14f * heightRange, 0), Quaternion.identity, sceneParent);
            }
            else
            {
                Instantiate(food2, new Vector3(prepareDis + i * width, Random.Range(-randomOffset, randomOffset) + transform.position.y + scoreHeight[i] / 14f * heightRange, 0), Quaternion.identity, sceneParent);
            }
        }

        for (int i = 0; i < healPos.Length; i++)
        {
            
             Instantiate(heal, new Vector3(prepareDis + healPos[i] * width, Random.Range(-randomOffset, randomOffset) + healDis + transform.position.y + scoreHeight[healPos[i]] / 14f * heightRange, 0), Quaternion.identity, sceneParent);
        }
    }

    public Vector3 ReturnPosByObject(GameObject colWall)
    {
        // Casting truncates, so a wall at prepareDis + 3·width maps back to column 3. The result
        // is the centre line with no random offset.
        int i = (int)((colWall.transform.position.x - prepareDis) / width);
        return new Vector3(prepareDis + i * width, transform.position.y + scoreHeight[i] / 14f * heightRange, 0);
    }
    
    
}
