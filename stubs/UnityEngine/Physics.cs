// Stand-in for Unity's input, camera, box raycasts and the render components the scripts switch on and off.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>The touches the host set for the current frame.</summary>
	public static class Input
	{
		public static Touch[] touches { get { return Engine.touches; } }
		public static Touch GetTouch(int index) { return Engine.touches[index]; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	/// <summary>Screen pixels are world units: a screen point's ray starts at the camera's z and points along +z.</summary>
	public class Camera : Behaviour
	{
		public static Camera main { get { return Engine.Live<Camera>(typeof(Camera)).FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0, 0, 1)); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>A box at its object's world position, size times scale.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider on an active object within maxDistance and on a layer of layerMask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = default(RaycastHit);
			float best = float.PositiveInfinity;
			foreach (Collider c in Engine.Live<Collider>(typeof(Collider)))
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// Unlike Unity, boxes ignore rotation and have no centre offset, and other
				// colliders count as unit boxes.
				Vector3 size = c is BoxCollider box ? box.size : Vector3.one, scale = c.transform.lossyScale, centre = c.transform.position;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { centre.x - size.x * scale.x / 2, centre.y - size.y * scale.y / 2, centre.z - size.z * scale.z / 2 };
				float[] hi = { centre.x + size.x * scale.x / 2, centre.y + size.y * scale.y / 2, centre.z + size.z * scale.z / 2 };
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (d[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) near = float.PositiveInfinity; continue; }
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < best)
				{
					best = near;
					hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * near };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; color = source.color; }
		/// <summary>
		/// Any property name sets color here; Unity sets only the named property.
		/// </summary>
		public void SetColor(string propertyName, Color value) { color = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Unity's getter hands out a per-renderer copy of the material; this stub returns the
		/// shared one, so a colour set here reaches every renderer sharing it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}
}
