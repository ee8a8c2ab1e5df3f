// Stand-in for the native PelvaLix car-physics library: the plain structs its entry points read and fill
using System;
using UnityEngine;

namespace PelvaLix
{
	/// <summary>Principal moments of inertia of the car body (kg·m²).</summary>
	public struct Inertia
	{
		public float x, y, z;
	}

	/// <summary>The car body as the library sees it: mass, pose, speed, centre of mass (local) and the body's local bounds.</summary>
	public struct RigidBodyDesc
	{
		public float mass;
		public Vector3 position, velocity, angularVelocity, centerOfMass, boundsMin, boundsMax;
		public Quaternion rotation;
		public Inertia inertia;
	}

	/// <summary>A trailer hitched to the car (kept; a car driving straight pulls none).</summary>
	public struct TrailerJoint
	{
		public IntPtr trailer;
		public Vector3 anchor;
	}
}
