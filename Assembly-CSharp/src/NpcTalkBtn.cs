/*
 * Exposes static calls to show or hide NPC talk buttons, per NPC or all at once.
 */
using UnityEngine;

public class NpcTalkBtn : MonoBehaviour
{
    public static void ShowButton(CNPC npc)
	{
    }

	public static void HideButton(CNPC npc)
	{
            
    }

	public static void ShowAllBtn(bool isShow)
	{
    }
}
