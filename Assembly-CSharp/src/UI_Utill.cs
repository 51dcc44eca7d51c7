using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using fastJSON;
using UnityEngine;

/// <summary>
/// UI helpers. Get() gives the instance that runs downloads.
/// </summary>
public class UI_Utill : MonoBehaviour
{
	static UI_Utill ms_Instance;
	static bool ms_HasLobbyPlace;
	static Vector3 ms_LobbyPos;
	static Quaternion ms_LobbyRot;

	/// <summary>
	/// What the lobby is to show when it is entered next, by key (curRank, nextRank, Quest_Clear_Town, PopReview).
	/// </summary>
	public class EnterSequence
	{
		public Dictionary<string, object> meta = new Dictionary<string, object>();

		public void AddOrUpdate(string key, object value)
		{
			meta[key] = value;
		}
	}

	public static EnterSequence LobbyEnterSequence = new EnterSequence();

	/// <summary>
	/// With it on, IsVisibleFrom calls everything visible (the debug menu's "Frustum cull showAll").
	/// </summary>
	public static bool visibleCheckTrue = false;

	public static string clipBoard
	{
		set { UniClipboard.SetText(value); }
	}

	public static UI_Utill Get()
	{
		if (ms_Instance == null)
		{
			GameObject go = new GameObject("UI_Utill");
			DontDestroyOnLoad(go);
			ms_Instance = go.AddComponent<UI_Utill>();
		}
		return ms_Instance;
	}

	/// <summary>
	/// Puts pop's panel and the panels below it above the highest panel of under, keeping their order.
	/// With isRenderQ, pop's effects and models also get the render queue above pop's top panel, so
	/// they draw over it.
	/// </summary>
	public static void SetPanelDepthUp(GameObject under, GameObject pop, int add, bool isRenderQ = false)
	{
		pop.GetComponent<UIPanel>();
		UIPanel[] popPanels = pop.GetComponentsInChildren<UIPanel>(true);
		int top = under.GetComponentsInChildren<UIPanel>(true).Where(p => !popPanels.Contains(p)).Select(p => p.depth).DefaultIfEmpty(0).Max();
		int low = popPanels.Select(p => p.depth).DefaultIfEmpty(0).Min();
		foreach (UIPanel panel in popPanels)
			panel.depth = top + add + (panel.depth - low);

		if (isRenderQ)
		{
			UIPanel topPanel = GetTopDepthPanel(pop);
			setRenderQ(pop, topPanel.startingRenderQueue + topPanel.drawCalls.Count);
		}
	}

	/// <summary>
	/// Moves every panel of go and below it up by add.
	/// </summary>
	public static void AddPanelDepth(GameObject go, int add)
	{
		foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
			panel.depth += add;
	}

	/// <summary>
	/// The first object named name under go (go itself included), inactive ones too; null if none.
	/// </summary>
	public static GameObject findGameObjectRecursively(GameObject go, string name)
	{
		if (go.name == name)
			return go;
		foreach (Transform child in go.transform)
		{
			GameObject found = findGameObjectRecursively(child.gameObject, name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The open UI of type T, or null when none is open.
	/// </summary>
	public static T GetA2XComponent<T>() where T : Component
	{
		return FindObjectOfType<T>();
	}

	/// <summary>
	/// Every T under the UI root, hidden ones too.
	/// </summary>
	static T[] FindUIs<T>()
	{
		return NGUIScene.guiRoot.GetComponentsInChildren<T>(true);
	}

	/// <summary>
	/// The UI of type T under the UI root, hidden or not, or null.
	/// </summary>
	public static T GetComponentFromRoot<T>() where T : Component
	{
		return FindUIs<T>().FirstOrDefault();
	}

	/// <summary>
	/// The first T on go or one of its parents, or null.
	/// </summary>
	public static T GetComponentToParent<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0)
				return found[0];
		}
		return null;
	}

	public static T GetComponentToParent<T>(Component component) where T : Component
	{
		return GetComponentToParent<T>(component.gameObject);
	}

	/// <summary>
	/// Closes every UI of type T: with the popup close when isAnimation, else destroyed plainly.
	/// </summary>
	public static void Destroy<T>(bool isAnimation = true) where T : Component
	{
		foreach (T ui in FindUIs<T>())
		{
			if (isAnimation)
				PopupAnimation.ClosePopup(ui.gameObject);
			else
				Destroy(ui.gameObject);
		}
	}

	/// <summary>
	/// Shows or hides every UI of type T.
	/// </summary>
	public static void SetActive<T>(bool active) where T : Component
	{
		foreach (T ui in FindUIs<T>())
			ui.gameObject.SetActive(active);
	}

	/// <summary>
	/// Closes every open popup.
	/// </summary>
	public static void CloseAllPopUp()
	{
		foreach (A2X_PopupBase pop in NGUIScene.guiRoot.GetComponentsInChildren<A2X_PopupBase>())
			PopupAnimation.ClosePopup(pop.gameObject);
	}

	/// <summary>
	/// Hides every shown UI but those in keep (and what holds them or lies under them); gives the hidden ones for
	/// Recover_A2X_UI.
	/// </summary>
	public static List<A2X_UI_Base> HideAll_A2X_UI(A2X_UI_Base[] keep)
	{
		List<A2X_UI_Base> hidden = new List<A2X_UI_Base>();
		foreach (A2X_UI_Base ui in NGUIScene.guiRoot.GetComponentsInChildren<A2X_UI_Base>())
		{
			Transform t = ui.transform;
			if (keep.Any(k => k != null && (k.transform.IsChildOf(t) || t.IsChildOf(k.transform))))
				continue;
			if (hidden.Any(h => t.IsChildOf(h.transform)))
				continue;
			ui.gameObject.SetActive(false);
			hidden.Add(ui);
		}
		return hidden;
	}

	public static void Recover_A2X_UI(List<A2X_UI_Base> hidden)
	{
		foreach (A2X_UI_Base ui in hidden)
		{
			if (ui != null)
				ui.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Destroys go's children (at the end of the frame).
	/// </summary>
	public static void DestroyAllChild(GameObject go)
	{
		foreach (Transform child in go.transform)
			Destroy(child.gameObject);
	}

	/// <summary>
	/// Destroys go's children: at once with isImmediate, else at the end of the frame.
	/// </summary>
	public static void DestroyAllChild(GameObject go, bool isImmediate)
	{
		if (!isImmediate)
		{
			DestroyAllChild(go);
			return;
		}
		while (go.transform.childCount > 0)
			DestroyImmediate(go.transform.GetChild(0).gameObject);
	}

	/// <summary>
	/// The deepest panel on go and its parents with inParents, else on go and its children.
	/// </summary>
	public static UIPanel GetTopDepthPanel(GameObject go, bool inParents = false)
	{
		List<UIPanel> panels = new List<UIPanel>();
		if (inParents)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				panels.AddRange(t.GetComponents<UIPanel>());
		}
		else
		{
			GetComponentsRecursively(go, panels);
		}
		return panels.OrderByDescending(p => p.depth).FirstOrDefault();
	}

	public static void setRenderQ(GameObject go, int renderQ)
	{
		go.setRenderQ(renderQ);
	}

	public static void addWidgetDepth(GameObject go, int depth)
	{
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
			w.depth += depth;
	}

	public static T GetComponentRecursively<T>(GameObject go)
	{
		return go.GetComponentInChildren<T>(true);
	}

	public static void GetComponentsRecursively<T>(GameObject go, List<T> list)
	{
		list.AddRange(go.GetComponentsInChildren<T>(true));
	}

	public static void ButtonEnable(UIButton btn, bool enable)
	{
		btn.isEnabled = enable;
	}

	/// <summary>
	/// Also tints the button's widget.
	/// </summary>
	public static void ButtonEnable(UIButton btn, bool enable, Color color)
	{
		btn.isEnabled = enable;
		UIWidget widget = btn.GetComponent<UIWidget>();
		if (widget != null)
			widget.color = color;
	}

	/// <summary>
	/// Greys out the object's widgets (a button that can no longer be pressed).
	/// </summary>
	public static void SetGrayScale(GameObject go)
	{
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
			widget.color = Color.gray;
	}

	/// <summary>
	/// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		hex = hex.TrimStart('#');
		float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
		float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
		float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
		float a = hex.Length >= 8 ? Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
		return new Color(r, g, b, a);
	}

	/// <summary>
	/// Shows spriteName of the named atlas on sprite, sized to the sprite's pixels when isPixelPerfect.
	/// </summary>
	public static void setTexture(UISprite sprite, string atlasName, string spriteName, bool isPixelPerfect = false)
	{
		sprite.atlas = NGUIScene.GetAtlas(atlasName);
		sprite.spriteName = spriteName;
		if (isPixelPerfect)
			sprite.MakePixelPerfect();
	}

	/// <summary>
	/// The item's icon, from the atlas of its kind.
	/// </summary>
	public static void setItemTexture(UISprite sprite, EquipItemBase item, bool isPixelPerfect)
	{
		string atlasName = item is WeaponInfo ? "iconWeapon" : item is ArmorInfo ? "iconArmor" : "iconAccessory";
		setTexture(sprite, atlasName, item.Icon, isPixelPerfect);
	}

	/// <summary>
	/// The picture of a character: the texture named charID + "_" + type ("illust", ...).
	/// </summary>
	public static void SetJobTexture(UITexture texture, string charID, string type)
	{
		texture.mainTexture = ResourceDB.GetTextureData(charID + "_" + type);
	}

	public static void SetJobTexture(UITexture texture, AllyCharacterInfo ally, string type)
	{
		SetJobTexture(texture, ally.CharacterId, type);
	}

	/// <summary>
	/// A hero's pictures are made per gender.
	/// </summary>
	public static void SetJobTexture(UITexture texture, CHero hero, string type)
	{
		SetJobTexture(texture, GetJobBaseTxtrName(hero) + hero.GetGenderPostFix(), type);
	}

	/// <summary>
	/// The element's picture: the texture named elementId + "_" + type ("FIRE_bg", ...).
	/// </summary>
	public static void SetElementalTexture(UITexture texture, string elementId, string type)
	{
		texture.mainTexture = ResourceDB.GetTextureData(elementId + "_" + type);
	}

	public static void SetJobIcon(UISprite sprite, string jobId)
	{
		setTexture(sprite, "Common_Atlas", "icon_job_" + jobId);
	}

	public static void ChangeLayerMask(GameObject go, string layerName)
	{
		ChangeAllLayerMask(go, LayerMask.NameToLayer(layerName));
	}

	/// <summary>
	/// Places widget, a child of the label, against a side of it: "bottom" puts it gap below.
	/// </summary>
	public static void AttachWidgetToLabel(UILabel label, UIWidget widget, string side, int gap)
	{
		Vector3 pos = Vector3.zero;
		if (side == "bottom")
			pos.y = -(label.height * 0.5f + gap + widget.height * 0.5f);
		widget.transform.localPosition = pos;
	}

	public static void ChangeAllLayerMask(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
			ChangeAllLayerMask(child.gameObject, layer);
	}

	/// <summary>
	/// Where the pointer (mouse or touch) is on the screen, in pixels.
	/// </summary>
	public static Vector3 GetMouseScreenPos()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// True while the touch is over the widget: the object under it is the widget's or one inside
	/// it. No widget is never hovered.
	/// </summary>
	public static bool IsHoverWidget(UIWidget widget)
	{
		GameObject hovered = UICamera.hoveredObject;
		return widget != null && hovered != null && hovered.transform.IsChildOf(widget.transform);
	}

	/// <summary>
	/// Items dragged (UIDragDropItem) go under go while they are dragged.
	/// </summary>
	public static void SetDragRoot(GameObject go)
	{
		if (go.GetComponent<UIDragDropRoot>() == null)
			go.AddComponent<UIDragDropRoot>();
	}

	/// <summary>
	/// Where a point of the 3D world shows on the UI: a UI world position, or local to parent when
	/// one is given.
	/// </summary>
	public static Vector3 WorldToLocalPoint(Vector3 worldPos, Transform parent)
	{
		Camera worldCam = Camera.main;
		Camera uiCam = NGUITools.FindCameraForLayer(NGUIScene.guiRoot.layer);
		Vector3 uiPos = uiCam.ViewportToWorldPoint(worldCam.WorldToViewportPoint(worldPos));
		if (parent != null)
			uiPos = parent.InverseTransformPoint(uiPos);
		return uiPos;
	}

	/// <summary>
	/// True when the box is at least partly inside the camera's view.
	/// </summary>
	public static bool IsVisibleFrom(Bounds bounds, Camera camera)
	{
		if (visibleCheckTrue)
			return true;
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, bounds);
	}

	/// <summary>
	/// "key=value&amp;key=value" with both sides URL-escaped.
	/// </summary>
	public static string BuildQueryString(Dictionary<string, object> param)
	{
		return string.Join("&", param.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
	}

	/// <summary>
	/// The base name of an actor's art: the hero's by job (H001…, without the gender postfix), an
	/// ally's CharacterId.
	/// </summary>
	public static string GetJobBaseTxtrName(CActor actor)
	{
		if (actor is CHero)
			return GetHeroJobBaseTxtrName(actor.Status.JOB);

		AllyCharacterInfo allyInfo = AllyCharacterData.GetData(actor.Status.ID);
		return allyInfo != null ? allyInfo.CharacterId : string.Empty;
	}

	/// <summary>
	/// The job's name in the current language; empty for a job the game doesn't know.
	/// </summary>
	public static string translateJob(string job)
	{
		switch (job)
		{
			case "BlackKnight":
			case "Paladin":
			case "Gunner":
			case "Magician":
				return LM.Tr("KEY_" + job);
		}
		return string.Empty;
	}

	/// <summary>
	/// The hero's art base name by job: H001 to H004.
	/// </summary>
	public static string GetHeroJobBaseTxtrName(string job)
	{
		switch (job)
		{
			case "BlackKnight": return "H001";
			case "Paladin": return "H002";
			case "Gunner": return "H003";
			case "Magician": return "H004";
		}
		A2X.LogError("GetHeroJobBaseTxtrName : unknown job " + job);
		return string.Empty;
	}

	/// <summary>
	/// With the gender postfix, as CAlly.GetGenderPostFix makes it: "H001_M" for a "Man" BlackKnight.
	/// </summary>
	public static string GetHeroJobBaseTxtrName(string gender, string job)
	{
		string name = GetHeroJobBaseTxtrName(job);
		return string.IsNullOrEmpty(gender) ? name : name + "_" + char.ToUpper(gender[0]);
	}

	/// <summary>
	/// An event quest's difficulty mark: "quest_difficulty_1" for Difficulty 1.
	/// </summary>
	public static string GetQuestDifficultySprite(QuestInfo info)
	{
		return "quest_difficulty_" + info.Difficulty;
	}

	/// <summary>
	/// Keeps where the player stands in the lobby, for PlaceLobbyPlayerCharacter; false forgets it.
	/// </summary>
	public static void SaveLobbyPlayerPlace(bool isSave)
	{
		ms_HasLobbyPlace = isSave;
		if (isSave)
		{
			ms_LobbyPos = PlayerHeros.Player.transform.localPosition;
			ms_LobbyRot = PlayerHeros.Player.transform.localRotation;
		}
	}

	/// <summary>
	/// Puts the player back where SaveLobbyPlayerPlace kept it, once.
	/// </summary>
	public static void PlaceLobbyPlayerCharacter()
	{
		if (!ms_HasLobbyPlace)
			return;
		PlayerHeros.Player.transform.localPosition = ms_LobbyPos;
		PlayerHeros.Player.transform.localRotation = ms_LobbyRot;
		ms_HasLobbyPlace = false;
	}

	/// <summary>
	/// Lines a party up for a UI view of it: the hero at its parent's origin, each ally a step further along x, all
	/// facing the same way.
	/// </summary>
	public static void PlaceCharListForUI(CHero hero, List<CAlly> allies)
	{
		const float step = 1.5f;
		hero.transform.localPosition = Vector3.zero;
		hero.transform.localRotation = Quaternion.identity;
		for (int i = 0; i < allies.Count; ++i)
		{
			allies[i].transform.localPosition = new Vector3((i + 1) * step, 0f, 0f);
			allies[i].transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Equipment ordered by slot (weapons, the armour slots, accessories), the job's own items
	/// first when a job is given; the caller adds its own tie-breaks.
	/// </summary>
	public static IOrderedEnumerable<InvenItem> GetEquipSortList(List<InvenItem> list, string job)
	{
		return list.OrderByDescending(a => job != null && ((EquipItemBase)a.GetStaticInfo()).JobId == job)
			.ThenBy(a => CAlly.GetEquipSlot((EquipInvenItem)a));
	}

	/// <summary>
	/// The spent items a reply lists under "delete_items" ({item_id, amount}) that are in the bag; with isRemove
	/// they leave it.
	/// </summary>
	public static List<InvenItem> MakeDeleteItemList(JsonData data, bool isRemove)
	{
		List<InvenItem> list = new List<InvenItem>();
		JsonData items = data.GetArray("delete_items");
		if (items == null)
			return list;
		for (int i = 0; i < items.Count; ++i)
		{
			JsonData one = (JsonData)items[i];
			InvenItem item = PlayerInventory.GetItemByUID(one.GetString("item_id"));
			if (item == null)
				continue;
			list.Add(item);
			if (isRemove)
				PlayerInventory.RemoveItem(item, one.GetInt("amount"));
		}
		return list;
	}

	/// <summary>
	/// Moves prgsNext from curValue to nextValue at a full bar a second: through each of lvGap level-ups (calling
	/// onLevelUp with the count so far, then starting both bars again from 0). Stops if owner goes.
	/// </summary>
	public static IEnumerator ShowProgressBar(GameObject owner, float curValue, float nextValue, int lvGap, UIProgressBar prgsCur, UIProgressBar prgsNext, Action<int> onLevelUp, Action onFinish)
	{
		float from = curValue;
		for (int gap = 1; gap <= lvGap; ++gap)
		{
			yield return FillBar(owner, prgsNext, from, 1f);
			if (owner == null)
				yield break;
			onLevelUp(gap);
			prgsCur.value = 0f;
			prgsNext.value = 0f;
			from = 0f;
		}
		yield return FillBar(owner, prgsNext, from, nextValue);
		if (owner == null)
			yield break;
		onFinish();
	}

	static IEnumerator FillBar(GameObject owner, UIProgressBar bar, float from, float to)
	{
		float value = Mathf.Min(from, to);
		bar.value = value;
		while (value < to)
		{
			yield return null;
			if (owner == null)
				yield break;
			value = Mathf.Min(to, value + Time.deltaTime);
			bar.value = value;
		}
	}

	public static string GetCallStack()
	{
		return Environment.StackTrace;
	}

	/// <summary>
	/// Quits the game; takes the message box callback's argument.
	/// </summary>
	public static void ApplicationQuit(object obj)
	{
		Application.Quit();
	}

	/// <summary>
	/// Frees the assets and memory nothing uses.
	/// </summary>
	public static void UnloadUnusedAssetsGC()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// Opens a mail to be written, with the subject and text filled in.
	/// </summary>
	public static void SendLogMail(string subject, string body)
	{
		Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
	}

	/// <summary>
	/// Logs in again from the start (LoginScene.Relogin) without leaving the scene.
	/// </summary>
	public void Relogin()
	{
		StartCoroutine(LoginScene.Relogin(null));
	}

	/// <summary>
	/// This device's address on the way to the game server, which is the address the server sees; kept in
	/// GameSetting.MyExternalIP. Empty when there is no route.
	/// </summary>
	public void GetIP(Action<string> onIP)
	{
		if (string.IsNullOrEmpty(GameSetting.MyExternalIP))
		{
			try
			{
				Uri server = new Uri(GameSetting.ConnectInitURL);
				// A datagram socket only picks its route on Connect; nothing is sent.
				using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
				{
					socket.Connect(server.Host, server.Port);
					GameSetting.MyExternalIP = ((IPEndPoint)socket.LocalEndPoint).Address.ToString();
				}
			}
			catch (Exception e)
			{
				A2X.LogError("GetIP : " + e.Message);
			}
		}
		onIP(GameSetting.MyExternalIP);
	}

	/// <summary>
	/// The step before leaving a result: with a chance of recommendNo percent (GameVarData RECOMMEND_PRODUCT_*), one
	/// product of the Package shop is offered once (PopRecommendUnique), picked by the products' RecommendProbability
	/// weights. onNext runs when the offer closes, or at once when none is made.
	/// </summary>
	public void CheckRecommendShop(int recommendNo, Action onNext)
	{
		if (Utils.RandomCount(100) >= recommendNo)
		{
			onNext();
			return;
		}

		ClientNet.webServer.REQ_ShopList("Package", (int rcode, JsonData data) =>
		{
			ShopPropertyInfo offer = rcode == 0 ? PickRecommend(data) : null;
			if (offer == null)
			{
				onNext();
				return;
			}

			EventManager.addEventListener("PopRecommendUnique destroy", (e) =>
			{
				EventManager.removeEventListener(e);
				onNext();
			});
			PopRecommendUnique.Pop(null, offer);
		});
	}

	// A row of the Package category of a REQ_ShopList reply, by the weights of the rows that have one; null
	// when none has.
	static ShopPropertyInfo PickRecommend(JsonData data)
	{
		List<ShopPropertyInfo> offers = new List<ShopPropertyInfo>();
		int total = 0;
		for (int i = 0; i < data.Count; i++)
		{
			JsonData category = (JsonData)data[i];
			if (category.GetString("category_id") != "Package")
				continue;
			JsonData list = category.GetObject("list");
			for (int j = 0; j < list.Count; j++)
			{
				ShopPropertyInfo row = new ShopPropertyInfo();
				((JsonData)list[j]).FillObject(row);
				CashProductInfo info = CashProductData.GetData(row.product_id);
				if (info.RecommendProbability > 0)
				{
					offers.Add(row);
					total += info.RecommendProbability;
				}
			}
		}

		int pick = Utils.RandomCount(total);
		foreach (ShopPropertyInfo row in offers)
		{
			pick -= CashProductData.GetData(row.product_id).RecommendProbability;
			if (pick < 0)
				return row;
		}
		return null;
	}

	/// <summary>
	/// Loads an image from url (http or file) and calls back with the index it was given.
	/// </summary>
	public void DownLoadImage(int index, string url, Action<bool, int, Texture2D> onLoad)
	{
		StartCoroutine(DownLoading(index, url, onLoad));
	}

	IEnumerator DownLoading(int index, string url, Action<bool, int, Texture2D> onLoad)
	{
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
			onLoad(true, index, www.texture);
		else
			onLoad(false, index, null);
	}
}
