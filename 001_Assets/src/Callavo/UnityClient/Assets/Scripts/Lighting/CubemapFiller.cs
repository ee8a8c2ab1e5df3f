/*
 * Fills each texel of all six CubemapStorage faces with the IFiller value for the unit direction
 * from the cube center through that texel, taking faces in +X, -X, +Y, -Y, +Z, -Z order.
 */
using UnityEngine;

public class CubemapFiller {

	public interface IFiller<T> {
		T getColor(Vector3 direction);
	}

	public static void fillCubemap<T>(CubemapStorage<T> cubemap, IFiller<T> filler) {
		int size = cubemap.size;

		Vector3[] faceDirections = new Vector3[] {
			Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back
		};
		Vector3[] tangents = new Vector3[] {
			Vector3.back, Vector3.forward, Vector3.right, Vector3.right, Vector3.right, Vector3.left
		};

		Vector3[] binormals = new Vector3[] {
			Vector3.down, Vector3.down, Vector3.forward, Vector3.back, Vector3.down, Vector3.down
		};

		// For size 4 the step is 2/3, giving t of -1, -1/3, 1/3, 1, so edge texels sit on cube
		// edges; size 1 would divide by zero.
		float tIncrement = 2.0f / (size - 1f);
		float tStart = -1f;

		for (int i = 0; i < CubemapStorage<T>.faceCount; ++i) {
			T[] face = cubemap.getFace(i);
			Vector3 dir = faceDirections[i];

			Vector3 tangent = tangents[i];
			Vector3 binormal = binormals[i];

			for (int y = 0; y < size; ++y) {
				for (int x = 0; x < size; ++x) {
					float tX = tIncrement * x + tStart;
					float tY = tIncrement * y + tStart;
					Vector3 direction = dir + tangent * tX + binormal * tY;
					face[y * size + x] = filler.getColor(direction.normalized);
				}
			}
		}
	}
}
