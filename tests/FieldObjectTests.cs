/*
 * Checks field objects and two helpers placed in a fresh scene, with time advanced by Engine.Run:
 * a fire trap's timed emission, a trap that removes itself, spawn areas reading their indices from
 * object names, a camera area mapping a cell into its rect, and a panel edge dragged within its
 * limits.
 */
using UnityEngine;
using Xunit;

public class FieldObjectTests
{
	[Fact]
	public void LionFireEmitsForItsSecondsWhenFired()
	{
		Engine.NewScene();
		var lion = new GameObject("lion");
		var effect = new GameObject("effect");
		var magic = new GameObject("Magic_02");
		magic.transform.parent = effect.transform;
		var emitter = magic.AddComponent<ParticleEmitter>();
		var trap = lion.AddComponent<Trap_LionFire>();
		trap.EffectObj = effect;
		trap.OnFireSeconds = 0.5f;
		// After the first frame the lion has taken its (1, 1, 6.2) scale and emits nothing until
		// fired.
		Engine.Run(0.1f);
		Assert.False(emitter.emit);
		Assert.Equal(new Vector3(1f, 1f, 6.2f), lion.transform.localScale);

		trap.Excute();
		Assert.True(emitter.emit);
		Engine.Run(0.3f);
		// Firing again at 0.3 s does not extend the burst: emission is off by 0.55 s, 0.5 s after
		// the first shot, and a later Excute starts it again.
		trap.Excute();
		Engine.Run(0.25f);
		Assert.False(emitter.emit);
		trap.Excute();
		Assert.True(emitter.emit);

		// An effect without its "Magic_02" child: the lion still takes its shape and fires nothing.
		var bare = new GameObject("lion2").AddComponent<Trap_LionFire>();
		bare.EffectObj = new GameObject("effect2");
		Engine.Run(0.1f);
		Assert.Equal(new Vector3(1f, 1f, 6.2f), bare.transform.localScale);
		// Must not throw, though there is no emitter to switch.
		bare.Excute();
	}

	[Fact]
	public void CannonTrapRemovesItselfOnItsFirstFrame()
	{
		Engine.NewScene();
		var go = new GameObject("cannon");
		go.AddComponent<CannonTrap>();
		Assert.True(go != null);
		// The object lives until the first frame runs.
		Engine.Run(0.01f);
		Assert.True(go == null);
	}

	[Fact]
	public void SpawnAreasTakeTheirIndicesFromNames()
	{
		// No scene or frame is needed, as AutoSelect reads the names at once: "Group_3" and
		// "Point_7" give group 3 and index 7.
		var group = new GameObject("Group_3");
		var point = new GameObject("Point_7");
		point.transform.parent = group.transform;
		var item = point.AddComponent<ItemSpawnArea>();
		item.AutoSelect();
		Assert.Equal(3, item.m_GroupIndex);
		Assert.Equal(7, item.m_Index);

		// "NPC_30" gives index 30 and the whole name as m_Id; a name with no number keeps the old
		// index 5 while m_Id takes the new name.
		var npc = new GameObject("NPC_30").AddComponent<NPCSpawnArea>();
		npc.AutoSelect();
		Assert.Equal(30, npc.m_Index);
		Assert.Equal("NPC_30", npc.m_Id);
		npc.m_Index = 5;
		npc.gameObject.name = "Merchant";
		npc.AutoSelect();
		Assert.Equal(5, npc.m_Index);
		Assert.Equal("Merchant", npc.m_Id);
	}

	[Fact]
	public void BattleCameraAreaMapsCellsIntoItsRects()
	{
		Engine.NewScene();
		var area = new GameObject("area").AddComponent<BattleCameraArea>();
		area.transform.position = new Vector3(1, 0, 1);
		area.m_CamRect = new Rect(2, 3, 1, 2);
		// Worked: the area is at (1, 0, 1) and m_CamRect spans x 2 to 3 and y 3 to 5. Skill gives
		// (2.5, 0, 4), the centre of the rect here, and drops the cell's y of 9; Direct gives the
		// cell minus the area's position, (3.75, 0, 2.5).
		Vector3 p = area.CalcCamPosition(new Vector3(4.75f, 9, 3.5f), BattleCameraArea.AreaType.Skill);
		Assert.Equal(new Vector3(2.5f, 0, 4f), p);
		Assert.Equal(new Vector3(3.75f, 0, 2.5f), area.CalcCamPosition(new Vector3(4.75f, 0, 3.5f), BattleCameraArea.AreaType.Direct));

		area.cell = new GameObject("cell").transform;
		area.cell.localPosition = new Vector3(4.75f, 0, 3.5f);
		area.m_ADummy = new GameObject("dummy").transform;
		// Once cell and m_ADummy are set, one frame moves the dummy to the Skill position of the
		// cell's local position.
		Engine.Run(0.01f);
		Assert.Equal(p, area.m_ADummy.localPosition);
	}

	[Fact]
	public void UIPanelResizeDragsAnEdgeWithinItsLimits()
	{
		Engine.NewScene();
		var panel = new GameObject("panel").AddComponent<UIPanel>();
		// The region is centre x, centre y, width, height, so the right edge starts at 100 and the
		// left at -100.
		panel.baseClipRegion = new Vector4(0, 0, 200, 100);
		var handle = new GameObject("handle");
		var resize = handle.AddComponent<UIPanelResize>();
		resize.m_TargetPanel = panel;
		resize.pivot = UIWidget.Pivot.Right;
		resize.m_MaxWidth = 240;
		Engine.Run(0.01f);

		UICamera.currentRay = new Ray(new Vector3(100, 0, -10), Vector3.forward);
		handle.SendMessage("OnDragStart");
		UICamera.currentRay = new Ray(new Vector3(120, 0, -10), Vector3.forward);
		// Worked: dragging the right edge from 100 to 120 widens the panel to 220 with the left
		// edge fixed at -100, so the centre moves to 10.
		handle.SendMessage("OnDrag", Vector2.zero);
		Assert.Equal(new Vector4(10, 0, 220, 100), panel.baseClipRegion);

		UICamera.currentRay = new Ray(new Vector3(180, 0, -10), Vector3.forward);
		// Dragging on to 180 would make the width 280, over m_MaxWidth, so the width stops at 240,
		// the centre at 20 and the right edge at 140.
		handle.SendMessage("OnDrag", Vector2.zero);
		Assert.Equal(new Vector4(20, 0, 240, 100), panel.baseClipRegion);
		handle.SendMessage("OnDragEnd");
	}
}
