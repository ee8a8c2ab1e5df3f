using UnityEngine;

// One per scene: the lights and ambient the car shaders' reflection cubemaps are made from, and the way cars get their lights there.
public class LocationRenderSettings : MonoBehaviour {
	public static LocationRenderSettings instance;

	public Light LightSource1;
	public Light LightSource2;
	public Light LightSource3;
	public Light LightSource4;
	public Color Ambient = Color.black;
	public int cubemapSize = 16;
	public CarLightsSetter carLightsSetter;

	void Awake() {
		instance = this;
		DiffuseCubemapGenerator.setCubemapSize(cubemapSize);
		DiffuseCubemapGenerator.setRenderSettings(this);
		SpecularCubemapGenerator.setCubemapSize(cubemapSize);
		SpecularCubemapGenerator.setRenderSettings(this);
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	public void SetCarLights(GameObject car) {
		if (carLightsSetter != null) {
			carLightsSetter.SetLights(car);
		}
	}
}
