// Stand-in for the engine's UI components (UnityEngine.UI), as plain values: nothing is drawn.
namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		public float value { get; set; }
	}

	public class Text : MonoBehaviour
	{
		public string text { get; set; }
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite { get; set; }
	}
}
