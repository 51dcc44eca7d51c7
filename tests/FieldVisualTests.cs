/*
 * Checks effects that change rim-shader materials over time, and two UI components, each in a
 * fresh scene driven by Engine.Run. RimMaterial gives an object a SkinnedMeshRenderer with the
 * Custom/A2XDiffuseRim shader, the material the effects act on.
 */
using UnityEngine;
using Xunit;

public class FieldVisualTests
{
	static Material RimMaterial(GameObject go)
	{
		var r = go.AddComponent<SkinnedMeshRenderer>();
		r.sharedMaterial = new Material(Shader.Find("Custom/A2XDiffuseRim"));
		return r.sharedMaterial;
	}

	[Fact]
	public void DieEffectFadesItsRimMaterialsThenCallsBackOnce()
	{
		Engine.NewScene();
		var actor = new GameObject("actor");
		var body = new GameObject("body");
		body.transform.parent = actor.transform;
		RimMaterial(body);
		// A second renderer with the Standard shader, which the die effect must leave alone.
		var plain = new GameObject("plain").AddComponent<SkinnedMeshRenderer>();
		plain.transform.parent = actor.transform;
		plain.sharedMaterial = new Material(Shader.Find("Standard"));
		var effect = actor.AddComponent<DieEffect>();
		int calls = 0;

		effect.ToDie(() => calls++);
		Material faded = body.GetComponent<Renderer>().material;
		Engine.Run(0.45f);
		// At 0.45 s the colour alpha is near 0.5 and the rim alpha matches it, while the plain
		// material keeps alpha 1.
		Assert.InRange(faded.GetColor("_Color").a, 0.4f, 0.6f);
		Assert.Equal(faded.GetColor("_Color").a, faded.GetColor("_RimColor").a);
		Assert.Equal(0, calls);
		Assert.Equal(1f, plain.sharedMaterial.GetColor("_Color").a);

		// By 1.05 s the callback has run once, the actor is at y -10 and the faded material's
		// alpha is back to 1.
		Engine.Run(0.6f);
		Assert.Equal(1, calls);
		Assert.Equal(-10f, actor.transform.position.y);
		Assert.Equal(1f, faded.GetColor("_Color").a);
	}

	[Fact]
	public void OutlineEffectPingPongsTheRimColour()
	{
		Engine.NewScene();
		var go = new GameObject("monster");
		Material m = RimMaterial(go);
		m.SetColor("_RimColor", Color.black);
		var outline = go.AddComponent<OutlineEffect>();
		// The rim colour starts black: 0.5 s in it is near red, at 1 s near black again, and
		// EndEffect puts the black back.
		outline.StartEffect(0.5f, Color.red);
		m = go.GetComponent<Renderer>().material;
		Engine.Run(0.5f);
		Assert.True(m.GetColor("_RimColor").r > 0.9f);
		Engine.Run(0.5f);
		Assert.True(m.GetColor("_RimColor").r < 0.1f);
		outline.EndEffect();
		Assert.Equal(Color.black, m.GetColor("_RimColor"));
	}

	[Fact]
	public void UITextureUVAnimationStepsThroughItsGrid()
	{
		Engine.NewScene();
		var go = new GameObject("anim");
		var tex = go.AddComponent<UITexture>();
		tex.uvRect = new Rect(0, 0, 0.5f, 0.5f);
		go.SetActive(false);
		var anim = go.AddComponent<UITextureUVAnimation>();
		anim.m_TilingX = 2;
		anim.m_TilingY = 2;
		anim.m_Time = 0.1f;
		// Activating only after the fields are set shows the first frame, (0, 0.5), at once.
		go.SetActive(true);
		Assert.Equal(new Rect(0, 0.5f, 0.5f, 0.5f), tex.uvRect);
		// Each 0.1 s moves the rect over the 2 by 2 grid of half-size cells: (0.5, 0) after one
		// step and (0, 0.5) again after two.
		Engine.Run(0.1f);
		Assert.Equal(new Rect(0.5f, 0, 0.5f, 0.5f), tex.uvRect);
		Engine.Run(0.1f);
		Assert.Equal(new Rect(0, 0.5f, 0.5f, 0.5f), tex.uvRect);
	}

	[Fact]
	public void UIEffectRendersAboveItsPanelAndRaisesTheParentPanel()
	{
		Engine.NewScene();
		var root = new GameObject("ui");
		var parentPanel = root.AddComponent<UIPanel>();
		parentPanel.depth = 2;
		var fx = new GameObject("fx");
		fx.transform.parent = root.transform;
		fx.SetActive(false);
		Material m = RimMaterial(fx);
		fx.AddComponent<UIEffect>();
		// Activating the effect raises the parent panel's depth from 2 to 3 and gives the effect a
		// panel of its own.
		fx.SetActive(true);
		Assert.Equal(3, parentPanel.depth);
		Assert.NotSame(parentPanel, fx.GetComponent<UIPanel>());

		Engine.Run(0.05f);
		// The render queue is 2000 after 0.05 s and 3001 after another 0.1 s.
		Assert.Equal(2000, m.renderQueue);
		Engine.Run(0.1f);
		Assert.Equal(3001, m.renderQueue);
	}
}
