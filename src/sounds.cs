using UnityEngine;

public class sounds : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("sounds") == 1)
        {
               
                transform.GetComponent<AudioListener>().enabled = true;
            print("1");
        }
        else
        {
                transform.GetComponent<AudioListener>().enabled = false;
            print("0");
        }
    }
    
    // Update is called once per frame
    void Update()
    {

    }
}
