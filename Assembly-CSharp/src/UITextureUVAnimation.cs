/*
 * Plays a sprite-sheet animation on a UITexture by moving its uvRect one cell every m_Time
 * seconds. It steps across m_TilingX columns, then on to the next of m_TilingY rows, and wraps
 * back to the first cell.
 */
using UnityEngine;

public class UITextureUVAnimation : MonoBehaviour {
	#region Attributes
	private UITexture m_Texture;
    public int m_TilingX = 0;
    public int m_TilingY = 0;
	public float m_Time = 0.0f;
	private float m_currTime = 0.0f;
	private float m_Width = 0;
	private float m_Height = 0;
	private int m_CurrX = 0;
	private int m_CurrY = 0;
	#endregion Attributes
	
	void Awake() {
		m_Texture = gameObject.GetComponent< UITexture >();

		// The cell size is taken from the starting uvRect, so that rect must already cover exactly
		// one cell.
		m_Width = m_Texture.uvRect.width;
		m_Height = m_Texture.uvRect.height;
		// Shows cell (0, TilingY-1) first; Update then continues from row 0, column 1.
		SetUVRect( 0, m_TilingY - 1 );
	}
	
	void Update() {
		float delTime = Time.deltaTime;

		m_currTime += delTime;
		if( m_currTime >= m_Time ) {
			m_CurrX++;
			if( m_CurrX >= m_TilingX ) {
				m_CurrX = 0;
				m_CurrY++;
				if( m_CurrY >= m_TilingY ) {
					m_CurrY = 0;
				}
			}

			SetUVRect( m_CurrX, m_CurrY );

			// Subtracting m_Time keeps the leftover time: with m_Time 0.1 and 0.13 elapsed, 0.03
			// carries over toward the next frame.
			m_currTime -= m_Time;
		}
	}

	void SetUVRect( int x, int y ) {
		// Cell (2,1) with width 0.25 and height 0.5 gives a rect starting at (0.5, 0.5).
		m_Texture.uvRect = new Rect( x * m_Width, y * m_Height, m_Width, m_Height );
	}
}
