/*
 * Wraps the Tapjoy SDK for ad placements and event tracking. Init connects when not connected;
 * when already connected it goes straight to registering placement and video listeners and pushing
 * user data. The connection callbacks unhook themselves so each fires once per Connect. ShowAd
 * sets a shared flag that the content-ready handler reads to decide between showing and dismissing
 * preloaded content.
 */
using UnityEngine;
using fastJSON;
using TapjoyUnity;

public class AnalyticsTJ {

	/// <summary>
	/// Set by ShowAd and read when content arrives, so ShowAd(false) before the content is ready
	/// leads to a dismiss instead of a show.
	/// </summary>
	static bool isActive = false;

	public static void Init()
	{
		A2X.Log ("Tapjoy Init");
		if(!Tapjoy.IsConnected)
		{
			Tapjoy.OnConnectSuccess += OnTJConnectionSuccess;
			Tapjoy.OnConnectFailure	+= OnTJConnectionFail;
			Tapjoy.Connect();
		}
		else
		{
			A2X.Log("Tapjoy is already connected");
			InitListener();//OnPlayerLogin에선 연결되고있으므로, 리스너만 초기화한다.
			SetUserData();// 재 접속시 id리셋
		}
	}
	
	/// <summary>
	/// Subscribes with += and nothing in this class removes these handlers, so each call adds one
	/// more subscription to each event.
	/// </summary>
	static void InitListener()
	{
		// content requests
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentShow += HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
		
		// video listeners
		Tapjoy.OnVideoStart += HandleVideoStart;
		Tapjoy.OnVideoError += HandleVideoError;
		Tapjoy.OnVideoComplete += HandleVideoComplete;
	}
	
	/// <summary>
	/// Both handlers are removed on failure as on success, so a later Init that finds no connection
	/// subscribes and connects anew.
	/// </summary>
	private static void OnTJConnectionFail(){
		Tapjoy.OnConnectSuccess -= OnTJConnectionSuccess;
		Tapjoy.OnConnectFailure -= OnTJConnectionFail;//한번만 호출
		A2X.Log("Tapjoy Connect Failed");
	}

	private static void OnTJConnectionSuccess(){
		Tapjoy.OnConnectSuccess -= OnTJConnectionSuccess;
		Tapjoy.OnConnectFailure -= OnTJConnectionFail;//한번만 호출
		A2X.Log("Tapjoy Connect Success");
		InitListener();
		SetUserData();
	}

	public static void SetUserData()
	{
		// Skipped while not connected; OnTJConnectionSuccess calls it again once the connection is
		// up.
		if(Tapjoy.IsConnected) {
			// user id
			Tapjoy.SetAppDataVersion( ""+EditedBuildOption.ApkBuildDate);
			
			// Reads PlayerHeros.Account, so account data must be loaded first.
			Tapjoy.SetUserID(PlayerHeros.Account.usn);
			Tapjoy.SetUserLevel(PlayerHeros.Account.level);
		}
	}
	
	/// <summary>
	/// true preloads the "Shop_Ad" placement and lets HandlePlacementContentReady show it; false
	/// dismisses shown content.
	/// </summary>
	public static void ShowAd( bool bShow){
		isActive = bShow;
		if(bShow)
		{
			// preload only
			PlacementPreLoad("Shop_Ad");
		}else
		{
			TJPlacement.DismissContent();
		}
	}

	private static TJPlacement PlacementPreLoad( string PlacementName)
	{
		// A null placement skips the request; ShowAd discards the returned value.
		TJPlacement mTJPlacement =  TJPlacement.CreatePlacement(PlacementName);
		if( mTJPlacement != null)
		{
			mTJPlacement.RequestContent();
		}

        return mTJPlacement;
	}
	
	public static void HandlePlacementRequestFailure(TJPlacement placement, string error) {
		A2X.Log("C#: HandlePlacementRequestFailure");
		A2X.Log("C#: Request for " + placement.GetName() + " has failed because: " + error);
	}
	
	public static void HandlePlacementContentReady(TJPlacement placement) {
		A2X.Log ("C#: HandlePlacementContentReady");
        // Content is shown only if it is available and isActive is still true when it arrives.
        if (placement.IsContentAvailable())
        {
			if(isActive){
				placement.ShowContent();
			}else
			{
				TJPlacement.DismissContent(); // mass_Effect 에서 넘겨 받은 신호.
			}
		}else{
			A2X.Log(placement.GetName() + " Is not available");
		}
	}
	
	public static void HandlePlacementContentShow(TJPlacement placement) {
		A2X.Log(placement.GetName() + " HandlePlacementContentShow");
	}
	
	public static void HandlePlacementContentDismiss(TJPlacement placement) {
		A2X.Log(placement.GetName() + " HandlePlacementContentDismiss");
	}
	
	public static void HandleVideoStart() {
		A2X.Log ("C#: HandleVideoStarted");
	}
	
	public static void HandleVideoError (string status) {
		// Video errors and completions both hide the wait indicator.
		WaitPrgs.hide();
	}
	
	public static void HandleVideoComplete () {
		A2X.Log ("C#: HandleVideoComplete");
		WaitPrgs.hide();
	}

	//category는 Make,Break 같은 카테 카테고리는 규치아마 없지만 그냥 확장팩 같은 걸 붙여놨다.
    //action은 위의 카테고리와 연결된 상태로서 event_name이 확장팩이라면 액션값은 Guild이런식으로 한다.
    //data_name와 data_value -->특별히 쓸게 없다면 null로 하면 된다.
	//value는 값이 있어야한다.

	public static void TrackEvent(string category, string event_name, string event_data, int event_value = 1) {
		// Events are sent only on the Service_jp_live build setting and only while connected.
		if (EditedBuildOption.ConnectServer != ServerConnect.Service_jp_live) {
			return;
		}
		if ( Tapjoy.IsConnected ) {

			// A null event_data selects the overload without data; otherwise data is sent with a
			// null fourth argument.
			if( event_data == null)
				Tapjoy.TrackEvent(category, event_name, event_value);
			else{
				Tapjoy.TrackEvent(category, event_name, event_data,null,event_value);
			}
		}
	}
}
