using UnityEngine;

public class DontDestory : MonoBehaviour
{
	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.transform.gameObject);
	}

	private void Update()
	{
	}
}
