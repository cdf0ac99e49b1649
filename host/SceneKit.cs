// Small builders for the host's scenes: blank placeholder objects with the components the scripts look up.
using UnityEngine;

public static class SceneKit
{
	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), string tag = null, int layer = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = position;
		if (tag != null) go.tag = tag;
		go.layer = layer;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3), string tag = null) where T : Component
	{
		return Obj(name, parent, position, tag).AddComponent<T>();
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static Rigidbody Body(GameObject go)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		return body;
	}

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static int Layer(string name) { return LayerMask.NameToLayer(name); }
}
