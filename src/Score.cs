/*
 * Keeps a score that grows by the saved RATIO (default 1) every frame while time isn't paused, and
 * draws it on screen as a label.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
    
    public static float score;
    public GUISkin skin;
    private float ratio;	
    void Start()
    {
        score = PlayerPrefs.GetFloat("score");
        // Clearing the key means a carried-over score is used only once; the next scene starts
        // from 0 unless the score is saved again.
        PlayerPrefs.SetFloat("score", 0);
        ratio = PlayerPrefs.GetFloat("RATIO", 1);

        if (PlayerPrefs.GetInt("givemoney", 0) == 1)
        {
            score = 1000;
            PlayerPrefs.SetInt("givemoney", 0);
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (Time.timeScale != 0)
        {
            score += ratio;	
        }
        
    }

    void OnGUI()
    {
        if (skin != null)
        {
            GUI.skin = skin;
        }
        GUI.Label(new Rect(0, 100, Screen.width, Screen.height), "Score :"+score.ToString());
    }
}
