// Helpers for the scene builders. A Unity scene gives every serialized field a value: arrays,
// lists and strings are empty rather than null, [Serializable] classes are instances, and the
// inspector wires the interface parts. Fill stands in for that: it gives every empty field of a
// component its empty value, and every empty reference to an interface part (labels, sprites,
// panels, tweens, tooltips, audio, art) a blank object of the field's type named after the field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;

public static class SceneKit
{
	/// <summary>A new GameObject under parent (or at the root) with the given components.</summary>
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A prefab: an object outside the scene, for Instantiate.</summary>
	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Engine.NewPrefab(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// The main camera, with the post-processing behaviour and the given components; the shader the
	/// behaviour renders with is registered as a blank placeholder.
	/// </summary>
	public static GameObject MainCamera(params Type[] components)
	{
		Engine.RegisterResource(PostProcessingBehaviour.shaderName, new Shader { name = PostProcessingBehaviour.shaderName });
		GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(PostProcessingBehaviour));
		foreach (Type t in components) camera.AddComponent(t);
		camera.tag = "MainCamera";
		return camera;
	}

	/// <summary>The scene's tooltip window: the Tooltips that Fill fills show their text in it.</summary>
	public static Tooltip sharedTooltip;

	/// <summary>
	/// A soldier's model: the blank parts CharacterModelRandomization.ActivateSkin switches, as many
	/// as sizes gives ("field", length, as for Fill); the looks it tints carry a Renderer.
	/// </summary>
	public static CharacterModelRandomization SoldierModel(string name, Transform parent, params object[] sizes)
	{
		CharacterModelRandomization m = Fill(Make(name, parent, typeof(CharacterModelRandomization)).GetComponent<CharacterModelRandomization>(), 1, sizes);
		foreach (GameObject[] looks in new[] { m.heads, m.clothes, m.womanHeads, m.womanClothes, m.alienHeads, m.alienClothes, new[] { m.exoSuitMale, m.exoSuitFemale } })
			foreach (GameObject look in looks) look.AddComponent<Renderer>();
		return m;
	}

	/// <summary>Wires the change event of each control (an input, toggle or slider) to target's handler, which gets the control's object.</summary>
	public static void OnChange(MonoBehaviour target, string method, params Component[] controls)
	{
		foreach (Component c in controls)
			(c is UIToggle ? ((UIToggle)c).onChange : c is UISlider ? ((UISlider)c).onChange : ((UIInput)c).onChange).Add(new EventDelegate(target, method, c.gameObject));
	}

	/// <summary>A tooltip window (a body with its panel, and a label) to set as sharedTooltip.</summary>
	public static Tooltip TooltipWindow(Transform parent)
	{
		Tooltip t = Make("TooltipWindow", parent, typeof(Tooltip)).GetComponent<Tooltip>();
		t.body = Make("body", t.transform, typeof(UIPanel)).transform;
		t.tooltipLabel = Make("label", t.body, typeof(UILabel)).GetComponent<UILabel>();
		return t;
	}

	/// <summary>
	/// Fills the empty fields of c as described at the top. Arrays of parts get the length named in
	/// sizes ("field", length), else defaultLength; blank parts are made for the stand-ins' types,
	/// Tooltip and the types in parts.
	/// </summary>
	public static T Fill<T>(T c, int defaultLength, params object[] sizes) where T : Component
	{
		Tooltip tip = c as Tooltip;
		if (tip != null && sharedTooltip != null)
		{
			if (tip.body == null) tip.body = sharedTooltip.body;
			if (tip.tooltipLabel == null) tip.tooltipLabel = sharedTooltip.tooltipLabel;
		}
		Dictionary<string, int> lengths = new Dictionary<string, int>();
		for (int i = 0; i + 1 < sizes.Length; i += 2) lengths[(string)sizes[i]] = (int)sizes[i + 1];
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
				int length;
				if (!lengths.TryGetValue(f.Name, out length)) length = defaultLength;
				object v = f.GetValue(c);
				object filled = Value(f.FieldType, v, f.Name, c.transform, length);
				if (!ReferenceEquals(filled, v)) f.SetValue(c, filled);
			}
		return c;
	}

	static bool IsPart(Type t)
	{
		return typeof(UnityEngine.Object).IsAssignableFrom(t) && (t.Assembly == typeof(GameObject).Assembly || t == typeof(Tooltip));
	}

	static object Value(Type type, object v, string name, Transform parent, int length)
	{
		if (type == typeof(string)) return v ?? "";
		// Unity does not serialize arrays of more than one dimension: they stay null.
		if (type.IsArray && type.GetArrayRank() == 1)
		{
			Type et = type.GetElementType();
			Array arr = v as Array;
			if (arr == null || (arr.Length == 0 && IsPart(et) && length > 0))
			{
				int n = IsPart(et) ? length : 0;
				arr = Array.CreateInstance(et, n);
				for (int i = 0; i < n; i++) arr.SetValue(Blank(et, name + i, parent), i);
			}
			return arr;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return v ?? Activator.CreateInstance(type);
		if (v != null && !(v is UnityEngine.Object o && o == null)) return v;
		if (IsPart(type)) return Blank(type, name, parent);
		if (!type.IsValueType && type.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(type)
			&& (type.Namespace == null || !type.Namespace.StartsWith("System")) && type.GetConstructor(Type.EmptyTypes) != null)
			return Activator.CreateInstance(type);
		return v;
	}

	static object Blank(Type type, string name, Transform parent)
	{
		if (type == typeof(GameObject)) return Make(name, parent);
		if (type == typeof(Transform)) return Make(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(type))
		{
			Component part = Make(name, parent, type).GetComponent(type);
			if (type.Assembly != typeof(GameObject).Assembly) Fill(part, 1);
			return part;
		}
		UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
		asset.name = name;
		return asset;
	}
}
