/*
 * Drives the lobby's on-screen HUD: it attaches the user info, chat and goods child panels under
 * itself, keeps a grid of buttons for item productions that are ready to collect, and routes the
 * lobby buttons to their popups. The one live panel is reached through the static instance, which
 * the static helpers use and which OnDestroy clears. SetNpcProduce rebuilds the produce buttons
 * and registers a tagged timer listener that rebuilds them again when the number of ready
 * productions changes. Collecting a production moves the player to its NPC, asks the server, shows
 * the reward list, then resets that production's timestamp and rebuilds the grid.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using fastJSON;

public class LobbyUIPanel : A2X_UI_Base {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static SetVisible and ShowUserGoods return early
    /// while it is null, so they do nothing when no lobby panel exists.
    /// </summary>
    public static LobbyUIPanel instance = null;

	public UIButton					m_btnOption;
	public GameObject				m_btnMainList;
	public GlobalTimeUI				m_globalTimeUI;
	[HideInInspector] public LobbyUserInfo		m_LobbyUserInfo;
	public GameObject				m_LobbyUserInfoPrefab;
	[HideInInspector] public UserGoodsInfo		m_UserGoodsInfo;
	public GameObject				m_UserGoodsInfoPrefab;
	[HideInInspector] public ElNotifyPanel		m_ElNotifyPanel;
	public GameObject				m_ElNotifyWindow_Dummy;
	[HideInInspector] public ChatDialog			m_chatDlg;
	public LobbyBanner				m_banner;
	public GameObject				m_ChatDialogPrefab;
	public UIGrid   				m_npcProduceBtnGrid;
	public GameObject				m_npcProduceBtnTemplate;
	public UILabel					m_produceLog;
	public GameObject				m_btnPackage;
	public GameObject				m_btnPost;
	public UILabel					m_lblToDoCount;

    /// <summary>
    /// Holds the last value given to the static SetVisible(bool); it starts true, and the string
    /// overload never changes it.
    /// </summary>
    private bool m_IsVisibleUI = true;
    public bool IsVisibleUI { get { return m_IsVisibleUI; } }

	void Awake(){
        instance = this;
        UseBackKey = false;

        if (A2X.isLog()) {
            m_globalTimeUI.gameObject.SetActive(true);
        } else {
            m_globalTimeUI.gameObject.SetActive(false);
        }
        // The template stays hidden; SetNpcProduce clones it into the grid and activates each
        // clone.
        m_npcProduceBtnTemplate.SetActive(false);

		m_LobbyUserInfo	= AttachChild<LobbyUserInfo>(m_LobbyUserInfoPrefab);
		m_LobbyUserInfo.Initialize();

		m_chatDlg = AttachChild<ChatDialog>(m_ChatDialogPrefab);
		m_UserGoodsInfo	= AttachChild<UserGoodsInfo>(m_UserGoodsInfoPrefab);

		m_ElNotifyPanel = ElNotifyPanel.Create(gameObject);
		// The notify panel is created under this object and then moved to the world position of
		// the dummy object, which only marks where it goes.
		m_ElNotifyPanel.transform.position = m_ElNotifyWindow_Dummy.transform.position;

		List<GameObject> target = new List<GameObject> ();
		target.Add (m_LobbyUserInfo.gameObject);
		target.Add (m_chatDlg.gameObject);
		target.Add (m_UserGoodsInfo.gameObject);

		m_lblToDoCount.gameObject.SetActive (false);
	}

	/// <summary>
	/// Rebuilds the produce grid from scratch: a production gets a button only if its data exists
	/// with Status "Active", its material exists and getProduceCount reports more than zero since
	/// its last_at. The matching lobby NPC's nickname label gets a produce button too. nChildCount
	/// records how many grid buttons were made, for the timer check below.
	/// </summary>
	public void SetNpcProduce() {
		UI_Utill.DestroyAllChild (m_npcProduceBtnGrid.gameObject);
		int nChildCount = 0;
		for (int i = 0; i < PlayerHeros.Account.item_produces.Count; i++) {
			ItemProduceInfo produce_info = GameData_EX<ItemProduceData, ItemProduceInfo>.GetData(PlayerHeros.Account.item_produces[i].produce_id);
			if (produce_info != null && produce_info.Status == "Active") {
				MaterialInfo material					= GameData_EX<MaterialData, MaterialInfo>.GetData(produce_info.MaterialId);
				if (material == null) {
					continue;
				}

				int getCount = RedDotMgr.getProduceCount (produce_info, PlayerHeros.Account.item_produces [i].last_at);
				if (getCount <= 0) {
					A2X.Log (string.Format ("getProduceCount : {0} = {1}", material.Id, getCount));
					continue;
				}
				CNPC npc = LobbyScene.GetNpc(produce_info.NpcId);
				if (npc != null) {
					Label_Nickname label = HasParent<CActor,Label_Nickname>.Find(npc);
					if (label != null) {
						label.SetProduceBtn(produce_info, getCount);
					}
				}

				nChildCount++;
				GameObject obj = NGUITools.AddChild(m_npcProduceBtnGrid.gameObject, m_npcProduceBtnTemplate);
				obj.SetActive(true);
				obj.name				= produce_info.Id;

				// The button carries its production in meta["data"]; OnBtnProduceItem reads it
				// back through UIButton.current when the button is clicked.
				MetaBase metaBase		= obj.gameObject.GetComponent<MetaBase>();
				if (metaBase == null) {
					metaBase			= obj.gameObject.AddComponent<MetaBase>();
					metaBase.meta.Add("data", produce_info);
				} else {
					metaBase.meta["data"] = produce_info;
				}

				Transform IconBox =	obj.transform.Find("SpriteMaterial");
				UISprite sprite = IconBox.GetComponent<UISprite>();
				sprite.atlas				= NGUIScene.GetAtlas("iconMaterial");
				sprite.spriteName			= material.Icon;
			}
		}
		// Layout runs after a 0.02 second delay rather than at once, after this pass has finished
		// changing the grid's children.
		DelayedCall.delayCall (0.02f, () => m_npcProduceBtnGrid.Reposition ());

		int nTimer = 0;
		// Removing by tag first keeps a single listener, since every rebuild registers a new
		// closure, including the rebuild this listener starts itself.
		EventManager.removeEventListenerByTag("SecTimerUnScaled", "ProduceReset");
		EventManager.addEventListener("SecTimerUnScaled", delegate (ZEvent e) {
			// Each event adds its count to nTimer, and the ready check runs once the total passes
			// 2 and then restarts from zero; with a count of 1 per event it runs on every third
			// event.
			int count = (int)e._data;
			nTimer += count;
			// After a logout the lobby stays up for the fade, with no account.
			if (nTimer > 2 && PlayerHeros.Account != null) {
				nTimer = 0;
				int nRefresh = 0;
				for (int i = 0; i < PlayerHeros.Account.item_produces.Count; i++) {
					ItemProduceInfo produce_info = GameData_EX<ItemProduceData, ItemProduceInfo>.GetData(PlayerHeros.Account.item_produces[i].produce_id);
					if (produce_info != null && produce_info.Status == "Active") {
						int nCanCount = 0;

						// This overload also fills nCanCount, which only the log label uses.
						int getCount = RedDotMgr.getProduceCount (produce_info, PlayerHeros.Account.item_produces [i].last_at, ref nCanCount);
						if (A2X.isLog () && m_produceLog != null) {
							if (i == 0) {
								m_produceLog.text = string.Format ("{0} {1} {2}", produce_info.Id, getCount, nCanCount);
							} else {
								m_produceLog.text += string.Format ("\n{0} {1} {2}", produce_info.Id, getCount, nCanCount);
							}
						}

						if (getCount <= 0)
							continue;

						nRefresh++;
					}
				}
				// nChildCount is the button count captured when this listener was registered; if
				// the number of ready productions now differs, for example 2 buttons but 3 ready,
				// the grid is rebuilt, which also replaces this listener.
				if (nRefresh != nChildCount) {
					A2X.Log ("refresh NpcProduce");
					SetNpcProduce ();
				}
			}
		}, "ProduceReset");
	}

	void Start() {
		UpdateMonthPackage ();	// Awake처럼 이거는 initialize의 개념으로. 어차피 파괴되고 다시 생성되니까 call되기만을 원하는 듯.

		//LobbyScene에 NPC가 있고, 바닥의 NPC를 클릭한 것만 메신저 띄우게 할 것이라 백도어 처리 이 방식은 오류 가능성이 존재 함.
		if (LobbyScene.Instance == null) {
			// Without a lobby scene the post button is hidden, and onClickPost also returns early
			// in that case.
			m_btnPost.SetActive (false);
		}
	}

	public void UpdateToDoCount() {
		RedDotMgr.UpdateRedDot (m_ElNotifyPanel.gameObject);
	}

	/// <summary>
	/// The package button shows only in the scene named "Lobby", outside a dungeon, while the month
	/// card applies; its label then shows the card's daily_count.
	/// </summary>
	public void UpdateMonthPackage() {
		if (DungeonScene.Instance != null) {
			m_btnPackage.SetActive (false);
		} else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Lobby") {
			m_btnPackage.SetActive (PlayerHeros.Account.month_card.is_apply);
			if (PlayerHeros.Account.month_card.is_apply) {
				m_btnPackage.GetComponentInChildren<UILabel>().text = LM.Tr("KEY_PostRemainDayTime", new object[]{PlayerHeros.Account.month_card.daily_count});
			}
		} else {
			m_btnPackage.SetActive (false);
		}
	}

    /// <summary>
    /// Dropping the tagged listener stops the timer closure from rebuilding a grid that no longer
    /// exists; clearing instance makes the static helpers return early.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();
		EventManager.removeEventListenerByTag("SecTimerUnScaled", "ProduceReset");

        instance = null;
    }

    /// <summary>
    /// Only "onlyGoods", "hideAll" and "showAll" are handled, and any other string changes nothing.
    /// Each of the three acts on every direct child of this panel, including the attached child
    /// panels.
    /// </summary>
    public void SetVisible(string type) {
        if (type == "onlyGoods") {
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++) {
                Transform target = transform.GetChild(i);
                target.gameObject.SetActive(false);
            }

			if (ElGuidSystem.instance != null) {
				ElGuidSystem.instance.Hide();
			}

            // After every child is hidden, the goods panel alone is shown again.
            m_UserGoodsInfo.gameObject.SetActive(true);
        }
        else if (type == "hideAll") {
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++) {
                Transform target = transform.GetChild(i);
                target.gameObject.SetActive(false);
            }

			if (ElGuidSystem.instance != null) {
				ElGuidSystem.instance.Hide();
			}
        }
        else if (type == "showAll") {
            int childCount = transform.childCount;
			for (int i = 0; i < childCount; i++) {
				Transform target = transform.GetChild(i);
				target.gameObject.SetActive(true);
			}

			// NPC 에서 Set 했던 값때문에 부자연스러움.
			m_npcProduceBtnGrid.Reposition ();
			PlayerHeros.Player.ToggleVisualModel(true);
        }
    }

	T AttachChild<T>(GameObject prefab) where T : Component {
		GameObject obj = AttachChild (prefab);
		return obj.GetComponent<T>();
	}
	GameObject AttachChild(GameObject prefab) {
		// The prefab's local position is copied onto the new child so that each attached panel
		// keeps its designed place under this panel.
		GameObject obj = NGUITools.AddChild (this.gameObject, prefab);
		obj.transform.localPosition = prefab.transform.localPosition;
		return obj;
	}

	/// <summary>
	/// Sets the visible special.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public static void SetVisible(bool show) {
		if (instance == null)
			return;
		instance.m_IsVisibleUI = show;
		if (show) {
			instance.SetVisible("showAll");

			UI_Utill.PlaceLobbyPlayerCharacter ();
			OtherPlayerManager.instance.OnGroundAll (false);
		} else {
			instance.SetVisible("hideAll");
		}
	}

	public static void ShowUserGoods(string pos = "normal") {
		if (instance == null)
			return;
		
	    instance.m_UserGoodsInfo.gameObject.SetActive(true);
		instance.m_UserGoodsInfo.SetPos(pos);
    }
    
    public void OnBtnMyInfo() {
        PlayerControlManager.Pause();
        UI_Utill.ChangeLayerMask(PlayerHeros.Player.gameObject, "Player");

		// The callback passed to MyInfo.Pop sets the player's info pose and hides the nickname
		// labels.
		MyInfo.Pop( () => {
			PlayerHeros.Player.SetMyInfoPose();
			Label_Nickname.Show(false);
		});
    }

	public void OnBtnGacha() {
		PopGacha.Pop("Ally", this);
	}

	public void OnBtnShop() {
        PopShop.Pop(this);
    }

	public void OnBtnQuest() {
        PopFieldMenu.Pop();
    }

	//설정 버튼
	public void OnBtnOption() {
		PopMenu popinfo = PopMenu.Pop();
    }

    public void OnBtnAchievement() {
		PopAchievement.Pop (this);
    }

    public void OnBtnFriends() {
		PopFriends.pop(this);
    }

    //가방
	public void OnBtnInven() {
		PopInvenItemList popinfo = PopInvenItemList.Pop();
		// The inventory popup's panel depth is raised one step above this panel.
		UI_Utill.SetPanelDepthUp (gameObject, popinfo.gameObject, 1, true);
    }

	public void OnBtnAttendance() {
		StartCoroutine (ePopAttendace ());
	}
	IEnumerator ePopAttendace() {
		UIPanel panel = UI_Utill.GetTopDepthPanel (NGUIScene.guiRoot);

		//코루틴 겹쳐 실행 될 수 있음. 예외처리.
		//attendance 팝업은 goods를 자기만 가지고 있어 위에 goods 팝업하면 안됨.
		yield return StartCoroutine (PopAttendance.Pop ());

		// The attendance event popups start only after the main attendance popup's coroutine ends,
		// and CloseAttendancePop is sent after both have finished.
		yield return StartCoroutine (PopAttendanceEvent.SerialPop ());

		EventManager.dispatchEvent ("CloseAttendancePop", null);
	}

	public void OnBtnProduceItem() {
		// The clicked button is found through UIButton.current; its MetaBase was filled in
		// SetNpcProduce.
		Dictionary<string, object> meta = UIButton.current.GetComponent<MetaBase>().meta;
		ItemProduceInfo pInfo = (ItemProduceInfo)meta["data"];
		GetProduceItem (this, pInfo, null);
	}

	public static void GetProduceItem(MonoBehaviour under, string pID, System.Action onRecv) {
		ItemProduceInfo pInfo			= GameData_EX<ItemProduceData, ItemProduceInfo>.GetData(pID);
		GetProduceItem (under, pInfo, onRecv);
	}
	/// <summary>
	/// First the player walks to the production's NPC and arrive_to_produce_npc is sent, then the
	/// server request runs. Codes 1902, 1904 and 1903 show a short notice, and any other nonzero
	/// code ends without a message. On success the reward popup is parented to under, or to the GUI
	/// root when under is null.
	/// </summary>
	public static void GetProduceItem(MonoBehaviour under, ItemProduceInfo pInfo, System.Action onRecv) {
        // 위치 이동
        PlayerHeros.Player.MoveToNpc(pInfo.NpcId, () => {
            EventManager.dispatchEvent("arrive_to_produce_npc", null);
            // 제작하기 요청
            ClientNet.webServer.REQ_LobbyReceiveItem(pInfo.Id, (int rcode, JsonData data) => {
                // 보상이 꽉참.
				if (rcode == 1902 || rcode == 1904) {
					MaterialInfo matInfo = GameData_EX<MaterialData, MaterialInfo>.GetData (pInfo.MaterialId);
					popSmallNotice.Pop (LM.Tr ("KEY_SpaceShortage", matInfo.StackCount()), 2.0f);
                    return;
                }
                // 재료/비용 부족.
				if (rcode == 1903) {
					popSmallNotice.Pop (LM.Tr ("KEY_SpaceShortage2"), 2.0f);
                    return;
                }
				if (rcode != 0) {
                    return;
				}

				PopItemGetList list				= null;
				if (under == null) {
					list						= PopItemGetList.pop (string.Empty, NGUIScene.guiRoot);
				} else {
					list 						= PopItemGetList.pop (string.Empty, under.gameObject);
				}
				int nProduceCount				= data.GetInt ("produce_count");

				List<object> itemList			= new List<object>();
				PopItemGetList.MakeItem(data.GetObject("new_material"), ref itemList);
				// The first item built from new_material has its count replaced by produce_count,
				// so a produce_count of 3 shows 3 of that material.
				if (itemList[0] is MaterialItem) {
					((MaterialItem)itemList [0]).Count = nProduceCount;
				}

				List<object> itemRecvList		= new List<object>();
				PopItemGetList.SetDataAndRecv(data, itemList, itemRecvList);

				// Everything in this callback runs only when the reward list reports back, with
				// onRecv first.
				list.ShowStart (itemRecvList, (int nCount) => {
                    if (onRecv != null) {
						onRecv.Invoke();	//실제 제작까지 기다려야 할 때 예.
					}
					for (int i = 0; i < PlayerHeros.Account.item_produces.Count; i++) {
						if (pInfo.Id == PlayerHeros.Account.item_produces [i].produce_id) {
							// The local time now becomes this production's last_at, so the rebuild
							// below counts its ready amount from the moment of collection.
							PlayerHeros.Account.item_produces [i].last_at = System.DateTime.Now.ToString ();
							break;
						}
					}

					instance.SetNpcProduce();

					CNPC npc				= LobbyScene.GetNpc(pInfo.NpcId);
					if (npc != null) {
						Label_Nickname label = HasParent<CActor,Label_Nickname>.Find(npc);
						if (label != null) {
							label.SetProduceBtn(null, 0);
						}
					}

					if (pInfo.Id == "CreateEventRun") {
						ElNotifyPanel.ElNotifyRune ();
					} else if (pInfo.Id == "CreateRyeBread") {
						ElNotifyPanel.ElNotifyBread ();
					}
				});
            });
        });
	}

	public void onClickPost() {
		if (LobbyScene.Instance == null) {
			return;
		}

		// Once the post popup is created, its panel is raised one step above this panel.
		PopPost.Pop (true, (go) => {
			UI_Utill.SetPanelDepthUp(gameObject, go, 1, true);
		});
	}

	public void OnBtnPackage() {
		PopShop.Pop(this, null, null);
	}

	public void OnClickEl() {
		m_ElNotifyPanel.onClickEl ();
	}

	//해당 도감(아이템) 제작 npc
	public bool isNpcProduce(string produce_id, out CNPC npc) {
		npc = null;
		ItemProduceInfo produce_info = GameData_EX<ItemProduceData, ItemProduceInfo>.GetData(produce_id);
		if (produce_info == null || produce_info.Status != "Active") {
			return false;
		}

		MaterialInfo material = GameData_EX<MaterialData, MaterialInfo>.GetData(produce_info.MaterialId);
		if (material == null) {
			return false;
		}

		AccountInfo.ItemProduce produce = null;
		for (int i = 0; i < PlayerHeros.Account.item_produces.Count; i++) {
			if (PlayerHeros.Account.item_produces [i].produce_id == produce_id) {
				produce = PlayerHeros.Account.item_produces [i];
			}
		}
		if (produce == null) {
			return false;
		}
		int nCanCount = RedDotMgr.getProduceCount (produce_info, produce.last_at);
		if (nCanCount <= 0) {
			return false;
		}

		npc = LobbyScene.GetNpc(produce_info.NpcId);
		if (npc == null) {
			return false;
		}

		return true;
	}
}
