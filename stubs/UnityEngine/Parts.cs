// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Plain parts: audio, particles, lights, renderers, text meshes, GUI. They hold the state the
// scripts set and draw or play nothing. Also the inspector attributes.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// For the host: a named clip of a length in seconds (0: plays until stopped).
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip _clip;
		float _volume = 1f;
		float _pitch = 1f;
		bool _loop;
		[NonSerialized]
		bool _playing;
		[NonSerialized]
		float _startTime;

		public AudioClip clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public float volume
		{
			get { return _volume; }
			set { _volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return _pitch; }
			set { _pitch = value; }
		}

		public bool loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		// Playing from Play() until Stop(); a clip with a length ends by itself unless it loops.
		public bool isPlaying
		{
			get
			{
				if (!_playing)
					return false;
				if (!_loop && _clip != null && _clip.length > 0f && _pitch != 0f
					&& Time.time - _startTime >= _clip.length / Math.Abs(_pitch))
					_playing = false;
				return _playing;
			}
		}

		public void Play()
		{
			_playing = _clip != null;
			_startTime = Time.time;
		}

		public void Stop()
		{
			_playing = false;
		}
	}

	public class ParticleSystem : Component
	{
		bool _loop = true;
		Color _startColor = Color.white;
		[NonSerialized]
		bool _playing;

		public bool loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		public Color startColor
		{
			get { return _startColor; }
			set { _startColor = value; }
		}

		public bool isPlaying
		{
			get { return _playing; }
		}

		public void Play()
		{
			_playing = true;
		}

		public void Stop()
		{
			_playing = false;
		}
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1
	}

	public class Light : Behaviour
	{
		float _intensity = 1f;
		Color _color = Color.white;
		LightShadows _shadows = LightShadows.None;

		public float intensity
		{
			get { return _intensity; }
			set { _intensity = value; }
		}

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		public LightShadows shadows
		{
			get { return _shadows; }
			set { _shadows = value; }
		}
	}

	public class Material : Object
	{
		public Material(Shader shader)
		{
		}
	}

	// Only for making materials in the host's scenes.
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Renderer : Component
	{
		Material _material;

		public Material material
		{
			get { return _material; }
			set { _material = value; }
		}
	}

	public class TextMesh : Component
	{
		string _text = "";

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}
	}

	public class Animator : Behaviour
	{
	}

	// A screen rectangle: transform.position x/y in viewport units (0..1) is its centre and
	// localScale x/y its size, in viewport units, as Unity's GUITexture.
	public class GUITexture : Behaviour
	{
		public bool HitTest(Vector3 screenPosition)
		{
			if (!enabled || !gameObject.activeInHierarchy)
				return false;
			Vector3 p = transform.position, s = transform.localScale;
			float cx = p.x * Screen.width, cy = p.y * Screen.height;
			float hw = Math.Abs(s.x) * Screen.width * 0.5f, hh = Math.Abs(s.y) * Screen.height * 0.5f;
			return screenPosition.x >= cx - hw && screenPosition.x <= cx + hw
				&& screenPosition.y >= cy - hh && screenPosition.y <= cy + hh;
		}
	}

	public class GUISkin : Object
	{
	}

	// Immediate-mode GUI: labels drawn in OnGUI are kept in EngineHost.GuiLabels.
	public class GUI
	{
		public static void Label(Rect position, string text)
		{
			EngineHost.GuiLabel(text);
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
