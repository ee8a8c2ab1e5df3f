/*
 * Builds and caches specular cubemaps lit by a scene's light sources. setCubemapSize allocates
 * storage. setRenderSettings then stores the clamped dot product of every cubemap direction with
 * up to four light directions, and turns the first two into indices into a 512-entry table.
 * generate and generateWithCache hand these indices, two material colors and two powers to a
 * native resolve step. Callers that use the cache are expected to return each cubemap through
 * removeFromCache. Any change of size or light settings rebuilds the tables and empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;

class SpecularCubemapGenerator {
  
  /// <summary>
  /// Fills each direction with max(0, dot(direction, toward light n)), one channel per light.
  /// </summary>
  private class SpecularCubemapFiller : CubemapFiller.IFiller<Vector4> {
    private Matrix4x4 _lightMatrix;

    public SpecularCubemapFiller(LocationRenderSettings renderSettings) {
      // All four rows are overwritten below, so the identity values do not survive.
      _lightMatrix = Matrix4x4.identity;
      _lightMatrix.SetRow(0, getLightDirection(renderSettings.LightSource1));
      _lightMatrix.SetRow(1, getLightDirection(renderSettings.LightSource2));
      _lightMatrix.SetRow(2, getLightDirection(renderSettings.LightSource3));
      _lightMatrix.SetRow(3, getLightDirection(renderSettings.LightSource4));
    }
    
    Vector4 CubemapFiller.IFiller<Vector4>.getColor(Vector3 direction) {
      Vector4 dir = new Vector4(direction.x, direction.y, direction.z);
      Vector4 dots = _lightMatrix * dir;
      return Vector4.Max(dots, Vector4.zero);
    }
    
    private Vector4 getLightDirection(Light light) {
      if (light != null) {
        // The negated forward points from the surface toward the light. A missing light yields a
        // zero row, so its channel stays 0.
        Vector3 forward = -light.transform.forward;
        return new Vector4(forward.x, forward.y, forward.z, 0);        
      } else {
        return Vector4.zero;
      }
    }
  }
  
  /// <summary>
  /// Shares one cubemap among callers with identical colors and powers, using a reference count.
  /// </summary>
  private class SpecularCubemapCache {
    private Dictionary<int, Value> _cache;

    public SpecularCubemapCache() {
      _cache = new Dictionary<int, Value>();
    }

    /// <summary>
    /// Destroys every cached cubemap, including ones still referenced.
    /// </summary>
    public void clear() {
      foreach (KeyValuePair<int, Value> cachePair in _cache) {
        Object.Destroy(cachePair.Value.cubemap);
      }
      _cache.Clear();
    }
    
    public Cubemap getCubemap(Color color1, float power1, Color color2, float power2) {
      // Example: color1=(1,0,0), color2 black, power1=1 and power2=0 give c1=255, c2=0 and p12=7,
      // so the hash is 262.
      int c1 = (int)(color1.r * 255 + color1.g * 256 * 255 + color1.b * 65536 * 255);
      int c2 = (int)(color2.r * 255 + color2.g * 256 * 255 + color2.b * 65536 * 255) * 16;
      int p12 = (int)(power1 * 7 + power2 * 127);
      
      int hash = p12 + (c1 + c2);

      Value value = null;
      // Different parameters can collide on one hash, so the key is bumped until it finds a free
      // slot or a true match.
      while (_cache.TryGetValue(hash, out value) && !matches(value, color1, power1, color2, power2)) {
        value = null;
        hash++;
      }
      if (value != null) {
        value.refCount++;
      } else {
        value = new Value();
        value.cubemap = generate(color1, power1, color2, power2);
        value.refCount = 1;
        value.color1 = color1;
        value.power1 = power1;
        value.color2 = color2;
        value.power2 = power2;
        _cache.Add(hash, value);
      }
      
      return value.cubemap;
    }
    
    public void releaseRef(Cubemap cubemap) {
      if (cubemap != null ) {
        foreach (KeyValuePair<int, Value> cachePair in _cache) {
          if (cachePair.Value.cubemap == cubemap) {
            cachePair.Value.refCount--;
            // The break right after Remove stops the enumeration before the changed dictionary is
            // touched again.
            if (cachePair.Value.refCount == 0) {
              Object.Destroy(cachePair.Value.cubemap);
              _cache.Remove(cachePair.Key);
            }
            break;
          }
        }
      }
    }
    
    private static bool matches(Value v, Color color1, float power1, Color color2, float power2) {
      return v.color1.Equals(color1) && v.power1.Equals(power1) && v.color2.Equals(color2) && v.power2.Equals(power2);
    }
    
    private class Value {
      public Cubemap cubemap;
      public int refCount;
      public Color color1;
      public float power1;
      public Color color2;
      public float power2;
    }
  }
  
  /// <summary>
  /// Indices into the resolve table for light 1 (index1) and light 2 (index2); the third and fourth
  /// channels are not converted.
  /// </summary>
  public struct LutSampler {
    public short index1;
    public short index2;
  }
  
  private const int LutSize = 512;
  private const float LutSizeMinusOne = LutSize - 1.0f;
  
  private static CubemapStorage<Vector4> _baseCubemap = null;
  private static LutSampler[][] _lutSamplerCubemap = new LutSampler[6][]; // [face][texel]
  
  private static LocationRenderSettings _renderSettings = null;
  private static int _cubemapSize = 0;

  private static SpecularCubemapCache _cache = new SpecularCubemapCache();
  
  public static void setCubemapSize(int cubemapSize) {
    if (cubemapSize != _cubemapSize) {
      var oldRenderSettings = _renderSettings;
      
      // Reallocates the storage for the new size.
      _baseCubemap = new CubemapStorage<Vector4>(cubemapSize);
      for (int i = 0; i < 6; i++) {
        _lutSamplerCubemap[i] = new LutSampler[cubemapSize * cubemapSize];
      }
      _cubemapSize = cubemapSize;
      
      // Cleared so that the equality check in setRenderSettings cannot skip the refill of the
      // new-size tables.
      _renderSettings = null;
      
      if (oldRenderSettings != null) {
        setRenderSettings(oldRenderSettings);
      }
    }
  }
  
  public static void setRenderSettings(LocationRenderSettings renderSettings) {
    // Does nothing until a size has been set.
    if (_renderSettings != renderSettings && _cubemapSize != 0) {
      CubemapFiller.fillCubemap(_baseCubemap, new SpecularCubemapFiller(renderSettings));
      
      int texelsPerFace = _cubemapSize * _cubemapSize;
      for (int faceId = 0; faceId < 6; faceId++) {
        var lutSamplers = _lutSamplerCubemap[faceId];
        var texels = _baseCubemap.getFace(faceId);
        for (int i = 0; i < texelsPerFace; i++) {
          LutSampler lutSampler;
          // A dot product in [0,1] maps to 0..511. For example, 0.5 gives (short)255.5 = 255.
          lutSampler.index1 = (short)(texels[i].x * LutSizeMinusOne);
          lutSampler.index2 = (short)(texels[i].y * LutSizeMinusOne);
          lutSamplers[i] = lutSampler;
        }
      }
      
      _renderSettings = renderSettings;
      
      // Cached cubemaps were built from the old lights and are destroyed.
      clearCache();
    }
  }
  
  public static void clearCache() {
    _cache.clear();
  }
  
  public static Cubemap generateWithCache(Color color1, float power1, Color color2, float power2) {
    if (_cubemapSize == 0) {
      return null; // Disabled
    }
    return _cache.getCubemap(color1, power1, color2, power2);
  }
  
  public static void removeFromCache(Cubemap cubemap) {
    if (cubemap != null) {
      _cache.releaseRef(cubemap);
    }
  }
  
  public static Cubemap generate(Color color1, float power1, Color color2, float power2) {
    if (_renderSettings == null) {
      // Only logs; the code carries on.
      Debug.LogError("Render settings should be assigned before using SpecularCubemapGenerator");
    }
    
    Cubemap cubemap = new Cubemap(_cubemapSize, TextureFormat.ARGB32, true);
    cubemap.name = "SpecularCubemap_" + _cubemapSize + "x" + _cubemapSize;
    cubemap.filterMode = FilterMode.Bilinear;
    cubemap.wrapMode = TextureWrapMode.Clamp;
    
    updateColor(cubemap, color1, power1, color2, power2);
    
    return cubemap;
  }
  
  public static void updateColor(Cubemap cubemap, Color color1, float power1, Color color2, float power2) {
    Vector4 light1 = getLightColor(_renderSettings.LightSource1);
    Vector4 light2 = getLightColor(_renderSettings.LightSource2);
    
    // Component-wise products of each material color with each of the first two lights' color
    // scaled by intensity.
    Vector4 c11 = color1 * light1;
    Vector4 c12 = color1 * light2;
    Vector4 c21 = color2 * light1;
    Vector4 c22 = color2 * light2;
    
    NativeOptimizations.resolveSpecularCubemap(cubemap, _lutSamplerCubemap, LutSize, 
                                               power1, power2, c11, c12, c21, c22);
  }

  private static Vector4 getLightColor(Light light) {
    if (light != null) {
      Vector4 kSun = light.color * light.intensity;
      return kSun;
    } else {
      return Vector4.zero;
    }      
  }
  
}
