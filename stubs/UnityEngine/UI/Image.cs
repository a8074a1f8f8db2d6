// Stand-in for the engine's UI (UnityEngine.UI): an image that shows a sprite.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}
}
