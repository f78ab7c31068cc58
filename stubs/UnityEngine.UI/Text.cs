// Stand-in for Unity UI's Text: it only holds its string; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}
}
