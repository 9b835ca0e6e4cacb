using UnityEngine;

public class PlayerCtrl : MonoBehaviour
{
	private Vector3 position1;

	private Vector3 position2;

	public Vector3 position3;

	private Ray ray;

	private RaycastHit hit;

	private Vector3 playerPosition;

	private void Start()
	{
		this.playerPosition.z = 0f;
		this.playerPosition.y = -2.5f;
		if (PlayerPrefs.GetInt("longban") == 1)
		{
			Debug.Log("sss");
			base.transform.localScale = new Vector3(1.8f, 0.3f, 0.7f);
		}
		else
		{
			base.transform.localScale = new Vector3(1f, 0.3f, 0.7f);
		}
	}

	private void Update()
	{
		if (Input.GetMouseButton(0))
		{
			this.position1 = base.transform.position;
			this.position3 = this.position2 - this.position1;
			this.position2 = base.transform.position;
			this.ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(this.ray, out this.hit) && this.hit.transform.name == "bg")
			{
				this.playerPosition.x = this.hit.point.x;
				if (this.playerPosition.x < -0.4f)
				{
					this.playerPosition.x = -0.4f;
				}
				else if (this.playerPosition.x > 6f)
				{
					this.playerPosition.x = 6f;
				}
				base.transform.position = this.playerPosition;
			}
		}
	}
}
