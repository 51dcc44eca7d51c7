/*
 * Holds title, description and icon labels and sprites for one attendance event slot.
 */
using UnityEngine;

public class AttendanceEventSlot : MonoBehaviour
{
    public UILabel		m_lblTitle;
    public UILabel		m_lblDesc;
    public UISprite		m_sprIcon;
    public UISprite		m_sprSelected;
	public UISprite		m_sprGet;

	void Start() {
	
	}

    void OnDestroy()
    {
    }
	
	public void SetData() {
	}
}
