// Stand-in for the Unity engine (UnityEngine): renderers, sounds, texts, colliders and the orthographic camera.
using System;

namespace UnityEngine {

	public class Material {
		public Color color = new Color(1, 1, 1, 1);
		public Texture2D mainTexture;
	}

	public class Texture2D : Object {
		public int width;
		public int height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();

		/// <summary>
		/// Enabled and inside the main camera's view.
		/// </summary>
		public bool isVisible {
			// Only the object's position is tested, and only against the main camera; Unity's
			// isVisible counts the renderer's bounds as seen by any camera.
			get {
				Camera cam = Camera.main;
				if (!enabled || cam == null) {
					return false;
				}
				Vector3 viewport = cam.WorldToViewportPoint(transform.position);
				return viewport.x >= 0 && viewport.x <= 1 && viewport.y >= 0 && viewport.y <= 1;
			}
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}

		public void Pause() {
			isPlaying = false;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class TextMesh : Component {
		public string text = string.Empty;
	}

	public class Collider : Component {
		public virtual Bounds bounds {
			get { return new Bounds(transform.position, new Vector3(0, 0, 0)); }
		}

		/// <summary>
		/// The ray against the collider's world box; a hit within maxDistance fills hitInfo.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Bounds box = bounds;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++) {
				float origin = ray.origin[axis];
				float direction = ray.direction[axis];
				float min = box.min[axis];
				float max = box.max[axis];
				if (Math.Abs(direction) < 1e-9f) {
					if (origin < min || origin > max) {
						return false;
					}
					continue;
				}
				float t1 = (min - origin) / direction;
				float t2 = (max - origin) / direction;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			float distance = Math.Max(near, 0);
			if (near > far || far < 0 || distance > maxDistance) {
				return false;
			}
			hitInfo.distance = distance;
			hitInfo.point = ray.origin + ray.direction * distance;
			hitInfo.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// Center and size are taken as world units, leaving out the transform's scale and
		/// rotation, which Unity's bounds include.
		/// </summary>
		public override Bounds bounds {
			get { return new Bounds(transform.position + center, size); }
		}
	}

	/// <summary>
	/// Orthographic: the view is orthographicSize * 2 high and as wide as the screen's aspect gives,
	/// centred on the camera; it looks along +z.
	/// </summary>
	public class Camera : Behaviour {
		/// <summary>
		/// Every camera here is orthographic and starts at size 3.2, a view 6.4 high; a new Unity
		/// camera is perspective, with orthographic size 5.
		/// </summary>
		public float orthographicSize = 3.2f;

		public static Camera main {
			get { return Engine.MainCamera(); }
		}

		float HalfWidth {
			get { return orthographicSize * Screen.width / Screen.height; }
		}

		public Vector3 ViewportToWorldPoint(Vector3 viewport) {
			Vector3 origin = transform.position;
			return new Vector3(origin.x + (viewport.x - 0.5f) * 2 * HalfWidth, origin.y + (viewport.y - 0.5f) * 2 * orthographicSize, origin.z + viewport.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 world) {
			Vector3 origin = transform.position;
			return new Vector3((world.x - origin.x) / (2 * HalfWidth) + 0.5f, (world.y - origin.y) / (2 * orthographicSize) + 0.5f, world.z - origin.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world) {
			Vector3 viewport = WorldToViewportPoint(world);
			return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
		}

		public Ray ScreenPointToRay(Vector3 screen) {
			Vector3 origin = ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, 0));
			return new Ray(origin, new Vector3(0, 0, 1));
		}
	}

	public class TouchScreenKeyboard {
	}
}
