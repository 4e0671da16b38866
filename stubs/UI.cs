// Stand-in for Unity's UI (UnityEngine.UI): the state of its widgets, nothing drawn.
namespace UnityEngine.UI
{
public class Button : MonoBehaviour
{
	public bool interactable = true;
}

public class Text : MonoBehaviour
{
	public string text = "";
}

public class Image : MonoBehaviour
{
	public Sprite sprite;
}
}
