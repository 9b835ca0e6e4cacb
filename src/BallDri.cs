using UnityEngine;

public class BallDri : MonoBehaviour
{
	public Transform particles_1;

	public Transform player;

	public Transform cubeGroup;

	public GameObject fuhuobbuttom;

	private bool mode;

	private float randomX;

	private float randomY;

	private int cubeCount;

	private float speed;

	private Vector3 currDri;

	private Vector3 nextDri;

	private void Start()
	{
		this.cubeCount = PlayerPrefs.GetInt("cubecount", 0);
		this.initGame();
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		if (this.speed < 10f && this.mode)
		{
			this.speed = Time.time / 30f * 3f + 2f;
		}
		base.transform.Translate(this.currDri * Time.deltaTime * this.speed);
	}

	private void OnCollisionEnter(Collision other)
	{
		base.audio.Play();
		UnityEngine.Object.Instantiate(this.particles_1, base.transform.position, Quaternion.identity);
		if (other.transform.name == "wall_left")
		{
			this.nextDri = new Vector3(-this.currDri.x, this.currDri.y, 0f);
		}
		else if (other.transform.name == "wall_top")
		{
			this.nextDri = new Vector3(this.currDri.x, -this.currDri.y, 0f);
		}
		else if (other.transform.name == "wall_right")
		{
			this.nextDri = new Vector3(-this.currDri.x, this.currDri.y, 0f);
		}
		else if (other.transform.name == "wall_bottom")
		{
			this.cubeGroup.transform.GetComponent<newGameMode>().level = 1;
			this.cubeCount = this.cubeGroup.transform.GetComponent<newGameMode>().level * 7;
			PlayerPrefs.SetInt("cubecount", this.cubeCount);
			Time.timeScale = 0f;
			int num = PlayerPrefs.GetInt("fuhuo", 0);
			if (num > 0)
			{
				this.fuhuobbuttom.SetActive(true);
				num--;
				PlayerPrefs.SetInt("fuhuo", num);
			}
			base.transform.gameObject.SetActive(false);
		}
		else if (other.transform.name == "Player")
		{
			this.nextDri = new Vector3(this.currDri.x + this.player.transform.GetComponent<PlayerCtrl>().position3.x * -2f, -this.currDri.y, 0f);
		}
		else if (other.transform.parent.transform.tag == "cube")
		{
			UnityEngine.Object.Destroy(other.transform.parent.transform.gameObject);
			this.nextDri = new Vector3(this.currDri.x, -this.currDri.y, 0f);
			Score.score += 50f;
			this.cubeCount--;
			UnityEngine.Object.Destroy(GameObject.Find("CubeGroup"));
			if (this.cubeCount == 0)
			{
				PlayerPrefs.SetFloat("score", Score.score);
				if (this.cubeGroup.transform.GetComponent<newGameMode>().level <= 4)
				{
					UnityEngine.Object.Destroy(GameObject.Find("CubeGroup(Clone)").gameObject);
					this.cubeGroup.transform.GetComponent<newGameMode>().level++;
					UnityEngine.Object.Instantiate(this.cubeGroup);
					this.cubeCount = this.cubeGroup.transform.GetComponent<newGameMode>().level * 7;
					PlayerPrefs.SetInt("cubecount", this.cubeCount);
				}
				else
				{
					this.cubeGroup.transform.GetComponent<newGameMode>().level = 1;
					this.nextDri *= 2f;
				}
				Time.timeScale = 0f;
			}
		}
		this.currDri = this.nextDri;
	}

	public void initGame()
	{
		this.speed = 5f;
		this.randomX = UnityEngine.Random.RandomRange(-1f, 1f);
		this.randomY = UnityEngine.Random.RandomRange(0f, 5f);
		this.currDri = new Vector3(this.randomX, this.randomY, 0f);
		this.currDri.Normalize();
		if (PlayerPrefs.GetInt("GameMode", 0) == 1)
		{
			this.mode = false;
			UnityEngine.Object.Instantiate(this.cubeGroup);
			this.cubeCount = this.cubeGroup.transform.GetComponent<newGameMode>().level * 7;
		}
		else
		{
			this.mode = true;
			this.currDri.Normalize();
		}
	}
}
