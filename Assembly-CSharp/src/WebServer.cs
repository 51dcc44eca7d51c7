using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using fastJSON;
using UnityEngine;

/// <summary>
/// Client of the game's web server. Each REQ_ posts its arguments, with the signed-in account, as
/// JSON to BaseURL/name, and calls back with the reply's rcode and data on the main thread.
/// </summary>
public class WebServer : MonoBehaviour
{
	/// <summary>
	/// The rcode of a request that got no answer from the server.
	/// </summary>
	public const int NETWORK_ERROR = -1;

	public string BaseURL { get; set; }

	// Requests out that keep the wait indicator up.
	int m_PrgsCount = 0;

	public void REQ_FreeFieldList(Action<int, JsonData> onRecv)
	{
		Request("FreeFieldList", new JsonData(), onRecv);
	}

	/// <summary>
	/// Saves the account's option settings on the server.
	/// </summary>
	public void REQ_OptionUpdate(Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("option", PlayerHeros.Account.option);
		Request("OptionUpdate", args, onRecv);
	}

	/// <summary>
	/// Saves the account's record of the tutorials done on the server.
	/// </summary>
	public void REQ_TutorialUpdate(Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("tutorialOption", PlayerHeros.Account.tutorialOption);
		Request("TutorialUpdate", args, onRecv);
	}

	/// <summary>
	/// Renames the account.
	/// </summary>
	public void REQ_NickNameChange(string nickName, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("nick_name", nickName);
		Request("NickNameChange", args, onRecv, true);
	}

	/// <summary>
	/// Achievement progress; a background request shows no wait indicator.
	/// </summary>
	public void REQ_AchievementList(bool isBackGround, Action<int, JsonData> onRecv)
	{
		Request("AchievementList", new JsonData(), onRecv, !isBackGround);
	}

	/// <summary>
	/// Claims the reward of the achievement's next step.
	/// </summary>
	public void REQ_AchievementReward(string id, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("achievement_id", id);
		Request("AchievementReward", args, onRecv);
	}

	/// <summary>
	/// The players this account follows: {plrs}.
	/// </summary>
	public void REQ_FollowingList(int sort, Action<int, JsonData> onRecv, bool isShowPrgs)
	{
		JsonData args = new JsonData();
		args.Add("sort", sort);
		Request("FollowingList", args, onRecv, isShowPrgs);
	}

	/// <summary>
	/// A page of the players who follow this account: {plrs, offset (the next page's), total}.
	/// </summary>
	public void REQ_FollowerList(int offset, int limit, int sort, bool isShowPrgs, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("offset", offset);
		args.Add("limit", limit);
		args.Add("sort", sort);
		Request("FollowerList", args, onRecv, isShowPrgs);
	}

	/// <summary>
	/// A page (from 1) of the players the server recommends: {plrs, page, pages}.
	/// </summary>
	public void REQ_FriendsRecommendList(int page, int limit, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("page", page);
		args.Add("limit", limit);
		Request("FriendsRecommendList", args, onRecv);
	}

	/// <summary>
	/// The helpers of a HelperTypes name: {plrs}.
	/// </summary>
	public void REQ_HelperList(string type, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("type", type);
		Request("HelperList", args, onRecv);
	}

	/// <summary>
	/// The players whose nickname holds name: a list of players.
	/// </summary>
	public void REQ_CharacterSearch(string name, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("nick_name", name);
		Request("CharacterSearch", args, onRecv);
	}

	public void REQ_FriendFollow(string usn, Action<int, JsonData> onRecv, bool isShowPrgs)
	{
		JsonData args = new JsonData();
		args.Add("target_usn", usn);
		Request("FriendFollow", args, onRecv, isShowPrgs);
	}

	public void REQ_FriendUnfollow(string usn, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("target_usn", usn);
		Request("FriendUnfollow", args, onRecv);
	}

	/// <summary>
	/// The players of the given usns, each as the type of view asks ("Summary"): a list in the
	/// order asked.
	/// </summary>
	public void REQ_CharacterInfo(string type, List<string> usns, bool isShowPrgs, bool isShowError, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("type", type);
		args.Add("usns", new List<string>(usns));
		Request("CharacterInfo", args, onRecv, isShowPrgs, isShowError);
	}

	public void REQ_CharacterInfo(string type, string usn, bool isShowPrgs, bool isShowError, Action<int, JsonData> onRecv)
	{
		REQ_CharacterInfo(type, new List<string> { usn }, isShowPrgs, isShowError, onRecv);
	}

	/// <summary>
	/// Signs in the saved device account: {usn, auth_token, lobby_host, lobby_port, grade,
	/// is_first_user}. An unregistered device gets rcode 1000.
	/// </summary>
	public void REQ_Auth(Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("platform_id", UserAccount.accountID);
		args.Add("platform_type", UserAccount.accountTYPE);
		args.Add("platform", UserAccount.Platform);
		Request("Auth", args, onRecv, true);
	}

	/// <summary>
	/// Signs in a guest account from another device with its id and guest code; answers like
	/// REQ_Auth. A wrong code gets 1700, an unknown id 1000.
	/// </summary>
	public void REQ_Auth_GuestCode(string id, string code, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("platform_id", id);
		args.Add("platform_type", PLATFORM_ACCOUNT_TYPE.Guest.ToString());
		args.Add("platform", UserAccount.Platform);
		args.Add("guest_code", code);
		Request("Auth_GuestCode", args, onRecv, true);
	}

	/// <summary>
	/// Issues a guest code for the signed-in account: {guest_code, guest_code_time}.
	/// </summary>
	public void REQ_GuestCode(Action<int, JsonData> onRecv)
	{
		Request("GuestCode", new JsonData(), onRecv);
	}

	/// <summary>
	/// Registers the device; a guest's id is made by the server: {platform_id}.
	/// </summary>
	public void REQ_DeviceCreate(string platformId, string platformType, bool isLink, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("platform_id", platformId);
		args.Add("platform_type", platformType);
		args.Add("platform", UserAccount.Platform);
		args.Add("is_link", isLink);
		Request("DeviceCreate", args, onRecv, true);
	}

	/// <summary>
	/// The signed-in player: {account, character, allys, groups, inven_items}. 1100 when the account
	/// has no character yet.
	/// </summary>
	public void REQ_CharacterLogin(Action<int, JsonData> onRecv)
	{
		Request("CharacterLogin", new JsonData(), onRecv, true);
	}

	/// <summary>
	/// Sends an error report; nothing is read back.
	/// </summary>
	public void REQ_Log(string log)
	{
		JsonData args = new JsonData();
		args.Add("log", log);
		Request("Log", args, null);
	}

	/// <summary>
	/// Current stats of the hero and of the group's allies: {character:{stats}, allys:[{item_id, stats}]}.
	/// </summary>
	public void REQ_CharacterStats(PartyGroup group, Action<int, JsonData> onRecv)
	{
		List<string> itemIds = new List<string>();
		if (group != null)
		{
			foreach (CAlly member in group.Members)
			{
				if (member != null)
					itemIds.Add(member.Status.CHARID);
			}
		}
		JsonData args = new JsonData();
		args.Add("item_ids", itemIds);
		Request("CharacterStats", args, onRecv);
	}

	/// <summary>
	/// Saves the group as the account's party group in use: its number, team skill and members by
	/// slot ({idx, is_hero, id}, id the member's CHARID), as the character login sends them back.
	/// </summary>
	public void REQ_GroupUpdate(PartyGroup group, Action<int, JsonData> onRecv)
	{
		List<JsonData> monsters = new List<JsonData>();
		for (int i = 0; i < group.Members.Length; ++i)
		{
			CAlly member = group.Members[i];
			if (member == null)
				continue;
			JsonData one = new JsonData();
			one.Add("idx", i);
			one.Add("is_hero", member == PlayerHeros.Player);
			one.Add("id", member.Status.CHARID);
			monsters.Add(one);
		}
		JsonData args = new JsonData();
		args.Add("group_num", group.Index);
		args.Add("team_skill", group.team_skill_id);
		args.Add("monsters", monsters);
		Request("GroupUpdate", args, onRecv, true);
	}

	/// <summary>
	/// The events on now: a list of events with their banners and metadata.
	/// </summary>
	public void REQ_EventList(Action<int, JsonData> onRecv)
	{
		Request("EventList", new JsonData(), onRecv);
	}

	/// <summary>
	/// Attends the event today: {event_id, attend_id, cards}.
	/// </summary>
	public void REQ_EventAttend(string eventId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("event_id", eventId);
		Request("EventAttend", args, onRecv, true);
	}

	/// <summary>
	/// A page (from 1) of the mailbox: {page, pages, list}.
	/// </summary>
	public void REQ_MailList(int page, int limit, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("page", page);
		args.Add("limit", limit);
		Request("MailList", args, onRecv);
	}

	/// <summary>
	/// Takes one mail's contents: {items, account}.
	/// </summary>
	public void REQ_MailReceive(string mailId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("mail_id", mailId);
		Request("MailReceive", args, onRecv, true);
	}

	/// <summary>
	/// Takes a batch of mails from offset: {account, err_count, succ_count, items, offset (the next
	/// batch's), limit, total, receive_flag (more to take)}.
	/// </summary>
	public void REQ_MailReceiveAll(int offset, int limit, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("offset", offset);
		args.Add("limit", limit);
		Request("MailReceiveAll", args, onRecv);
	}

	/// <summary>
	/// Draws with a gacha ticket: {show_gachas} for allies, else {list}.
	/// </summary>
	public void REQ_GachaTicket(string gachaId, string productId, string collaboId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("gacha_id", gachaId);
		args.Add("product_id", productId);
		args.Add("collabo_id", collaboId);
		Request("GachaTicket", args, onRecv, true);
	}

	/// <summary>
	/// The step-up gachas' current steps.
	/// </summary>
	public void REQ_ShopGachaStep(Action<int, JsonData> onRecv)
	{
		Request("ShopGachaStep", new JsonData(), onRecv);
	}

	/// <summary>
	/// A draw of the gacha's product (GachaProductData), paid in its CostType: {account, list (the items
	/// drawn), show_gachas ([{id}], the allies drawn)}.
	/// </summary>
	public void REQ_ShopGacha(string gachaId, string productId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("gacha_id", gachaId);
		args.Add("product_id", productId);
		Request("ShopGacha", args, onRecv, true, true);
	}

	/// <summary>
	/// The shop's category: [{category_id, list, next_renew_time, next_renew_step}].
	/// </summary>
	public void REQ_ShopList(string categoryId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("category_id", categoryId);
		Request("ShopList", args, onRecv, true);
	}

	/// <summary>
	/// New stock for the shop, paid in crystals by its renew step: {account, products: {list,
	/// next_renew_time, next_renew_step}}.
	/// </summary>
	public void REQ_ShopRenew(string categoryId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("category_id", categoryId);
		Request("ShopRenew", args, onRecv, true, true);
	}

	/// <summary>
	/// Buys a row of the store ("Gold", "ItemShop", "FriendShop", "EliteShop"; productIdx is the row of an
	/// item shop): {account, items, quantity (what is left of the row)}.
	/// </summary>
	public void REQ_ShopBuy(string storeType, string productId, int productIdx, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("store_type", storeType);
		args.Add("product_id", productId);
		args.Add("product_idx", productIdx);
		Request("ShopBuy", args, onRecv, true, true);
	}

	/// <summary>
	/// Whether the cash product may be bought now; only the rcode is read.
	/// </summary>
	public void REQ_BillingCheck(string cashId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("cash_id", cashId);
		Request("BillingCheck", args, onRecv, true, true);
	}

	/// <summary>
	/// A payment code for the next store purchase, sent with it as its developer payload: {payment_code}.
	/// </summary>
	public void REQ_BillingPayload(Action<int, JsonData> onRecv)
	{
		Request("BillingPayload", new JsonData(), onRecv, true);
	}

	/// <summary>
	/// Hands the store's receipt of a purchase to the server, which checks it and grants the goods:
	/// {is_send_mail, items, list, account}.
	/// </summary>
	public void REQ_Billing(string cashId, string payload, string receiptJson, string signature, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("cash_id", cashId);
		args.Add("payload", payload);
		args.Add("receipt", receiptJson);
		args.Add("signature", signature);
		Request("Billing", args, onRecv, true);
	}

	/// <summary>
	/// A purchase without the store: {account, items, list}.
	/// </summary>
	public void REQ_BillingTest(string cashId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("cash_id", cashId);
		Request("BillingTest", args, onRecv, true);
	}

	/// <summary>
	/// Makes the trade (TradeData): {delete_items (the materials given), items (the one taken)}.
	/// </summary>
	public void REQ_ItemExchange(string tradeId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("trade_id", tradeId);
		Request("ItemExchange", args, onRecv, true, true);
	}

	/// <summary>
	/// Collects what the lobby NPC made: {produce_count, new_material}.
	/// </summary>
	public void REQ_LobbyReceiveItem(string produceId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("produce_id", produceId);
		Request("LobbyReceiveItem", args, onRecv, true);
	}

	/// <summary>
	/// The scenes of a chapter ("Event" for the event scenes): [{id, is_active, is_completed}].
	/// </summary>
	public void REQ_QuestChapterList(string chapterId, Action<int, JsonData> onRecv, bool isShowPrgs)
	{
		JsonData args = new JsonData();
		args.Add("chapter_id", chapterId);
		Request("QuestChapterList", args, onRecv, isShowPrgs);
	}

	/// <summary>
	/// The quests of a scene: [{quest_id, status, is_new, is_completed, success_count, ...}].
	/// </summary>
	public void REQ_QuestList(string sceneId, Action<int, JsonData> onRecv, bool isShowPrgs)
	{
		JsonData args = new JsonData();
		args.Add("scene_id", sceneId);
		Request("QuestList", args, onRecv, isShowPrgs);
	}

	/// <summary>
	/// {quest, delete_items:[{item_id, amount}]}: the entry cost taken from the bag.
	/// </summary>
	public void REQ_QuestStart(string questId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("quest_id", questId);
		Request("QuestStart", args, onRecv, true);
	}

	/// <summary>
	/// Marks a new quest as seen.
	/// </summary>
	public void REQ_QuestConfirm(string questId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("quest_id", questId);
		Request("QuestConfirm", args, onRecv);
	}

	/// <summary>
	/// One step of an objective done (its type, sub type and target id).
	/// </summary>
	public void REQ_QuestUpdate(string questId, string objType, string objSubType, string objId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("quest_id", questId);
		args.Add("type", objType);
		args.Add("sub_type", objSubType);
		args.Add("id", objId);
		Request("QuestUpdate", args, onRecv);
	}

	/// <summary>
	/// {account, quest, new_items?, mail_items?}.
	/// </summary>
	public void REQ_QuestComplete(string questId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("quest_id", questId);
		Request("QuestComplete", args, onRecv, true);
	}

	/// <summary>
	/// {account, quest}.
	/// </summary>
	public void REQ_QuestGiveUp(string questId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("quest_id", questId);
		Request("QuestGiveUp", args, onRecv, true);
	}

	/// <summary>
	/// Enters an open field with the chosen bag: {free_field_id, bag_id, delete_items:[{item_id, amount}]},
	/// the rune cost taken from the bag.
	/// </summary>
	public void REQ_FreeFieldStart(string fieldId, string bagId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("free_field_id", fieldId);
		args.Add("bag_id", bagId);
		Request("FreeFieldStart", args, onRecv, true);
	}

	/// <summary>
	/// Leaves the open field with what its bag gathered: {account:{gold, elite_point}, inven_items:[…], mail_items:[{type,
	/// id, amount}]}, what did not fit the bag going to the mailbox.
	/// </summary>
	public void REQ_FreeFieldInvenRecv(Action<int, JsonData> onRecv)
	{
		Request("FreeFieldInvenRecv", new JsonData(), onRecv, true);
	}

	/// <summary>
	/// Enlarges the open field's bag by its extension, for its price in gold: {account:{gold}, slot_count}.
	/// </summary>
	public void REQ_FreeFieldBagExpand(Action<int, JsonData> onRecv)
	{
		Request("FreeFieldBagExpand", new JsonData(), onRecv, true);
	}

	/// <summary>
	/// Locks or unlocks a bag item; type is "Material", "Weapon", "Armor" or "Accessory". Only the
	/// rcode is read.
	/// </summary>
	public void REQ_ItemLock(string type, string uid, bool isLock, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("item_type", type);
		args.Add("item_id", uid);
		args.Add("is_lock", isLock);
		Request("ItemLock", args, onRecv, true);
	}

	/// <summary>
	/// Puts the item on the actor (by its CHARID) in the item's slot, or takes it off. Only the rcode
	/// is read; the client changes its own state.
	/// </summary>
	public void REQ_ItemChange(CAlly actor, EquipInvenItem item, bool isEquip, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("char_id", actor.Status.CHARID);
		args.Add("item_id", item.UID);
		args.Add("item_type", InvenItem.GetType(item));
		args.Add("slot", CAlly.GetEquipSlot(item).ToString());
		args.Add("is_equip", isEquip);
		Request("ItemChange", args, onRecv, true);
	}

	/// <summary>
	/// Sells count of each bag item (uids and counts pair up): {account, delete_items}.
	/// </summary>
	public void REQ_ItemSell(List<string> uids, List<int> counts, Action<int, JsonData> onRecv)
	{
		List<JsonData> items = new List<JsonData>();
		for (int i = 0; i < uids.Count; ++i)
		{
			JsonData one = new JsonData();
			one.Add("item_id", uids[i]);
			one.Add("count", counts[i]);
			items.Add(one);
		}
		JsonData args = new JsonData();
		args.Add("items", items);
		Request("ItemSell", args, onRecv, true, true);
	}

	/// <summary>
	/// Enlarges the bag of that type ("Weapon", "Armor" or "Material") by its next step, for
	/// crystals: {account}.
	/// </summary>
	public void REQ_InvenExpand(string type, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("type", type);
		Request("InvenExpand", args, onRecv, true, true);
	}

	/// <summary>
	/// An ally's stats as the book shows them: {stats}.
	/// </summary>
	public void REQ_BookAlly(string allyId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("ally_id", allyId);
		Request("BookAlly", args, onRecv, true);
	}

	/// <summary>
	/// Reinforces the item for gold and material: {account, delete_items, item} (its new level and
	/// quality).
	/// </summary>
	public void REQ_ItemReinforce(EquipInvenItem item, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("item_id", item.UID);
		Request("ItemReinforce", args, onRecv, true, true);
	}

	/// <summary>
	/// Raises the mastery of the owner's skill in slot index: {account, delete_items, character}
	/// for the hero, {…, ally} for an ally.
	/// </summary>
	public void REQ_SkillUpgradeMastery(CAlly owner, string activationType, string index, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("char_id", owner.Status.CHARID);
		args.Add("activation_type", activationType);
		args.Add("index", index);
		Request("SkillUpgradeMastery", args, onRecv, true, true);
	}

	/// <summary>
	/// Raises the mastery of the team skill: {account, delete_items, character}.
	/// </summary>
	public void REQ_SkillupgradeMasteryTeam(string teamSkillId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("team_skill_id", teamSkillId);
		Request("SkillUpgradeMasteryTeam", args, onRecv, true, true);
	}

	/// <summary>
	/// Reinforces the owner's skill in slot index to its next level, its mastery full:
	/// {character} for the hero, {ally} for an ally.
	/// </summary>
	public void REQ_SkillUpgrade(CAlly owner, string index, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("char_id", owner.Status.CHARID);
		args.Add("index", index);
		Request("SkillUpgrade", args, onRecv, true, true);
	}

	/// <summary>
	/// Reinforces the team skill to its next level, its mastery full: {character}.
	/// </summary>
	public void REQ_SkillUpgradeTeam(string teamSkillId, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("team_skill_id", teamSkillId);
		Request("SkillUpgradeTeam", args, onRecv, true, true);
	}

	/// <summary>
	/// Evolves the hero or ally to the next grade for its soulstones and gold:
	/// {account, delete_items, grade}.
	/// </summary>
	public void REQ_AllyEvolution(CAlly actor, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("char_id", actor.Status.CHARID);
		Request("AllyEvolution", args, onRecv, true, true);
	}

	/// <summary>
	/// isShowPrgs keeps the wait indicator up until the reply; isShowError shows a failed rcode in
	/// the error box before the callback runs.
	/// </summary>
	void Request(string name, JsonData args, Action<int, JsonData> onRecv, bool isShowPrgs = false, bool isShowError = false)
	{
		args.Add("usn", UserAccount.USN);
		args.Add("auth_token", UserAccount.AuthToken);
		StartCoroutine(Requesting(name, args, onRecv, isShowPrgs, isShowError));
	}

	IEnumerator Requesting(string name, JsonData args, Action<int, JsonData> onRecv, bool isShowPrgs, bool isShowError)
	{
		if (isShowPrgs)
		{
			// One indicator for all the requests it is up for.
			if (m_PrgsCount++ == 0)
				WaitPrgs.show(false, false);
		}

		WWW www = new WWW(BaseURL + "/" + name, Encoding.UTF8.GetBytes(args.ToString()));
		yield return www;

		if (isShowPrgs)
		{
			if (--m_PrgsCount == 0)
				WaitPrgs.hide();
		}

		int rcode = NETWORK_ERROR;
		JsonData data = null;
		if (string.IsNullOrEmpty(www.error))
		{
			JsonData reply = JSON.Parse(www.text);
			rcode = reply.GetInt("rcode");
			data = reply.GetObject("data");
		}
		else
		{
			A2X.LogError(name + " : " + www.error);
		}

		if (isShowError && rcode != 0)
			ClientNet.popErrorMsgBox(rcode);

		if (onRecv != null)
			onRecv(rcode, data);
	}
}
