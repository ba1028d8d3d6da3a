// Plain stand-in for the Unity engine: only what FlowController, the example and tests call.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Imitates just enough engine types to run the controller outside Unity; Destroy only sets a flag
/// at once, whereas Unity destroys the object after the current Update loop.
/// </summary>
public class Object {
	public bool destroyed;

	public static void Destroy(Object obj) {
		obj.destroyed = true;
	}
}

public class GameObject : Object {
	internal List<Component> components = new List<Component>();

	public T AddComponent<T>() where T : Component, new() {
		T component = new T { gameObject = this };
		components.Add(component);
		return component;
	}

	// Calls the method of that name on each component, as the engine calls Start, Update and Reset.
	public void SendMessage(string methodName) {
		foreach (Component component in components) {
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(component, null);
		}
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Renderer renderer { get { return (Renderer)gameObject.components.Find(c => c is Renderer); } }
}

public class MonoBehaviour : Component {
	public bool enabled = true;
}

public class Renderer : Component {
	public Material[] sharedMaterials;
}

public class Material : Object {
	// Stand in for its shader's tags.
	public Dictionary<string, string> tags = new Dictionary<string, string>();
	private Dictionary<string, object> properties = new Dictionary<string, object>();

	/// <summary>
	/// searchFallbacks is ignored here, unlike Unity, which also searches subshaders and fallback
	/// shaders when it is true.
	/// </summary>
	public string GetTag(string tag, bool searchFallbacks, string defaultValue) {
		return tags.TryGetValue(tag, out string value) ? value : defaultValue;
	}

	public Color GetColor(string name) { return (Color)properties[name]; }
	public Vector4 GetVector(string name) { return (Vector4)properties[name]; }
	public float GetFloat(string name) { return (float)properties[name]; }
	public void SetColor(string name, Color value) { properties[name] = value; }
	public void SetVector(string name, Vector4 value) { properties[name] = value; }
	public void SetFloat(string name, float value) { properties[name] = value; }
}

public struct Color {
	public float r, g, b, a;
}

public struct Vector4 {
	public float x, y, z;
}

public class AnimationCurve {
	private float timeStart, valueStart, timeEnd, valueEnd;

	public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
		return new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };
	}

	public float Evaluate(float time) {
		if (time <= timeStart) return valueStart;
		if (time >= timeEnd) return valueEnd;
		return valueStart + (valueEnd - valueStart) * (time - timeStart) / (timeEnd - timeStart);
	}
}

public static class Time {
	public static float deltaTime;
}

public static class Debug {
	public static void LogWarning(object message, Object context) {
		System.Console.WriteLine(message);
	}
}
