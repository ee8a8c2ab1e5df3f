/*
 * Fills the other three quadrants of SourceTexture with rotationally smeared copies of its
 * top-left quadrant (GetPixels rows run bottom up), sweeping 40°, 80° and 120° by default.
 * generate runs one thread per quadrant on the shared texel array, each writing its own rectangle,
 * joins them and uploads the result. Each pixel is a weighted sum of bilinear samples along a
 * spiral arc, then its alpha is reshaped by a power curve.
 */
using UnityEngine;
using System.Threading;

[AddComponentMenu ("Graphics/WheelSpinGenerator")]
public class WheelSpinGenerator : MonoBehaviour {
  
  struct ThreadParams {
    public Sampler sampler;
    public int x0, y0;
    public int width, height;
    public Color[] dstTexels;
    public int stride;
    public int sampleCount;
    public float minRadiusFactor;
    public float maxAngle;
    
    public ThreadParams(Sampler sampler, int x0, int y0, int width, int height, Color[] dstTexels, int stride, int sampleCount, float minRadiusFactor, float maxAngle) {
      this.sampler = sampler;
      this.x0 = x0;
      this.y0 = y0;
      this.width = width;
      this.height = height;
      this.dstTexels = dstTexels;
      this.stride = stride;
      this.sampleCount = sampleCount;
      this.minRadiusFactor = minRadiusFactor;
      this.maxAngle = maxAngle;
    }
  }
  
  /// <summary>
  /// Reads a sub-rectangle of a shared texel array as if it were its own texture, with UVs in [0,1]
  /// spanning that rectangle.
  /// </summary>
  class Sampler {
    private readonly Color[] _texels;
    private readonly int _widthMinusOne;
    private readonly int _heightMinusOne;
    private readonly float _fWidth;
    private readonly float _fHeight;
    private readonly int _baseOffset;
    private readonly int _stride;
    
    private readonly Color _emptyColor = new Color();
    
    public Sampler(Color[] texels, int width, int height, int baseOffset, int stride) {
      _texels = texels;
      _widthMinusOne = width - 1;
      _heightMinusOne = height - 1;
      _fWidth = width;
      _fHeight = height;
      _baseOffset = baseOffset;
      _stride = stride;
    }
    
    public Color fetchBilinear(float u, float v) {
      float fx = u * _fWidth - 0.5f;
      float fy = v * _fHeight - 0.5f;
      int x = (int)fx;
      int y = (int)fy;
      
      // Texels with no right or upper neighbour inside the rectangle, and anything outside it,
      // return transparent black instead of reading past the region.
      if (x >= 0 && x < _widthMinusOne && y >= 0 && y < _heightMinusOne) {
        float kx = fx - x;
        float ky = fy - y;
        
        int i = _baseOffset + y * _stride + x;
        
        int ip = i + _stride;
        Color c01 = Color.Lerp(_texels[i], _texels[i + 1], kx);
        Color c23 = Color.Lerp(_texels[ip], _texels[ip + 1], kx);
        Color res = Color.Lerp(c01, c23, ky);
        return res;
      } else {
        return _emptyColor;
      }
    }
  }
  
  
  public Texture2D SourceTexture;
  public float sampleDensity = 512;
  public float filterKernelPower = 2;
  public float minRadiusFactor1 = 0.8f;
  public float minRadiusFactor2 = 0.8f;
  public float minRadiusFactor3 = 0.8f;
  
  public float maxAngle1 = 40;
  public float maxAngle2 = 80;
  public float maxAngle3 = 120;
  
  public float alphaCorrectionCurvePower = 0.5f;
  
  public void generate() {
    if (SourceTexture == null) {
      return;
    }
    
    float t0 = Time.realtimeSinceStartup;
    var texels = SourceTexture.GetPixels();
    
    // Half-size sampler starting at row height/2: with width×height/2 as base offset and the full
    // width as stride, it sees the top-left quadrant.
    var sampler = new Sampler(texels, SourceTexture.width / 2, SourceTexture.height / 2, SourceTexture.width * SourceTexture.height / 2, SourceTexture.width);
    
    int xdst0 = SourceTexture.width / 2;
    int ydst0 = SourceTexture.height / 2;
    // Sample counts scale with sweep: at density 512, angles of 40°, 80° and 120° give 56, 113 and
    // 170 samples.
    var t1 = fillRectThread(sampler, xdst0, ydst0, xdst0, ydst0, texels, SourceTexture.width, (int)(sampleDensity * maxAngle1 / 360), minRadiusFactor1, maxAngle1);
    var t2 = fillRectThread(sampler, 0, 0, xdst0, ydst0, texels, SourceTexture.width, (int)(sampleDensity * maxAngle2 / 360), minRadiusFactor2, maxAngle2);
    var t3 = fillRectThread(sampler, xdst0, 0, xdst0, ydst0, texels, SourceTexture.width, (int)(sampleDensity * maxAngle3 / 360), minRadiusFactor3, maxAngle3);
    
    t1.Join();
    t2.Join();
    t3.Join();
    
    SourceTexture.SetPixels(texels);
    // Rebuilds mipmaps and drops the CPU-side copy, so GetPixels can't read this texture
    // afterwards.
    SourceTexture.Apply(true, true);
    
    float t1s = Time.realtimeSinceStartup;
    Debug.Log("Wheel spin generator: " + (t1s - t0) + " s");
  }
  
  Thread fillRectThread(Sampler sampler, 
                        int x0, int y0, int width, int height, 
                        Color[] dstTexels, int stride, int sampleCount, 
                        float minRadiusFactor, float maxAngle) {
    var t = new Thread(fillRect);
    // At least one sample, which keeps the later 1/sampleCount and the weight array well defined.
    t.Start(new ThreadParams(sampler, x0, y0, width, height, dstTexels, stride, Mathf.Max(sampleCount, 1), minRadiusFactor, maxAngle));
    return t;
  }
  
  void fillRect(object input) {
    var p = (ThreadParams)input;
    var sampler = p.sampler;
    var x0 = p.x0;
    var y0 = p.y0;
    var width = p.width;
    var height = p.height;
    var dstTexels = p.dstTexels;
    var stride = p.stride;
    var sampleCount = p.sampleCount;
    var minRadiusFactor = p.minRadiusFactor;
    var maxAngle = p.maxAngle;
    
    float invSampleCount = 1.0f / sampleCount;
    
    var sampleFactors = new float[sampleCount];
    float sampleFactorsSum = 0;
    // Weights fall off as (n-i)^power and are normalised to sum to 1, e.g. n=3, power 2: 9, 4, 1
    // over 14 ≈ 0.64, 0.29, 0.07.
    for (int i = 0; i < sampleCount; i++) {
      float f = Mathf.Pow(sampleCount - i, filterKernelPower);
      sampleFactors[i] = f;
      sampleFactorsSum += f;
    }
    float invFactorsSum = 1.0f / sampleFactorsSum;
    for (int i = 0; i < sampleCount; i++) {
      sampleFactors[i] *= invFactorsSum;
    }
    
    // Per-sample rotation step in radians; it is negative, so the arc runs clockwise from the
    // pixel over maxAngle in total.
    float phi = -maxAngle / 180.0f * Mathf.PI * invSampleCount;
    float cphi = Mathf.Cos(phi);
    float sphi = Mathf.Sin(phi);
    
    float invWidth = 1.0f / width;
    float invHeight = 1.0f / height;
    
    // Pixel-centre coordinates centred on the quadrant, running from just above -0.5 to just below
    // 0.5.
    float vtc = 0.5f * invHeight - 0.5f;
    for (int y = 0; y < height; y++) {
      float utc = 0.5f * invWidth - 0.5f;
      for (int x = 0; x < width; x++) {
        float r = Mathf.Sqrt(utc * utc + vtc * vtc);
        float phi2 = Mathf.Atan2(vtc, utc);
        float cphi2 = Mathf.Cos(phi2);
        float sphi2 = Mathf.Sin(phi2);
        // The radius grows by dr per sample, reaching r·(2 - minRadiusFactor) after all samples,
        // e.g. 1.2r for 0.8.
        float dr = r * (1 - p.minRadiusFactor) * invSampleCount;
        
        var res = new Color(0, 0, 0, 0);
        for (int i = 0; i < sampleCount; i++) {
          float u = 0.5f + r * cphi2;
          float v = 0.5f + r * sphi2;
          // Angle addition advances (cphi2, sphi2) by phi without calling Cos and Sin per sample.
          float c = cphi2 * cphi - sphi2 * sphi;
          float s = sphi2 * cphi + cphi2 * sphi;
          cphi2 = c;
          sphi2 = s;
          
          r += dr;
          
          res += sampleFactors[i] * sampler.fetchBilinear(u, v);
        }
        
        // Scaling the whole colour by a^p/a sets alpha to a^p and lifts RGB by the same ratio,
        // e.g. a=0.25, p=0.5 gives alpha 0.5 and RGB doubled; near-zero alpha is just zeroed.
        if (res.a > 1.0f / 255) {
          float f = Mathf.Pow(res.a, alphaCorrectionCurvePower) / res.a;
          res *= f;
        } else {
          res.a = 0;
        }
        
        dstTexels[(y + y0) * stride + x + x0] = res;
        
        utc += invWidth;
      }
      
      vtc += invHeight;
    }
  }
}
