/*
 * Each frame, turns the wheel's w value into six material values: the derived rate picks one of
 * four offset bands and a blend factor within that band, and the main camera's right-vector z sets
 * an alpha multiplier and a UV rotation. Awake must run first so the setuper and wheel exist, and
 * without a wheel accessor Update does nothing.
 */
using UnityEngine;

public class WheelSpin : MonoBehaviour {
  
  private static readonly Vector4 offset1 = new Vector4(0, 0, 0.5f, 0);
  private static readonly Vector4 offset2 = new Vector4(0.5f, 0, 0, -0.5f);
  private static readonly Vector4 offset3 = new Vector4(0, -0.5f, 0.5f, -0.5f);
  private static readonly Vector4 offset4 = new Vector4(0.5f, -0.5f, 0.5f, -0.5f);
  
  private static readonly float point1 = 20.0f;
  private static readonly float point2 = 60.0f;
  private static readonly float point3 = 100.0f;
  private static readonly float DESIRED_FRAME_TIME = 0.033f; // 30 fps

  
  private static readonly float invPoint1 = 1.0f / point1;
  private static readonly float invPoint2 = 1.0f / point2;
  
  private static readonly float invDelta1 = 1.0f / (point2 - point1);
  private static readonly float invDelta2 = 1.0f / (point3 - point2);
  
  private PelvaLix.IWheel wheel;
  
  private MaterialSetuper setuper;

  /// <summary>
  /// Static cache shared by all instances: the first wheel to update in a frame computes the camera
  /// terms, and the rest reuse them.
  /// </summary>
  private static int CacheFrameCount = -1;
  private static float CacheAlphaMul = 0;
  private static Vector4 CacheAnisoRotate1 = Vector4.zero;
  private static Vector4 CacheAnisoRotate2 = Vector4.zero;

  void Awake() {
    setuper = new MaterialSetuper(gameObject, new string[] {
      "_WheelsOffset",
      "_WheelsFactor1",
      "_WheelsFactor2",
      "_AnisotropyAlpha",
      "_AnisotropyRotate1",
      "_AnisotropyRotate2"
    }, true);
    
    var acc = GetComponent<PELVALIXWheelAccessor>();
    if (acc != null) {
      wheel = acc.wheel;
    }
  }
  
  void Update() {
    if (wheel != null) {
      var swRotationsPerSecond = wheel.w * DESIRED_FRAME_TIME * Mathf.Rad2Deg * Time.timeScale;

      float kA1;
      // Example: a rate of 40 falls in the 20–60 band, giving kA1 = (40-20)/40 = 0.5, offset2,
      // both factors 0.5, and alpha 40/60 ≈ 0.67 times the camera multiplier.
      if (swRotationsPerSecond < point1) {
        kA1 = swRotationsPerSecond * invPoint1;
        setuper.SetVector(0, offset1);
      } else if(swRotationsPerSecond < point2) {
        kA1 = (swRotationsPerSecond - point1) * invDelta1;
        setuper.SetVector(0, offset2);
      } else if (swRotationsPerSecond < point3) {
        kA1 = (swRotationsPerSecond - point2) * invDelta2;
        setuper.SetVector(0, offset3);
      } else {
        kA1 = 1;
        setuper.SetVector(0, offset4);
      }
      
      var kA2 = kA1;
      
      var k1 = 1 - kA1;
      var k2 = kA2;
      setuper.SetVector(1, new Vector4(k1, k1, k1, k1));
      setuper.SetVector(2, new Vector4(k2, k2, k2, k2));

      if (Time.frameCount != CacheFrameCount) {
        float k = -Camera.main.transform.right.z;
          
        var cosA = Mathf.Cos(k);
        var sinA = Mathf.Sin(k);
      
        // right.z lies in [-1, 1], so this multiplier stays between 0.5 and 1.
        CacheAlphaMul = 1 - 0.5f * Mathf.Abs(k);
        // Rows of a 2D rotation by k about UV point (0.5, 0.5); the third components keep that
        // centre fixed.
        CacheAnisoRotate1 = new Vector4(
          cosA,
          -sinA,
          0.5f - (0.5f) * cosA + (0.5f) * sinA,
          0);
        CacheAnisoRotate2 = new Vector4(
          sinA,
          cosA,
          0.5f - (0.5f) * sinA - (0.5f) * cosA,
          0);
        CacheFrameCount = Time.frameCount;
      }
      
      setuper.SetFloat(
        3, CacheAlphaMul * Mathf.Clamp01(swRotationsPerSecond * invPoint2));
      setuper.SetVector(4, CacheAnisoRotate1);
      setuper.SetVector(5, CacheAnisoRotate2);
    }
  }
}
