using UnityEngine;

public class VignetteAspectCorrection : MonoBehaviour {

  // Use this for initialization
  void Start () {
    var k = Camera.main.aspect / (16.0f/10.0f);
    var scale = gameObject.transform.localScale;
    scale.x *= k;
    gameObject.transform.localScale = scale;
  }
  
  // Update is called once per frame
  void Update () {
  }
}
