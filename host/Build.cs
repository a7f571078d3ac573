using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Small helpers for the scene and prefab builders: objects under a parent, components with their
/// inspector fields set (private serialized ones too), and NGUI buttons wired with UIButtonMessage.
/// </summary>
public static class Build
{
	/// <summary>A new object named name under parent (null for a root), at a local position.</summary>
	public static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>Sets an inspector field by name on any access level, as the editor would.</summary>
	public static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
		throw new ArgumentException(target.GetType().Name + " has no field " + field);
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		UISprite sprite = Add<UISprite>(Obj(name, parent));
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A button that sends functionName to target on a click (with a collider and a "Label" child, as NGUI buttons have).</summary>
	public static GameObject Button(string name, GameObject parent, GameObject target, string functionName, bool image = false)
	{
		GameObject go = Obj(name, parent);
		Add<BoxCollider>(go);
		if (image)
			Add<UIImageButton>(go);
		else
			Add<UIButton>(go);
		Label("Label", go, name);
		if (target != null)
		{
			UIButtonMessage message = go.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = functionName;
		}
		return go;
	}

	/// <summary>Puts the object and everything under it on a layer.</summary>
	public static void Layer(GameObject go, int layer)
	{
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++)
			Layer(go.transform.GetChild(i).gameObject, layer);
	}

	/// <summary>A blank object named after a field the scripts only reference.</summary>
	public static GameObject Blank(string name, GameObject parent = null)
	{
		return Obj(name, parent);
	}
}
