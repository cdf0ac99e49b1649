// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Camera: orthographic projection only, from the camera's transform, orthographicSize and the
// Screen aspect. Nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float _orthographicSize = 5f;
		float _nearClipPlane = 0.3f;

		// Every camera of this stand-in projects orthographically: always true; setting it changes nothing.
		public bool orthographic
		{
			get { return true; }
			set { }
		}

		// Half the view height in world units (HOTween tweens it by name).
		public float orthographicSize
		{
			get { return _orthographicSize; }
			set { _orthographicSize = value; }
		}

		public float nearClipPlane
		{
			get { return _nearClipPlane; }
		}

		// The first enabled camera on an active live object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.ActiveObjects)
				{
					if (go.tag != "MainCamera")
						continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled)
						return cam;
				}
				return null;
			}
		}

		static float Aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		// Viewport (0,0) bottom-left .. (1,1) top-right; z = distance along the camera's forward.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float halfH = _orthographicSize, halfW = _orthographicSize * Aspect;
			return new Vector3(
				Vector3.Dot(d, t.right) / (2f * halfW) + 0.5f,
				Vector3.Dot(d, t.up) / (2f * halfH) + 0.5f,
				Vector3.Dot(d, t.forward));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float halfH = _orthographicSize, halfW = _orthographicSize * Aspect;
			return t.position
				+ t.right * ((position.x - 0.5f) * 2f * halfW)
				+ t.up * ((position.y - 0.5f) * 2f * halfH)
				+ t.forward * position.z;
		}

		// Screen pixels (0,0) bottom-left; z = distance along forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// From the near clip plane along the camera's forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = new Vector3(position.x / Screen.width, position.y / Screen.height, _nearClipPlane);
			return new Ray(ViewportToWorldPoint(viewport), transform.forward);
		}
	}
}
