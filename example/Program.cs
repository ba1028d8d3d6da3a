// Does the engine's part for FlowController: see README.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// Drives FlowController without the engine. It builds a tagged material on a renderer, resets the
// controller, and sets its public fields from name=value arguments. It then sends Start and up to
// 20 Updates of 0.1 seconds, printing the offset and the alpha or reveal size each frame. The
// invariant culture makes parsed and printed numbers use a dot.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Material flow = new Material { tags = { ["FlowTag"] = "Flow" } };
flow.SetColor("_FlowColor", new Color { r = 1, g = 1, b = 1, a = 1 });
GameObject gameObject = new GameObject();
gameObject.AddComponent<Renderer>().sharedMaterials = new[] { flow, new Material() };
FlowController controller = gameObject.AddComponent<FlowController>();
// Sent before the arguments are applied, so they override the defaults Reset sets.
gameObject.SendMessage("Reset");
foreach (string arg in args) {
	string[] pair = arg.Split('=');
	FieldInfo field = typeof(FlowController).GetField(pair[0]);
	field.SetValue(controller, Convert.ChangeType(pair[1], field.FieldType));
}

Time.deltaTime = 0.1f;
gameObject.SendMessage("Start");
for (int frame = 1; frame <= 20 && controller.enabled; frame++) {
	gameObject.SendMessage("Update");
	if (!controller.enabled) break;
	Vector4 offset = flow.GetVector("_FlowMapOffset");
	float shown = controller.useSpecial ? flow.GetColor("_FlowColor").a : flow.GetFloat("_RevealSize");
	Console.WriteLine($"frame {frame}: offset {offset.x:0.###} {offset.y:0.###} {offset.z:0.###}, {(controller.useSpecial ? "alpha" : "reveal")} {shown:0.###}");
}
Console.WriteLine($"enabled: {controller.enabled}, destroyed: {gameObject.destroyed}");
