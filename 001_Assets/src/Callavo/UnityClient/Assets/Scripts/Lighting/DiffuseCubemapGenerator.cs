/*
 * Builds diffuse lighting cubemaps from a static base cubemap that holds, per direction, the
 * ambient color plus up to four directional lights. setCubemapSize allocates the base storage and
 * setRenderSettings fills it; both are needed before generate, and generateWithCache returns null
 * while no size is set. Each requested color is handed with the base data to native code to
 * produce a GPU cubemap, and cubemaps are shared through a reference-counted cache that
 * removeFromCache releases. Changing render settings refills the base and destroys every cached
 * cubemap.
 */
using System.Collections.Generic;
using UnityEngine;

class DiffuseCubemapGenerator {
	public static void setCubemapSize(int cubemapSize) {
		if (cubemapSize != _cubemapSize) {
			LocationRenderSettings savedRenderSettings = _renderSettings;
			_baseCubemap = new CubemapStorage<Color>(cubemapSize);
			_cubemapSize = cubemapSize;
			// Clearing the settings lets setRenderSettings pass its equality check and refill the
			// newly sized storage.
			_renderSettings = null;
			if (savedRenderSettings != null) {
				setRenderSettings(savedRenderSettings);
			}
		}
	}

	public static void setRenderSettings(LocationRenderSettings renderSettings) {
		if (_renderSettings != renderSettings) {
			// With no size set there is no storage to fill, so the settings are not stored either.
			if (_cubemapSize != 0) {
				CubemapFiller.fillCubemap(_baseCubemap, new DiffuseCubemapFiller(renderSettings));
				_renderSettings = renderSettings;
				clearCache();	
			}
		}
	}

	public static void clearCache() {
		_cache.clear();
	}

	public static Cubemap generateWithCache(Color color) {
		if (_cubemapSize == 0) {
			return null;
		}

		return _cache.getCubemap(color);
	}

	public static void removeFromCache(Cubemap cubemap) {
		if (cubemap != null) {
			_cache.releaseRef(cubemap);
		}
	}

	public static Cubemap generate(Color color) {
		if (_renderSettings == null) {
			Debug.LogError("Render settings should be assigned before using DiffuseCubemapGenerator");
		}

		Cubemap cubemap = new Cubemap(_cubemapSize, TextureFormat.ARGB32, true);
		cubemap.name = "DiffuseCubemap_" + _cubemapSize + "x" + _cubemapSize;

		cubemap.filterMode = FilterMode.Bilinear;
		cubemap.wrapMode = TextureWrapMode.Clamp;
		updateColor(cubemap, color);
		return cubemap;
	}

	public static void updateColor(Cubemap cubemap, Color color) {
		// The cubemap's width must equal the base storage size, since it is passed as the face
		// size to the native call.
		NativeOptimizations.resolveDiffuseCubemap(cubemap, _baseCubemap, color);
	}

	private class DiffuseCubemapCache {

		private class Value {
			public Cubemap cubemap;
			public int refCount;
		}

		private Dictionary<int,Value> _cache = new Dictionary<int, Value>();

		public void clear() {
			foreach (KeyValuePair<int,Value> kvp in _cache) {
				UnityEngine.Object.Destroy(kvp.Value.cubemap);
			}
			_cache.Clear();
		}

		public Cubemap getCubemap(Color color) {
			// Truncated packing of r, g and b into one int; for example pure red gives 255 and
			// pure green gives 65280.
			int key = (int)(color.r * 255f + color.g * 256f * 255f + color.b * 65536f * 255f);

			Value value = null;
			if (_cache.TryGetValue(key, out value)) {
				value.refCount++;
				return value.cubemap;
			}
			else {
				value = new Value();
				value.cubemap = DiffuseCubemapGenerator.generate(color);
				value.refCount = 1;
				_cache.Add(key, value);
				return value.cubemap;
			}
		}

		public void releaseRef(Cubemap cubemap) {
			if (cubemap == null) {
				return;
			}

			// Linear search by cubemap reference; the break right after Remove matters because
			// continuing to enumerate a modified Dictionary throws.
			foreach (KeyValuePair<int,Value> kvp in _cache) {
				if (kvp.Value.cubemap == cubemap) {
					kvp.Value.refCount--;
					if (kvp.Value.refCount == 0) {
						UnityEngine.Object.Destroy(kvp.Value.cubemap);
						_cache.Remove(kvp.Key);
					}
					break;
				}
			}
		}
	}
	private static DiffuseCubemapCache _cache = new DiffuseCubemapCache();

	private class DiffuseCubemapFiller : CubemapFiller.IFiller<Color> {

		private Vector4 _packedColor1;
		private Vector4 _packedColor2;
		private Vector4 _packedColor3;
		private Vector4 _packedColor4;

		private Vector4 _packedAmbient;

		Matrix4x4 _lightMatrix = Matrix4x4.identity;

		public DiffuseCubemapFiller(LocationRenderSettings renderSettings) {
			// Each row is the unit vector pointing toward one light with w of 0, so the matrix
			// times a direction gives the four cosine terms at once.
			_lightMatrix.SetRow(0, getLightDirection(renderSettings.LightSource1));
			_lightMatrix.SetRow(1, getLightDirection(renderSettings.LightSource2));
			_lightMatrix.SetRow(2, getLightDirection(renderSettings.LightSource3));
			_lightMatrix.SetRow(3, getLightDirection(renderSettings.LightSource4));

			_packedColor1 = getPackedColor(renderSettings.LightSource1);
			_packedColor2 = getPackedColor(renderSettings.LightSource2);
			_packedColor3 = getPackedColor(renderSettings.LightSource3);
			_packedColor4 = getPackedColor(renderSettings.LightSource4);

			_packedAmbient = renderSettings.Ambient;
		}

		Color CubemapFiller.IFiller<Color>.getColor(Vector3 direction) {

			Vector4 solidDirection = new Vector4(direction.x, direction.y, direction.z);

			Vector4 intensities = _lightMatrix * solidDirection;

			// Negative results mean the light is behind this direction, so they are clamped to
			// zero.
			intensities = Vector4.Max(intensities, Vector4.zero);

			return _packedAmbient +
				intensities.x * _packedColor1 +
				intensities.y * _packedColor2 +
				intensities.z * _packedColor3 +
				intensities.w * _packedColor4;
		}

		private Vector4 getLightDirection(Light light) {
			if (light != null) {
				Vector3 direction = -light.transform.forward;
				return new Vector4(direction.x, direction.y, direction.z, 0.0f);
			}
			else {
				// A missing light yields a zero row and zero color, so it adds nothing.
				return Vector4.zero;
			}
		}

		private Vector4 getPackedColor(Light light) {
			if (light != null) {
				return light.intensity * light.color;
			}
			else {
				return Vector4.zero;
			}
		}
	}

	private static CubemapStorage<Color> _baseCubemap = null;
	private static LocationRenderSettings _renderSettings = null;
	private static int _cubemapSize = 0;
}
