// Stand-in for NGUI's UIDrawCall: nothing is drawn, so a panel has none.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
}
