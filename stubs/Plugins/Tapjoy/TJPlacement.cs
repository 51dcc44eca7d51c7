// Stand-in for the Tapjoy SDK's TJPlacement: records the call and returns; there is no ad network here, so a
// content request fails as the SDK's does while unconnected, and no content is ever available.
namespace TapjoyUnity
{
	public class TJPlacement
	{
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);

		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnContentDismissHandler OnContentDismiss;

		string m_Name;

		TJPlacement(string name)
		{
			m_Name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			Tapjoy.Record("CreatePlacement(" + name + ")");
			return new TJPlacement(name);
		}

		public static void DismissContent()
		{
			Tapjoy.Record("DismissContent()");
		}

		public string GetName()
		{
			return m_Name;
		}

		public void RequestContent()
		{
			Tapjoy.Record("RequestContent(" + m_Name + ")");
			if (OnRequestFailure != null)
				OnRequestFailure(this, "Tapjoy SDK is not connected");
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		public void ShowContent()
		{
			Tapjoy.Record("ShowContent(" + m_Name + ")");
		}
	}
}
