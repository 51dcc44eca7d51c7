// Stand-in for UnityEngine.GUILayout: immediate-mode layout, which draws nothing here; a text field or area keeps its text.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static string TextArea(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}
	}

	public class GUILayoutOption
	{
	}
}
