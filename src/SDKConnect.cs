/*
 * Turns platform SDK callbacks into saved PlayerPrefs flags that the other scripts read. Awake
 * subscribes three handlers on the PlatformConnectManager singleton. The payment handler reads the
 * static lalala.paycode that was set when the player chose a store item. The voice handlers save a
 * "sounds" flag and switch every active AudioListener on or off.
 */
using UnityEngine;

public class SDKConnect : MonoBehaviour
{
    void Awake()
    {
        PlatformConnectManager.Instance.PayCB += PayCBFunc;
        PlatformConnectManager.Instance.CloseVoiceCB += CloseVoiceCBFunc;
        PlatformConnectManager.Instance.EnableVoiceCB += EnableVoiceCBFunc;
    }

    /// <summary>
    /// Only a Success result grants anything, and the reward depends on whichever paycode is
    /// current when the callback arrives; for example "2" stores RATIO 3, which Score then adds to
    /// the score every frame.
    /// </summary>
    void PayCBFunc(PlatformConnectManager.PayResult result)
    {
       
        if (result == PlatformConnectManager.PayResult.Success)
        {
            //支付成功充钱
            
            
            if (lalala.paycode == "1")
            {
                PlayerPrefs.SetFloat("RATIO", 2);
                Debug.Log("1");
            }
            if (lalala.paycode == "2")
            {
                PlayerPrefs.SetFloat("RATIO", 3);
                Debug.Log("2");
            }
            if (lalala.paycode == "3")
            {
                PlayerPrefs.SetFloat("RATIO", 4);
                Debug.Log("3");
            }
            if (lalala.paycode == "4")
            {
                PlayerPrefs.SetInt("longban", 1);
                Debug.Log("4");
            }
            if (lalala.paycode == "5")
            {
                PlayerPrefs.SetInt("buyGameMode", 1);
                Debug.Log("5");
            }
            if (lalala.paycode == "6")
            {
                PlayerPrefs.SetInt("givemoney", 1);
                Debug.Log("6");
            }
        }

        
    }

    void EnableVoiceCBFunc()
    {
        // Saved so that the sounds script can apply the same choice to its listener when a scene
        // starts.
        PlayerPrefs.SetInt("sounds", 1);
        AudioListener[] listeners = FindObjectsOfType<AudioListener>();
        foreach (AudioListener listener in listeners)
        {
            listener.enabled = true;
        }
    }

    void CloseVoiceCBFunc()
    {
        PlayerPrefs.SetInt("sounds", 0);
        AudioListener[] listeners = FindObjectsOfType<AudioListener>();
        foreach (AudioListener listener in listeners)
        {
            listener.enabled = false;
        }
    }
}
