// Small builders for the host's scenes: blank placeholder objects with the components the scripts look up.
using System.Reflection;
using UnityEngine;

public static class SceneKit
{
	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), string tag = null, int layer = 0)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so position is relative to the parent; with no
		// parent it is the world position.
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = position;
		if (tag != null) go.tag = tag;
		go.layer = layer;
		return go;
	}

	/// <summary>
	/// No layer is passed, so objects made here stay on layer 0; callers that need a named layer
	/// use Obj with Layer.
	/// </summary>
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
		// Kinematic, so physics never moves the body; it only moves when the code moves its
		// transform.
		body.isKinematic = true;
		return body;
	}

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// LayerMask.NameToLayer gives -1 for a name that was not registered; HostGame.Boot registers
	/// its names on layers 8 to 11.
	/// </summary>
	public static int Layer(string name) { return LayerMask.NameToLayer(name); }

	// a blank named clip in every AudioClip field
	public static void Clips(MonoBehaviour owner)
	{
		// Only public instance fields are filled; private or static AudioClip fields stay as they
		// were.
		foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (field.FieldType == typeof(AudioClip)) field.SetValue(owner, new AudioClip(field.Name, 1f));
	}

	// AudioManager (tag main_audioSource) with its six AudioSources and blank clips
	public static AudioManager Audio()
	{
		GameObject audio = Obj("AudioManager", null, Vector3.zero, "main_audioSource");
		for (int i = 0; i < 6; i++) audio.AddComponent<AudioSource>();
		AudioManager manager = audio.AddComponent<AudioManager>();
		Clips(manager);
		return manager;
	}

	// the ad service: Chartboost_GalnorixAd with the SDK's prefab
	public static Chartboost_GalnorixAd Ads()
	{
		Chartboost_GalnorixAd ads = Add<Chartboost_GalnorixAd>("Chartboost_GalnorixAd");
		// The SDK component goes on a prefab object, so the ad script gets a prefab to
		// instantiate.
		ads.ChartboostPrefab = EngineHost.NewPrefab("Chartboost");
		ads.ChartboostPrefab.AddComponent<ChartboostSDK.Chartboost>();
		return ads;
	}
}
