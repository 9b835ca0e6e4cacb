/*
 * Spawns the brick layout when the scene starts. If the saved GameMode is 1, which is also the
 * default when the key is unset, it instantiates level rows of seven randomly chosen cube prefabs.
 * The total count is stored as "cubecount".
 */
using UnityEngine;

public class newGameMode : MonoBehaviour
{

    private int cubeType;
    public int level = 1;
    public int count;
    public Transform cube1;
    public Transform cube2;
    public Transform cube3;
    public Transform cube4;
    
    private Transform cubetemp;
	void Start () 
	{
	    count = level*7;
        PlayerPrefs.SetInt("cubecount",count);
        if (PlayerPrefs.GetInt("GameMode",1) == 1)
            {
            for (int i = 0; i < level; i++)
                {
                for (int j = 0; j < 7; j++)
                    {
                    // The int overload of Range excludes its upper bound, so the result is 1 to 4
                    // and one case always matches.
                    cubeType = Random.Range(1, 5);
                    switch (cubeType)
                        {
                        case 1:
                            cubetemp = cube1;
                            break;
                        case 2:
                            cubetemp = cube2;
                            break;
                        case 3:
                            cubetemp = cube3;
                            break;
                        case 4:
                            cubetemp = cube4;
                            break;

                        }
                    // Columns sit 1 unit apart starting at x -0.2, and rows step down 0.65 from y
                    // 4.5; with level 2 the second row is at y 3.85 and x runs from -0.2 to 5.8.
                    Instantiate(cubetemp, new Vector3(-0.2f+j*1f , 4.5f-i*0.65F, 0), Quaternion.identity);
                    }
                }
            }
        
	}
	

}
