using System.Collections;
using System.Collections.Generic;
using fastJSON;

/// <summary>
/// Attendance of the EventAttend events: the daily attendance popup, one per event.
/// </summary>
public class PopAttendanceEvent : PopAttendance
{
	static PopAttendanceEvent ms_Current = null;

	/// <summary>
	/// Coroutine: attends each active EventAttend event in turn and shows its popup, going on to the
	/// next when the player closes it. An event whose request fails is skipped.
	/// </summary>
	public static IEnumerator SerialPop()
	{
		List<GameEventManager.DailyAttendMeta> metas = GameEventManager.GetEventAttendInfo();
		if (metas == null)
			yield break;

		for (int i = 0; i < metas.Count; ++i)
		{
			GameEventManager.DailyAttendMeta meta = metas[i];
			bool isRecv = false;
			ClientNet.webServer.REQ_EventAttend(meta.parent.id, (int rcode, JsonData data) =>
			{
				isRecv = true;
				if (rcode != 0)
					return;

				RecvEvData recvData = new RecvEvData();
				data.FillObject(recvData);

				ms_Current = AddUI<PopAttendanceEvent>("Prefabs/In_Asset/NGUI/Lobby/PopAttendanceEvent");
				ms_Current.SetData(meta, recvData);
				UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ms_Current.gameObject, 1);
			});

			while (!isRecv)
				yield return null;

			// OnDestroy clears ms_Current, which ends this wait.
			while (ms_Current != null)
				yield return null;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (ms_Current == this)
			ms_Current = null;
	}
}
