using System;
using UnityEngine;

public class PlatformConnectManager : MonoBehaviour
{
	public enum PayResult
	{
		None,
		Success,
		Failure,
		Cancel
	}

	public Action<PlatformConnectManager.PayResult> PayCB;

	public Action CloseVoiceCB;

	public Action EnableVoiceCB;

	private static PlatformConnectManager mInstance;

	public static PlatformConnectManager Instance
	{
		get
		{
			if (PlatformConnectManager.mInstance == null)
			{
				PlatformConnectManager.mInstance = UnityEngine.Object.FindObjectOfType<PlatformConnectManager>();
			}
			return PlatformConnectManager.mInstance;
		}
	}

	private void Awake()
	{
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("exitGame");
		}
	}

	public void Pay(string code)
	{
		this.SDKPayCB(Convert.ToInt32(true).ToString());
	}

	public void SDKPayCB(string state)
	{
		if (this.PayCB != null)
		{
			this.PayCB((PlatformConnectManager.PayResult)int.Parse(state));
		}
	}

	public void CloseVoice()
	{
		if (this.CloseVoiceCB != null)
		{
			this.CloseVoiceCB();
		}
	}

	public void EnableVoice()
	{
		if (this.EnableVoiceCB != null)
		{
			this.EnableVoiceCB();
		}
	}
}
