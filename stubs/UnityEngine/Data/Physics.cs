// Stand-in for the Unity engine: physics data holders (colliders, Rigidbody); there is no physics world, so casts hit nothing
namespace UnityEngine
{
	/// <summary>
	/// There is no physics world. Linecast always misses, and a Rigidbody's velocity never moves
	/// the object, unlike in Unity's simulation.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component
	{
		Vector3 m_velocity;
		bool m_sleeping;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; m_sleeping = false; } }
		public void Sleep() { m_sleeping = true; m_velocity = Vector3.zero; }
		public bool IsSleeping() { return m_sleeping; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Transform transform { get; set; }
	}

	public static class Physics
	{
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
