/*
 * Thin wrappers that hand a cubemap's native texture ID and per-face source data to functions in a
 * native library. Each wrapper passes the first element of six per-face arrays by reference, so
 * the native side receives the start of each contiguous array. Afterwards it calls
 * GL.InvalidateState, so Unity drops render state it may have cached before the native call.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

class NativeOptimizations {

	private const String LIBRARY = "native_optimizations";

	[DllImport (LIBRARY, EntryPoint="_resolveDiffuseCubemap")]
	private static extern void _resolveDiffuseCubemap(int textureId, [In] ref Color facePositiveX, [In] ref Color faceNegativeX, [In] ref Color facePositiveY, [In] ref Color faceNegativeY, [In] ref Color facePositiveZ, [In] ref Color faceNegativeZ, ref Color multiplier, int size);
	
	/// <summary>
	/// Face arguments follow CubemapStorage order +X, -X, +Y, -Y, +Z, -Z; width is passed as the
	/// face size, so each face array must hold the cubemap's width squared colors.
	/// </summary>
	public static void resolveDiffuseCubemap(Cubemap cubemap, CubemapStorage<Color> cubemapProto, Color modulator) {
		_resolveDiffuseCubemap(cubemap.GetNativeTextureID(),
		                       ref cubemapProto.getFace(0)[0],
		                       ref cubemapProto.getFace(1)[0],
		                       ref cubemapProto.getFace(2)[0],
		                       ref cubemapProto.getFace(3)[0],
		                       ref cubemapProto.getFace(4)[0],
		                       ref cubemapProto.getFace(5)[0],
		                       ref modulator,
		                       cubemap.width);
		GL.InvalidateState();
	}

	[DllImport (LIBRARY, EntryPoint="_resolveSpecularCubemap")]
	private static extern void _resolveSpecularCubemap(int textureId, [In] ref SpecularCubemapGenerator.LutSampler facePositiveX, [In] ref SpecularCubemapGenerator.LutSampler faceNegativeX, [In] ref SpecularCubemapGenerator.LutSampler facePositiveY, [In] ref SpecularCubemapGenerator.LutSampler faceNegativeY, [In] ref SpecularCubemapGenerator.LutSampler facePositiveZ, [In] ref SpecularCubemapGenerator.LutSampler faceNegativeZ, int lutSize, float power1, float power2, ref Color packedColor11, ref Color packedColor12, ref Color packedColor21, ref Color packedColor22, int faceSize);

	/// <summary>
	/// lutSampler needs six non-empty face arrays, since indexes 0 to 5 are read without checks;
	/// lutSize is passed separately from the cubemap width.
	/// </summary>
	public static void resolveSpecularCubemap(Cubemap cubemap, SpecularCubemapGenerator.LutSampler[][] lutSampler, int lutSize, float power1, float power2, Color packedColor11, Color packedColor12, Color packedColor21, Color packedColor22) {
		_resolveSpecularCubemap(cubemap.GetNativeTextureID(),
		                        ref lutSampler[0][0],
		                        ref lutSampler[1][0],
		                        ref lutSampler[2][0],
		                        ref lutSampler[3][0],
		                        ref lutSampler[4][0],
		                        ref lutSampler[5][0],
		                        lutSize,
		                        power1,
		                        power2,
		                        ref packedColor11,
		                        ref packedColor12,
		                        ref packedColor21,
		                        ref packedColor22,
		                        cubemap.width);
		GL.InvalidateState ();
	}

}
