/*
 * Drives the menu and store UI through public methods that buttons call to load scenes, toggle
 * panels and run purchases. Clicking a store item sets the static paycode and shows a confirmation
 * panel. Confirming sends paycode minus one to the Android activity's UnityPay method. The rewards
 * for that code are written to PlayerPrefs by PayMoney here or by SDKConnect's payment callback.
 * Score and game mode reach the next scene through PlayerPrefs keys that Score and newGameMode
 * read.
 */
using UnityEngine;

public class lalala : MonoBehaviour
{

    public Transform Store;
    public Transform ball;
    public Transform mode;

    public Transform message;

    public Transform buy1;
    public Transform buy2;
    public Transform buy3;
    public Transform buy4;
    public Transform buy5;
    public Transform buy6;
    public GameObject tipPanle;
    public GameObject tip;
    public GameObject yimaoqian;
    /// <summary>
    /// Shared with SDKConnect, which reads it when the payment result arrives; it holds "1" to "6"
    /// once an item has been chosen.
    /// </summary>
    public static string paycode;

	void Start () 
	{
        print(PlayerPrefs.GetInt("GameMode"));
        // Once the item 6 purchase is recorded under "yimaoqian", its store entry stays hidden in
        // later sessions.
        if (PlayerPrefs.GetInt("yimaoqian", 0) == 1)
        {

            if (yimaoqian != null)
            {
                yimaoqian.SetActive(false);
            }
        }
            
	}
	

    public void ContinueGame()
    {

        // A zero time scale means play was paused, so the ball is moved back to (3, 0, 0) and
        // reinitialised before the level reloads.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            ball.transform.position = new Vector3(3, 0, 0);
            ball.transform.GetComponent<BallDri>().initGame();
        }
        
        Application.LoadLevel(1);
        // Saved so that Score.Start in the reloaded scene carries the current score forward.
        PlayerPrefs.SetFloat("score", Score.score);
        //测试代码
        Time.timeScale = 1;
  
        
    }

    public void TryAgain()
    {
        PlayerPrefs.SetFloat("score", 0);
        Application.LoadLevel(1);
        print("s");
        Time.timeScale = 1;
    }

    public void StartGame()
    {
        // Mode 0 makes newGameMode skip spawning cubes.
        PlayerPrefs.SetInt("GameMode", 0);
        Application.LoadLevel(1);
    }

    public void DisplayTipPanle(string i)
    {
        
        tipPanle.SetActive(true);
        Store.gameObject.SetActive(false);
        if (i == "Item1")
        {
            paycode = "1";
            tip.GetComponent<UILabel>().text = "是否购买积分加成（小）道具，消费10元";
            
        }

        if (i == "Item2")
        {
            paycode = "2";
            tip.GetComponent<UILabel>().text = "是否购买积分加成（中）道具，消费12元";
        }
        
        if (i == "Item3")
        {
            paycode = "3";
            tip.GetComponent<UILabel>().text = "是否购买积分加成（大）道具，消费15元";
        }

        if (i == "Item4")
        {
            paycode = "4";
            tip.GetComponent<UILabel>().text = "是否购买加长接球板道具，消费20元";
        }

        if (i == "Item5")
        {
            paycode = "5";
            tip.GetComponent<UILabel>().text = "是否购买复活道具，消费30元";
        }

        if (i == "Item6")
        {
            paycode = "6";
            tip.GetComponent<UILabel>().text = "是否购买开局加1000分道具，消费0.1元";
        }

    }

    void ReadyPay(int id)
    {
        

        
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
        //获取Context 
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
        // Item ids start at 1, while the Android side receives a string that starts at 0; for
        // example paycode "4" is sent as "3".
        jo.Call("UnityPay",(id-1).ToString());
    }
    
    
    public void PayMoney(string aaa)
	{
        if (paycode == "1")
        {
            PlayerPrefs.SetFloat("RATIO", 2);
            print("1");
        }
        if (paycode == "2")
        {
            PlayerPrefs.SetFloat("RATIO", 3);
            print("2");
        }
        if (paycode == "3")
        {
            PlayerPrefs.SetFloat("RATIO", 4);
            print("3");
        }
        if (paycode == "4")
        {
            PlayerPrefs.SetInt("longban", 1);
            print("4");
        }
        if (paycode == "5")
        {
            // Revives stack, so each purchase adds one to the stored count.
            int fugtemp = PlayerPrefs.GetInt("fuhuo", 0);
            fugtemp++;
            PlayerPrefs.SetInt("fuhuo", fugtemp);
            print("5");
        }
        if (paycode == "6")
        {
            PlayerPrefs.SetInt("givemoney", 1);
            PlayerPrefs.SetInt("yimaoqian", 1);
            yimaoqian.SetActive(false);
            print("6");

        }
       
	}

    public void CloseTipPanle( string name )
	{
        // Any name other than "cancle" confirms the purchase; int.Parse needs DisplayTipPanle to
        // have set a numeric paycode first, otherwise it throws.
        if (name != "cancle")
	    {
	        int tempid = int.Parse(paycode);
            ReadyPay(tempid);
	    }
        tipPanle.SetActive(false);
        Store.gameObject.SetActive(true);
	}

    public void CloseStore()
    {
        Store.transform.gameObject.SetActive(false);
    }

    public void OpenStore()
    {
        Store.transform.gameObject.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void Backmenu()
    {
        Application.LoadLevel(0);
    }

    public void choosemode()
    {
        mode.transform.gameObject.SetActive(true);
    }

    public void closemode()
    {
        mode.transform.gameObject.SetActive(false);
    }

    public void closemessage()
    {
        mode.gameObject.SetActive(true);
        message.transform.gameObject.SetActive(false);
    }

    public void openmessage()
    {
        // Once the mode has been bought, the menu skips the message and starts the scene in mode
        // 1.
        if (PlayerPrefs.GetInt("buyGameMode") == 1)
        {
            PlayerPrefs.SetInt("GameMode", 1);
            Application.LoadLevel(1);
        }
        else
        {
            message.transform.gameObject.SetActive(true);
        }
           
    }
}
