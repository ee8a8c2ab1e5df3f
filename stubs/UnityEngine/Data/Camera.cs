// Stand-in for the Unity engine: Camera, renders nothing, but its projection and screen/world conversions are computed from its transform
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		Matrix4x4? m_projection;

		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
		public static Camera current { get { return null; } } // no camera is ever rendering

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_projection.HasValue) return m_projection.Value;
				float n = nearClipPlane, f = farClipPlane;
				float cot = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
				Matrix4x4 m = Matrix4x4.zero;
				m[0, 0] = cot / aspect; m[1, 1] = cot;
				m[2, 2] = -(f + n) / (f - n); m[2, 3] = -2f * f * n / (f - n); m[3, 2] = -1f;
				return m;
			}
			set { m_projection = value; }
		}

		// Camera space looks down -z, as in Unity.
		public Matrix4x4 cameraToWorldMatrix
		{
			get
			{
				Matrix4x4 flip = Matrix4x4.identity;
				flip[2, 2] = -1f;
				return Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one) * flip;
			}
		}
		public Matrix4x4 worldToCameraMatrix { get { return cameraToWorldMatrix.inverse; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
			Rect r = pixelRect;
			float w = clip.w != 0f ? clip.w : 1f;
			return new Vector3(r.x + (clip.x / w + 1f) * 0.5f * r.width, r.y + (clip.y / w + 1f) * 0.5f * r.height, -v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			float nx = (position.x - r.x) / r.width * 2f - 1f, ny = (position.y - r.y) / r.height * 2f - 1f;
			Matrix4x4 inv = projectionMatrix.inverse;
			Vector3 a = inv.MultiplyPoint(new Vector3(nx, ny, -1f)), b = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
			float t = b.z != a.z ? (-position.z - a.z) / (b.z - a.z) : 0f;
			return cameraToWorldMatrix.MultiplyPoint(a + (b - a) * t);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(near, far - near);
		}

		// Nothing is drawn.
		public void Render() { }
	}
}
