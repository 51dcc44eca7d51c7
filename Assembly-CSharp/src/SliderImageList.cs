using System;
using System.Collections.Generic;
using UnityEngine;

// A strip of images shown one at a time, m_Spacing apart, going round from the last to the first.
// A drag turns to the next or previous image, Next turns on by itself; either way the strip slides
// into place. On_Change reports the image now shown, On_ClickEvent a click on it.
public class SliderImageList : MonoBehaviour
{
	const float SLIDE_TIME = 0.3f;
	const float TURN_DRAG = 50f;		// a drag this far turns the image

	public float m_Spacing = 720f;

	public Action<int> On_ClickEvent;
	public Action<int> On_Change;

	List<SliderImage> m_Images = new List<SliderImage>();
	int m_Current = 0;
	// How far the strip stands off its place; slides back to 0.
	float m_SlideOffset = 0f;
	bool m_IsDrag = false;
	bool m_IsDragged = false;

	public bool IsDrag
	{
		get { return m_IsDrag; }
	}

	public void AddSliderImage(SliderImage image)
	{
		m_Images.Add(image);
		Place();
	}

	public SliderImage GetImage(int index)
	{
		return m_Images[index];
	}

	public void SetCurrent(int index)
	{
		m_Current = index;
		m_SlideOffset = 0f;
		Place();
		Changed();
	}

	// Turns to the next image; offset is how far a drag has already moved the strip.
	public void Next(float offset)
	{
		Turn(1, offset);
	}

	void Turn(int dir, float offset)
	{
		if (m_Images.Count == 0)
		{
			return;
		}

		m_Current = (m_Current + dir + m_Images.Count) % m_Images.Count;
		// Each image keeps where it stands and slides from there.
		m_SlideOffset = dir * m_Spacing + offset;
		Place();
		Changed();
	}

	void Changed()
	{
		if (On_Change != null)
		{
			On_Change(m_Current);
		}
	}

	void Update()
	{
		if (m_IsDrag || m_SlideOffset == 0f)
		{
			return;
		}
		m_SlideOffset = Mathf.MoveTowards(m_SlideOffset, 0f, m_Spacing / SLIDE_TIME * Time.deltaTime);
		Place();
	}

	// Images stand by their place from the current one; only those in view are shown.
	void Place()
	{
		for (int i = 0; i < m_Images.Count; ++i)
		{
			float x = RelativeIndex(i) * m_Spacing + m_SlideOffset;
			m_Images[i].transform.localPosition = new Vector3(x, 0f, 0f);
			m_Images[i].gameObject.SetActive(Mathf.Abs(x) < m_Spacing);
		}
	}

	// The image's place counted from the current one, going round: -1 is the one before.
	int RelativeIndex(int index)
	{
		int count = m_Images.Count;
		int rel = index - m_Current;
		if (rel > count / 2)
		{
			rel -= count;
		}
		else if (rel < -(count - 1) / 2)
		{
			rel += count;
		}
		return rel;
	}

	// NGUI's press, drag and click on the strip's collider.
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			m_IsDragged = false;
			return;
		}

		if (m_IsDrag == false)
		{
			return;
		}
		m_IsDrag = false;

		if (m_SlideOffset <= -TURN_DRAG)
		{
			Turn(1, m_SlideOffset);
		}
		else if (m_SlideOffset >= TURN_DRAG)
		{
			Turn(-1, m_SlideOffset);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (m_Images.Count == 0)
		{
			return;
		}
		m_IsDrag = true;
		m_IsDragged = true;
		m_SlideOffset += delta.x;
		Place();
	}

	void OnClick()
	{
		if (m_IsDragged || m_Images.Count == 0)
		{
			return;
		}
		if (On_ClickEvent != null)
		{
			On_ClickEvent(m_Current);
		}
	}
}
