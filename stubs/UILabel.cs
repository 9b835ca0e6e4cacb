// Stand-in for NGUI's label: its text alone.
public class UILabel : UnityEngine.MonoBehaviour
{
	public string text;
}
