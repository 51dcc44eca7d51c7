/*
 * Shows the player's mailbox as a popup and lets the player take rewards from one mail or from all
 * of them. The static Pop starts a coroutine that pages through the server's mail list into the
 * shared static m_List, then opens or refreshes one reused popup whose list view reads that list
 * through OnGetItemCount and OnUpdateItem. Receiving one mail removes it once the server accepts
 * it, then sends the reward to a gacha draw, a character result or the generic reward popups.
 * Receive-all asks for batches at server-given offsets until the server signals it is done, adds
 * up the results, shows one reward popup and reloads the list through Pop. Inst is set in Awake
 * and cleared in OnDestroy, and OnDestroy also clears the new-mail red dot and may start the equip
 * tutorial.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PostMsg = PopPost.PostMsg;
using MsgItem = PopPost.PostMsg.PostMsgItem;
using fastJSON;


using Random = UnityEngine.Random;

/// <summary>
/// The mail data is held in static fields so the static Pop can fill it before any popup instance
/// exists, and an instance shown later reads the same list.
/// </summary>
public class PopPost : A2X_PopupBase
{
    /// <summary>
    /// Points to the one live mailbox popup. GetAllMailList tests it for null to decide whether to
    /// build a popup from the prefab or to refresh the existing one.
    /// </summary>
    static PopPost Inst = null;

	/// <summary>
	/// One mail entry. FillObject fills its fields by name from one element of a reply's "list"
	/// array, and MetaData is filled separately. Rows hand it to PostSlot.setData, and OnClickRecv
	/// sends its id to the server.
	/// </summary>
	public class PostMsg
    {
		/// <summary>
		/// Sent to REQ_MailReceive to pick the mail. Removing the entry from m_List afterwards
		/// matches by reference, because PostMsg does not override Equals in the code here.
		/// </summary>
		public string id;
        public string type;
        public string sub_type;
        public string desc;
		public string goods_type;
        public MsgItem item;
        public int gold;
        public int crystal;
        public int friend_point;
        public int elite_point;
		public string limited_time;
		public bool is_new;

		public JsonData MetaData = null;

		/// <summary>
		/// Reward details nested in a mail: amount, quality, id and item type.
		/// </summary>
		public class PostMsgItem
        {
			public int amount;
			public string quality;
			public string id;
            public string item_type;
		}
    }
    /// <summary>
    /// Shared by every instance and kept when a popup is destroyed. GetAllMailList clears and fills
    /// it, the list view reads it through the two callbacks, and OnClickRecv removes received
    /// entries from it.
    /// </summary>
    static List<PostMsg> m_List = new List<PostMsg>();

    /// <summary>
    /// The list view set on the prefab. Awake attaches the count and row callbacks to it before
    /// calling Init.
    /// </summary>
    public CUIListView m_ListView;
    /// <summary>
    /// Batch size used both for mail list pages and for receive-all batches, so each request covers
    /// up to 10 mails.
    /// </summary>
    static int m_limit = 10;
    
    
    /// <summary>
    /// Lets Test be run from the component's context menu in the Unity editor. It feeds prepared
    /// receive-all replies straight into the result step with no network request.
    /// </summary>
    [ContextMenu("Test")]
    public void Test()
    {
        // These 22 replies run through RecvAll(List) as follows: err_count adds up to 204 and
        // succ_count to 16 (220 mails in 22 batches of 10), and the five item entries come from
        // the four replies that carry items. The account state is taken from the last reply.
        List<JsonData> tes = new List<JsonData>();

        // Each reply holds the account state after its batch, the error and success counts, the
        // received items, the next offset, the limit, the total and receive_flag. The result step
        // reads only the counts, the items and the last account.
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":10,\"limit\":10,\"total\":239,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":20,\"limit\":10,\"total\":239,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":30,\"limit\":10,\"total\":239,\"receive_flag\":true}"));
        // The offsets in these replies grow by err_count, for example from 30 to 38 when 8 mails
        // fail and 2 are received, because received mail leaves the box and no longer takes up a
        // position.
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":8,\"succ_count\":2,\"items\":[{\"item_id\":\"5850a91af3670fd00dfb2621\",\"id\":\"rune_scroll_02\",\"type\":\"Material\",\"count\":740,\"is_lock\":false,\"created\":1481681178935},{\"item_id\":\"5850a91af3670fd00dfb2620\",\"id\":\"rune_scroll_01\",\"type\":\"Material\",\"count\":926,\"is_lock\":false,\"created\":1481681178920}],\"offset\":38,\"limit\":10,\"total\":239,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":9,\"succ_count\":1,\"items\":[{\"item_id\":\"5850a91af3670fd00dfb2620\",\"id\":\"rune_scroll_01\",\"type\":\"Material\",\"count\":927,\"is_lock\":false,\"created\":1481681178920}],\"offset\":47,\"limit\":10,\"total\":237,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":9,\"succ_count\":1,\"items\":[{\"item_id\":\"5850a7abf3670fd00dfb2456\",\"id\":\"event_rune\",\"type\":\"Material\",\"count\":599,\"is_lock\":false,\"created\":1481680811233}],\"offset\":56,\"limit\":10,\"total\":236,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":66,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":76,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":86,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":96,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":106,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":116,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":126,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":136,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100080,\"elite_point\":100546,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":146,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":441134,\"cash_crystal\":0,\"free_crystal\":99580,\"friend_point\":100100,\"elite_point\":100629,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":3,\"succ_count\":7,\"items\":[{\"item_id\":\"5850a7abf3670fd00dfb2456\",\"id\":\"event_rune\",\"type\":\"Material\",\"count\":613,\"is_lock\":false,\"created\":1481680811233}],\"offset\":149,\"limit\":10,\"total\":235,\"receive_flag\":true}"));
        // This reply has no items, yet it reports 5 successes, and its gold and free crystal are
        // higher than in earlier replies. Currency-only receipts appear only in the account block,
        // and that is what the account comparison in RecvAll(List) relies on.
        tes.Add(JSON.Parse("{\"account\":{\"gold\":445134,\"cash_crystal\":0,\"free_crystal\":99595,\"friend_point\":100100,\"elite_point\":100629,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":5,\"succ_count\":5,\"items\":[],\"offset\":154,\"limit\":10,\"total\":228,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":445134,\"cash_crystal\":0,\"free_crystal\":99595,\"friend_point\":100100,\"elite_point\":100629,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":164,\"limit\":10,\"total\":223,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":445134,\"cash_crystal\":0,\"free_crystal\":99595,\"friend_point\":100100,\"elite_point\":100629,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":174,\"limit\":10,\"total\":223,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":445134,\"cash_crystal\":0,\"free_crystal\":99595,\"friend_point\":100100,\"elite_point\":100629,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":184,\"limit\":10,\"total\":223,\"receive_flag\":true}"));
        tes.Add(JSON.Parse("{\"account\":{\"gold\":445134,\"cash_crystal\":0,\"free_crystal\":99595,\"friend_point\":100100,\"elite_point\":100629,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":194,\"limit\":10,\"total\":223,\"receive_flag\":true}"));
        // The last reply, whose account becomes the final state. Its receive_flag is still true,
        // but RecvAll(List) does not read that flag and only the gathering loop stops on it.
        tes.Add(JSON.Parse("{\"account\":{\"gold\":445134,\"cash_crystal\":0,\"free_crystal\":99595,\"friend_point\":100100,\"elite_point\":100629,\"gachas\":[{\"gacha_type\":\"FourGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeTicketAlly\",\"count\":2996},{\"gacha_type\":\"FreeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FourGradeTicketArmor\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketAlly\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketAlly\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketWeapon\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketWeapon\",\"count\":2997},{\"gacha_type\":\"FreeRareTicketArmor\",\"count\":2997},{\"gacha_type\":\"ThreeGradeTicketArmor\",\"count\":2997}]},\"err_count\":10,\"succ_count\":0,\"items\":[],\"offset\":204,\"limit\":10,\"total\":223,\"receive_flag\":true}"));

        // Needs this component to be active, because the coroutine runs on this popup.
        StartCoroutine(RecvAll(tes));
    }

    /// <summary>
    /// Static entry point for opening the mailbox. With checkEmpty true and no mail, a message box
    /// opens in place of the mailbox. ocRecv gets whichever GameObject was opened.
    /// </summary>
    public static void Pop(bool checkEmpty = true, Action<GameObject> ocRecv = null)
    {
        // The coroutine runs on the UIRoot component rather than on a PopPost, because no mailbox
        // may exist yet. It therefore keeps running even if a mailbox is destroyed while pages
        // load.
        NGUIScene.GetUIRoot().GetComponent<UIRoot>().StartCoroutine(GetAllMailList(ocRecv, checkEmpty));
    }

    /// <summary>
    /// ocRecv is called only after every page has loaded. If a page fails, it is not called and
    /// m_List keeps the pages read so far.
    /// </summary>
    static IEnumerator GetAllMailList(Action<GameObject> ocRecv, bool checkEmpty)
    {
        // The wait indicator stays up across all page requests. Both exits below, the failed page
        // and the normal end, hide it.
        WaitPrgs.show();
        // Captured by the callback closure and advanced there, so each new request in the loop
        // asks for the next page.
        var page = 1;
        // The list is static and shared by every instance, so it is cleared before the first page
        // to keep mail from an earlier Pop from showing up twice.
        m_List.Clear();
        // Set only by a successful reply. The failure branch leaves the coroutine before lastRecv
        // is read, so the paging check below sees a filled value.
        JsonData lastRecv = null;
        while (true)
        {
            // These flags are declared inside the loop, so every request's callback writes its own
            // fresh pair and cannot be confused with an earlier request.
            var isRecv = false;
            var failed = false;
            // The page number starts at 1, and m_limit (10) mails are asked for per page. For
            // example, 23 mails across pages of 10 come back as three pages, and the loop leaves
            // after the third.
            ClientNet.webServer.REQ_MailList(page, m_limit, (rcode, data) =>
            {
                // A nonzero rcode counts as failure. The page is not advanced and nothing is added
                // from this reply.
                if (rcode != 0)
                {
                    failed = true;
                    isRecv = true;
                    return;
                }
                ++page;
                // The mails on this page. Their order is kept in m_List and therefore in the rows.
                var arr = data.GetArray("list");
                for (int i = 0; i < arr.Count; ++i)
                {
                    var obj = (JsonData)arr[i];
                    var pmsg = new PostMsg();
                    // The "metadata" object is taken out before FillObject runs. PostMsg keeps it
                    // in a JsonData field and does not fill it from the matching member name.
                    pmsg.MetaData = obj.GetObject("metadata");
                    // Copies the remaining fields of the element into pmsg by matching member
                    // names.
                    obj.FillObject(pmsg);
                    m_List.Add(pmsg);
                }
                // lastRecv is stored before isRecv is set, so the waiting loop sees this reply as
                // soon as it wakes.
                lastRecv = data;
                isRecv = true;
            });
            // The coroutine yields a frame at a time until the callback sets isRecv. A reply with
            // a nonzero rcode sets it along with failed, and the run then stops with WaitPrgs
            // hidden.
            while (!isRecv)
                yield return null;
            // After a failure no popup opens, ocRecv is not called and m_List keeps only the pages
            // already read.
            if (failed)
            {
                WaitPrgs.hide();
                yield break;
            }

            // Paging stops once the reply's "page" reaches "pages". The page counter is advanced
            // inside the callback, so it only moves on after a successful reply.
            if (lastRecv.GetInt("page") >= lastRecv.GetInt("pages"))
                break;
        }

        // With checkEmpty false (the call made after receive-all), an empty list still opens or
        // refreshes the popup, so the callback can close it.
        if (checkEmpty && m_List.Count == 0)
        {
            // A message box with an empty title and the no-mail text. Here ocRecv receives the
            // message box's object, not a PopPost, so a callback that looks for PopPost must call
            // Pop with checkEmpty false, as RecvAll does.
            var pp = PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_NoMail"), "MT_OK", null, null);
            if (ocRecv != null) ocRecv.Invoke(pp.gameObject);
        }
        else
        {
            // A single popup is reused. Awake sets Inst and OnDestroy clears it, so a destroyed
            // popup is rebuilt from the prefab on the next Pop.
            if (Inst == null)
            {
                // Builds the popup from the prefab path. Awake on the new popup attaches the list
                // view callbacks.
                Inst = A2X_UI_Base.AddUI<PopPost>("Prefabs/In_Asset/NGUI/Lobby/PopPost");
                // Only a newly built popup gets its panel depth raised. A popup that is reused
                // keeps its current depth.
                UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, Inst.gameObject, 1, true);
            }
            // SetData runs on every Pop, so a popup that is already open picks up the refilled
            // m_List.
            Inst.SetData();
            // SetData has already reset the list view, so the callback sees the popup showing the
            // new m_List.
            if (ocRecv != null) ocRecv.Invoke(Inst.gameObject);
        }

        WaitPrgs.hide();
    }

    /// <summary>
    /// Sets Inst and wires the list view so that its rows come from the static m_List.
    /// </summary>
    void Awake()
    {
        // The most recently awakened popup becomes the one Pop refreshes.
        Inst = this;
        // These handlers must be attached before Init, because the list view asks for its count
        // and rows through them.
        m_ListView.OnGetItemCount += OnGetItemCount;
        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.Init();
    }

    /// <summary>
    /// Runs when the mailbox closes. It clears Inst and then handles the follow-up work: the equip
    /// tutorial and the new-mail red dot.
    /// </summary>
    protected override void OnDestroy()
    {
        // Inst is cleared before the base teardown, so a Pop that runs during destruction builds a
        // new popup and does not touch this one.
        Inst = null;
        base.OnDestroy();
        // If another item-get popup is still open, the equip tutorial waits for that popup's close
        // event, once. Otherwise it starts straight away.
        if (RedDotMgr.IsCanEquipTutorial() && !TutorialManager.isCompleteEventTutorial("equipItem"))
        {
            PopItemGetList itp = null;
            // Looks for an item-get popup that is still open, for example one opened by a reward
            // receipt from this mailbox.
            itp = UI_Utill.GetA2XComponent<PopItemGetList>();
            if (itp == null)
            {
                TutorialManager.TutorialStart("equipItem", true);
            }
            else
            {
                // The listener is registered with the static event manager, so it outlives this
                // destroyed popup. Its body uses only static calls and does not touch this
                // instance.
                EventManager.addEventListener("PopItemGetList_Close", (e) => {
                    EventManager.removeEventListener(e);
                    TutorialManager.TutorialStart("equipItem", true);
                },null);
            }
        }

        // Closing the mailbox counts as having seen new mail, so the red dot on the menu is
        // cleared here.
        RedDotMgr.SetNewMailRecv(false);
        // The red dot state is recomputed on the menu popup found from the UI root, so the menu
        // badge matches the cleared flag.
        RedDotMgr.UpdateRedDot(UI_Utill.GetComponentFromRoot<PopMenu>());
    }

    /// <summary>
    /// Called after every fill of m_List. The list view does not watch the list, so Reset makes it
    /// read the count and rows again, and RefreshInitPanelPos resets its panel position.
    /// </summary>
    public void SetData()
    {
        m_ListView.Reset();
        m_ListView.RefreshInitPanelPos();
    }

    /// <summary>
    /// Called by the list view for each row it shows, with the row index and the row object.
    /// </summary>
    public void OnUpdateItem(int index, GameObject go)
    {
        // The slot component may sit anywhere under the row object, so it is searched for
        // recursively.
        PostSlot slot = UI_Utill.GetComponentRecursively<PostSlot>(go);

        // The index comes from the list view and is valid only while OnGetItemCount matches
        // m_List.Count. Any change to the list needs a Refresh or a Reset.
        PostMsg noti = m_List[index];

        // OnClickRecv later reads this slot's m_noti to learn which mail the clicked button
        // belongs to.
        slot.setData(noti);
    }

    /// <summary>
    /// Tells the list view how many rows exist. It is read on Reset and Refresh, so it reflects
    /// m_List only at those moments.
    /// </summary>
    public int OnGetItemCount()
    {
        return m_List.Count;
    }

    /// <summary>
    /// Writes the text of the clicked button's label to the log. It relies on UIButton.current, so
    /// it only works when called from an NGUI button click.
    /// </summary>
    public void OnClickBtn()
    {
        UILabel lb = UI_Utill.GetComponentRecursively<UILabel>(UIButton.current.gameObject);
        A2X.Log("Click " + lb.text);
    }

    /// <summary>
    /// Receive button handler for one mail row. It asks the server for that mail and, on success,
    /// shows the reward through one of three result paths.
    /// </summary>
    public void OnClickRecv()
    {
        // Climbs from the clicked button up to the PostSlot that owns it.
        var slot = UI_Utill.GetComponentToParent<PostSlot>(UIButton.current.gameObject);
        ClientNet.webServer.REQ_MailReceive(slot.m_noti.id, (rcode, data) =>
        {
            if (rcode != 0)
                return;
            // The mail is removed only after the server accepts it. A failed reply leaves the slot
            // in the list so it can be tried again.
            m_List.Remove(slot.m_noti);
            // The list is refreshed before any reward popup opens, so the received mail is already
            // gone from the mailbox behind the result.
            m_ListView.Refresh(false);
            
            #region Load Result for new system
            // Can hold entries of mixed types, such as InvenItem or CAlly, built from the reply's
            // "items" array. The branches below test the type of the first entry.
            var itmList = new List<object>();
            InvenItem recvItm = null;
            // Only the first parsed entry picks the result path. A gacha ticket opens a draw, an
            // ally opens the character result, and anything else goes through the generic mail
            // popup.
            PopItemGetList.MakeItemList(data, "items", ref itmList);
            if (itmList.Count > 0 && itmList[0] is InvenItem)
                recvItm = itmList[0] as InvenItem;

            // A ticket is not handed over as an item. It is spent at once in a draw through
            // OnGachaRecv.
            if (recvItm != null && recvItm.GetStaticInfo().Type == "GachaTicket")
                OnGachaRecv(recvItm);
            else if (itmList.Count > 0 && itmList[0] is CAlly)
            {
                var _ally = itmList[0] as CAlly;
                // The ally is added to the player's list before its result popup opens.
                PlayerAllyCharacterList.Add(_ally, true);
                // The result popup is parented to this mailbox and has no follow-up action when it
                // closes.
                var ppCharGachaResult = PopCharGachaResult.Pop(_ally.Status.ID, delegate
                {
                }, base.gameObject);
                // Fades the result popup in from alpha 0 to 1 over 0.4 seconds with an ease-in
                // curve.
                UI_Tweener.TweenAlpha(ppCharGachaResult.gameObject, 0.4f, 0f, 1f, null, UITweener.Method.EaseIn);
            }
            else
            {
                #region Old Code
                // Gold is saved before the popups apply the reward, so the difference after them
                // is exactly what this mail gave.
                var save = PlayerHeros.Gold;
                // Opens the per-mail reward popup over this mailbox, using the receive reply.
                var ppRecv = PopMailGet.Pop(data, gameObject);
                // Applies the reward from the reply and returns how many rewards it holds. For
                // example, 1 shows only this popup, while 3 also opens the item list.
                int cnt = ppRecv.SetDataAndRecv(data);
                // The item list popup is only added when the mail holds more than one reward.
                if (cnt > 1)
                {
                    var pp = PopItemGetList.pop(LM.Tr("KEY_Recv"), gameObject);
                    pp.SetDataAndRecv(data);
                }

                //골드 변화 추적
                int query = PlayerHeros.Gold - save;
                // Only a gain is reported. For example, gold of 441134 saved before and 445134
                // after gives 4000; a zero or negative difference sends nothing.
                if (query > 0)
                    AnalyticsTJ.TrackEvent("GoldEarn", "Post", null, query);
                #endregion
            }
            #endregion
        });
    }

    /// <summary>
    /// Spends a received gacha ticket. It maps the ticket id to a gacha product, uses the ticket on
    /// the server, runs the shop gacha step, then shows the draw result followed by the item list.
    /// </summary>
    void OnGachaRecv(InvenItem recvItm)
    {
        GachaProductInfo ginfo = null;
        // Ally and weapon ticket ids, each mapped to a category and grade pair: Free, Rare,
        // ThreeGrade or FourGrade.
        if (recvItm != null && recvItm.Id == "ticket_free_ally_gacha")
            ginfo = GachaProductData.GetData("Ally", "Free");
        else if (recvItm != null && recvItm.Id == "ticket_rare_ally_gacha")
            ginfo = GachaProductData.GetData("Ally", "Rare");
        else if (recvItm != null && recvItm.Id == "ticket_3star_ally_gacha")
            ginfo = GachaProductData.GetData("Ally", "ThreeGrade");
        else if (recvItm != null && recvItm.Id == "ticket_4star_ally_gacha")
            ginfo = GachaProductData.GetData("Ally", "FourGrade");
        else if (recvItm != null && recvItm.Id == "ticket_free_weapon_gacha")
            ginfo = GachaProductData.GetData("Weapon", "Free");
        else if (recvItm != null && recvItm.Id == "ticket_rare_weapon_gacha")
            ginfo = GachaProductData.GetData("Weapon", "Rare");
        else if (recvItm != null && recvItm.Id == "ticket_3star_weapon_gacha")
            ginfo = GachaProductData.GetData("Weapon", "ThreeGrade");
        else if (recvItm != null && recvItm.Id == "ticket_4star_weapon_gacha")
            ginfo = GachaProductData.GetData("Weapon", "FourGrade");

        // The armor checks start a fresh if chain. An unmatched id falls through every branch,
        // leaves ginfo null, and ginfo.GachaId is read below.
        if (recvItm != null && recvItm.Id == "ticket_free_armor_gacha")
            ginfo = GachaProductData.GetData("Armor", "Free");
        else if (recvItm != null && recvItm.Id == "ticket_rare_armor_gacha")
            ginfo = GachaProductData.GetData("Armor", "Rare");
        else if (recvItm != null && recvItm.Id == "ticket_3star_armor_gacha")
            ginfo = GachaProductData.GetData("Armor", "ThreeGrade");
        else if (recvItm != null && recvItm.Id == "ticket_4star_armor_gacha")
            ginfo = GachaProductData.GetData("Armor", "FourGrade");
        // Sent with the ticket request. It stays empty unless a collabo event id is found below.
        var evtGachaID = string.Empty;
        // Collabo gachas need the id of the current event, which is taken from the "CollaboGacha"
        // event metadata. For every other gacha it stays an empty string.
        if (ginfo.GachaId == "Collabo")
        {
            // Looks up the collabo event's info. If the event, its metadata or the "CollaboId" key
            // is missing, the id stays empty.
            GameEventInfo info = GameEventManager.GetEventInfo("CollaboGacha", true);
            if (info != null && info.MetaData != null && info.MetaData.ContainsKey("CollaboId"))
                evtGachaID = info.MetaData.GetString("CollaboId");
        }
        // Uses the ticket on the server for this gacha and product, with the collabo id when there
        // is one.
        ClientNet.webServer.REQ_GachaTicket(ginfo.GachaId, ginfo.Id, evtGachaID, (rcode, data) =>
        {
            if (rcode != 0) return;
            // Finds the local ticket entry that matches this gacha. If there is no such entry, no
            // local count changes.
            var t_gInfo = PlayerHeros.Account.GetTicketGachaInfo(ginfo.GachaId, ginfo.Id);
            if (t_gInfo != null)
            {
                // The local ticket count is lowered by one to match the server, and it is clamped
                // at zero so the display never goes negative.
                t_gInfo.count -= 1;
                if (t_gInfo.count < 0) t_gInfo.count = 0;
            }
            // This request runs only after the ticket reply succeeds, which keeps the order ticket
            // then step. If it fails, the local ticket count has already been lowered and no
            // result is shown.
            ClientNet.webServer.REQ_ShopGachaStep((rcode1, data1) =>
            {
                if (rcode1 != 0) return;

                List<object> itmList = new List<object>();

                // Ally draws read character ids from "show_gachas" in the ticket reply (data, not
                // data1). Other draws build item entries from "list" in that same reply.
                if (ginfo.GachaId == "Ally")
                {
                    // Each element is one drawn character, and only its "id" string is kept.
                    JsonData shGachaList = data.GetArray("show_gachas");
                    for (int i = 0; i < shGachaList.Count; i++)
                    {
                        JsonData obj = shGachaList[i] as JsonData;
                        itmList.Add(obj.GetString("id"));
                    }
                }
                else
                    PopItemGetList.MakeItemList(data, "list", ref itmList);

                // The result popup opens after a short delay. The first entry is cast to a string
                // for allies and to EquipInvenItem otherwise, so the reply shapes have to match
                // these casts.
                DelayedCall.delayCall(0.1f, delegate
                {
                    // The same GachaId test as above chooses the popup, so the entry types match
                    // what was collected.
                    if (ginfo.GachaId == "Ally")
                    {
                        // The first drawn character's id picks the character shown. Closing the
                        // result opens the item list built from the whole ticket reply.
                        var ppCharGachaResult = PopCharGachaResult.Pop(itmList[0] as string, delegate
                        {
                            PopItemGetList pop = PopItemGetList.pop(LM.Tr("KEY_Recv"), gameObject);
                            pop.SetDataAndRecv(data);
                        }, base.gameObject);
                        UI_Tweener.TweenAlpha(ppCharGachaResult.gameObject, 0.4f, 0f, 1f, null, UITweener.Method.EaseIn);
                    }
                    else
                    {
                        // The first item entry and the gacha id drive the item result popup.
                        // Closing it opens the item list with the ticket reply, the same as the
                        // ally path.
                        var ppItemGachaResult = PopItemGachaResult.Pop(itmList[0] as EquipInvenItem, ginfo.GachaId, delegate
                        {
                            PopItemGetList pop = PopItemGetList.pop(LM.Tr("KEY_Recv"), gameObject);
                            pop.SetDataAndRecv(data);
                        }, base.gameObject);
                        // Same fade-in as the ally result: alpha 0 to 1 over 0.4 seconds.
                        UI_Tweener.TweenAlpha(ppItemGachaResult.gameObject, 0.4f, 0f, 1f, null, UITweener.Method.EaseIn);
                    }
                });
            });
        });
    }

    /// <summary>
    /// Receive-all button handler. The coroutine runs on this popup, so destroying the popup stops
    /// it.
    /// </summary>
    public void OnClickRecvAll()
    {
        StartCoroutine(RecvAll());
    }

    /// <summary>
    /// Gathers receive-all replies from the server in batches, then passes them to the result step.
    /// </summary>
    IEnumerator RecvAll()
    {
        WaitPrgs.show();

        // The first batch starts at the beginning of the mailbox. Later offsets come from the
        // replies.
        var offset = 0;
        // Every successful reply in order. The result step needs the last one for the final
        // account state.
        List<JsonData> recvList = new List<JsonData>();
        while (true)
        {
            var isRecv = false;
            var failed = false;
            // Asks the server to receive up to m_limit mails from the current offset.
            ClientNet.webServer.REQ_MailReceiveAll(offset, m_limit,
                (rcode, data) =>
                {
                    if (rcode != 0)
                    {
                        failed = true;
                        isRecv = true;
                        return;
                    }
                    // The next request uses the offset the server sends back rather than adding
                    // the limit. Mail that fails to be received stays in the box, so the server
                    // decides where the next batch begins, for example 38 and then 47.
                    offset = data.GetInt("offset");
                    recvList.Add(data);
                    isRecv = true;
                });
            while (!isRecv)
                yield return null;
            // A failure only ends the gathering. Replies already collected still go on to the
            // result step, so if the third request fails, the first two batches are shown.
            if (failed)
                break;

            // Batches keep being requested until the latest reply has receive_flag set to false.
            if (recvList[recvList.Count - 1].GetBool("receive_flag") == false)
                break;
        }

        // The indicator is hidden before the result step, which opens its own popups.
        WaitPrgs.hide();
        // The list can be empty only when the first request failed. In that case nothing is shown.
        if (recvList.Count == 0)
            yield break;

        // Gathering is kept apart from display so the result step can also be fed prepared
        // replies, as Test does.
        yield return StartCoroutine(RecvAll(recvList));
    }

    /// <summary>
    /// Expects at least one reply, because the last one supplies the final account state. Error and
    /// success counts are added across all batches.
    /// </summary>
    IEnumerator RecvAll(List<JsonData> recvList)
    {
        // Running totals across all replies. errCount later decides whether the inventory shortage
        // notice appears.
        var errCount = 0;
        var succCount = 0;
        List<object> itmList = new List<object>();
        for (int i = 0; i < recvList.Count; i++)
        {
            // A reply without "err_count" or "succ_count" adds nothing to that total.
            if (recvList[i].ContainsKey("err_count"))
                errCount += recvList[i].GetInt("err_count");
            if (recvList[i].ContainsKey("succ_count"))
                succCount += recvList[i].GetInt("succ_count");

            string[] tags = { "items" };
            // Appends each reply's "items" entries to the one shared itmList, so rewards from
            // every batch end up in a single list.
            PopItemGetList.MakeItemList(recvList[i], tags, ref itmList, false);
        }

        //재료 소진에 대한 클라 처리
        PopItemGetList.MaterialCountSubFromInven(itmList);

        // The last reply's account is the final state once every batch is done.
        JsonData lastRecv = recvList[recvList.Count - 1];

        // With no items, a warning is shown when any mail failed. The run then ends only if the
        // gold, free crystal, friend and elite points in the final account match the local ones.
        // Currency-only mail still goes on to the result popup.
        if (itmList.Count == 0) //받을 아이템이 0개일때 팝업 띄우고 끝
        {
            if (errCount > 0)
            {
                // Warns for 2 seconds that some mail could not be received, given the inventory
                // shortage text.
                popSmallNotice.Pop(LM.Tr("KEY_PostShortageInven"), 2f, false);
            }
            // The final account is parsed into a separate AccountInfo only for comparison; it is
            // not applied to PlayerHeros here.
            AccountInfo acInfo = new AccountInfo();
            JsonData account = lastRecv.GetObject("account");
            acInfo.SetData(account);
            // cash_crystal is not part of this comparison. In Test, for example, the final gold of
            // 445134 differs from the earlier 441134, so any gold gain makes the run go on to the
            // result popup.
            if ((acInfo.gold == PlayerHeros.Account.gold) && (acInfo.free_crystal == PlayerHeros.Account.free_crystal)
                && (acInfo.friend_point == PlayerHeros.Account.friend_point) && (acInfo.elite_point == PlayerHeros.Account.elite_point))
            {
                // On this path the mail list is not reloaded, and the mailbox keeps showing the
                // rows it had.
                PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_NoReceivePostItem"), "MT_OK", null);
                yield break;
            }
        }

        // One reward popup for the whole run, titled with the getting-all text.
        var pop = PopItemGetList.pop(LM.Tr("KEY_GettingAll"), gameObject);
        // Places the reward popup's panels above this mailbox.
        UI_Utill.SetPanelDepthUp(gameObject, pop.gameObject, 1, true);

        // Gold is saved before SetDataAndRecv applies the last account state, so the tracked
        // amount covers the whole receive-all run.
        var save = PlayerHeros.Gold;

        // Filled by SetDataAndRecv with the entries to show, then handed to ShowStart.
        List<object> iconList = new List<object>();
        // Applies the final account in lastRecv together with the gathered items, and builds
        // iconList.
        PopItemGetList.SetDataAndRecv(lastRecv,itmList,iconList);

        // The callback runs after the reward icons have been shown, so the gold tracking, warning
        // and reload all happen after the display.
        pop.ShowStart(iconList, (nc) =>
        {
            //골드 변화 추적
            int query = PlayerHeros.Gold - save;
            // Reports the gold gained over the whole run. For example, 441134 saved and 445134
            // afterwards sends 4000.
            if (query > 0)
                AnalyticsTJ.TrackEvent("GoldEarn", "Post", null, query);

            if (errCount > 0)
            {
                // The shortage warning comes after the rewards, so it shows on top of the mailbox
                // and not behind the reward popup.
                popSmallNotice.Pop(LM.Tr("KEY_PostShortageInven"), 2f, false);
            }
            // The mail list is reloaded after the rewards are shown, and the mailbox it opens (a
            // new one if this was closed meanwhile) closes when nothing is left.
            Pop(false,
                (go) =>
                {
                    // Runs after Pop has refilled m_List. With checkEmpty false, go is always the
                    // PopPost, so the GetComponent call finds it.
                    if (m_List.Count == 0)
                        go.GetComponent<PopPost>().OnClosePopup();
                });
        });
    }
}
