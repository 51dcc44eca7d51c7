/// <summary>
/// The player has left the party game (the party retry panel's exit, or its countdown's end);
/// closing it goes back to the lobby.
/// </summary>
public class PartyGameRetire : A2X_PopupBase
{
	public static PartyGameRetire Pop()
	{
		PartyGameRetire ui = AddUI<PartyGameRetire>("Prefabs/In_Asset/UI/Dungeon/PartyGameRetire");
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	public override void OnClosePopup()
	{
		base.OnClosePopup();
		PartyGameManager.PartyRoomData = null;
		DungeonScene.Instance.LeaveDungeon();
	}
}
