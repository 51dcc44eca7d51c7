// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite draws from; the sheet is missing art, so it holds no sprites.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
