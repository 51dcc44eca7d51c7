using UnityEngine;

// A soul stone's icon: a MaterialIcon whose prefab has the piece look (MaterialIcon.CreatePrefab).
public class MaterialIconPiece : MaterialIcon
{
}
