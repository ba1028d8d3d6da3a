/*
 * Checks FlowController's material output frame by frame. Each test builds a fresh object with one
 * tagged material, a phase length of 0.45 and 0.1-second frames. It sends Start itself after
 * setting fields, then uses Play to run Updates and read _FlowMapOffset.
 */
using UnityEngine;
using Xunit;

public class FlowControllerTests {
	private Material material = new Material { tags = { ["FlowTag"] = "Flow" } };
	private GameObject gameObject = new GameObject();
	private FlowController flow;

	public FlowControllerTests() {
		material.SetColor("_FlowColor", new Color { r = 1, a = 1 });
		gameObject.AddComponent<Renderer>().sharedMaterials = new[] { material };
		flow = gameObject.AddComponent<FlowController>();
		flow.phaseLength = 0.45f;
		Time.deltaTime = 0.1f;
	}

	private Vector4 Play(int frames) {
		// Stops sending Update once the controller has disabled itself, so a test can ask for more
		// frames than the pass lasts.
		for (int i = 0; i < frames && flow.enabled; i++) gameObject.SendMessage("Update");
		return material.GetVector("_FlowMapOffset");
	}

	[Fact]
	public void StartDisablesOnMaterialWithoutFlowTag() {
		material.tags.Clear();
		gameObject.SendMessage("Start");
		Assert.False(flow.enabled);
	}

	[Fact]
	public void ForwardFlowTrailsHalfAPeriodAndWraps() {
		flow.speed = 1;
		gameObject.SendMessage("Start");
		Vector4 offset = Play(3);
		Assert.Equal(0.3f, offset.x, 4);
		// Three frames give x = 0.3; the second phase trails it by half the phase length, 0.3 −
		// 0.225 = 0.075.
		Assert.Equal(0.075f, offset.y, 4);
		Assert.Equal(0.3f, offset.z, 4);
		Assert.Equal(0.225f, material.GetFloat("_PhaseLength"), 4);
		Assert.Equal(-0.4f, material.GetFloat("_RevealSize"), 4);
		Assert.Equal(0f, Play(2).x);
	}

	[Fact]
	public void ReverseFlowLeadsWithSecondPhase() {
		flow.speed = -1;
		gameObject.SendMessage("Start");
		Vector4 offset = Play(3);
		Assert.Equal(-0.075f, offset.x, 4);
		// Here y runs ahead to −0.3 and x trails it by 0.225, ending at −0.075.
		Assert.Equal(-0.3f, offset.y, 4);
		Assert.Equal(0.075f, offset.z, 4);
		Assert.Equal(0f, Play(2).y);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(-1, true)]
	public void OneShotPassFadesThenEnds(float speed, bool destroyOnEnd) {
		flow.speed = speed;
		flow.useSpecial = true;
		flow.destroyOnEnd = destroyOnEnd;
		flow.alphaCurve = AnimationCurve.Linear(0, 0, 1, 1);
		gameObject.SendMessage("Start");
		Play(3);
		Color color = material.GetColor("_FlowColor");
		Assert.Equal(1f, color.r);
		// With the curve mapping t to t, alpha reads 0.3 after three frames for either sign of
		// speed, and r is left at 1.
		Assert.Equal(0.3f, color.a, 4);
		Play(2);
		Assert.False(flow.enabled);
		Assert.Equal(destroyOnEnd, gameObject.destroyed);
	}

	[Fact]
	public void OneShotPassAtSpeedZeroStandsStill() {
		flow.speed = 0;
		flow.useSpecial = true;
		gameObject.SendMessage("Start");
		Play(3);
		Assert.True(flow.enabled);
	}

	[Fact]
	public void ResetRestoresDefaultsAndRevealTime() {
		flow.speed = 3;
		gameObject.SendMessage("Start");
		Play(3);
		gameObject.SendMessage("Reset");
		Play(1);
		Assert.Equal(0.1f, flow.speed);
		Assert.Equal(0.5f, flow.phaseLength);
		Assert.Equal(-0.8f, material.GetFloat("_RevealSize"), 4);
	}
}
