using UnityEngine;

// An event running on an open field: its icon (FieldEventData), its rate and the time it has left.
public class FreeFieldEventIcon : BaseIcon
{
	public UILabel m_lblPercent;
	public UILabel m_lblTime;

	RecvFreeFieldEvent m_event;

	public void SetData(RecvFreeFieldEvent evt)
	{
		m_event = evt;

		FieldEventInfo info = FieldEventData.GetData(evt.type);
		if (info == null)
		{
			A2X.LogError("FreeFieldEventIcon : no FieldEventData " + evt.type);
			SetEmpty();
		}
		else
		{
			SetBaseSprite(info.Icon);
		}

		m_lblPercent.text = evt.percent + "%";
		UpdateTime();
	}

	// FreeFieldinfoMgr counts the event's seconds down; the label follows.
	void Update()
	{
		if (m_event != null)
		{
			UpdateTime();
		}
	}

	void UpdateTime()
	{
		int sec = m_event.sec;
		m_lblTime.text = string.Format("{0:00}:{1:00}:{2:00}", sec / 3600, (sec / 60) % 60, sec % 60);
	}
}
