/*
 * Tests CarThumbnailRenderer: GetThumbnail returns null for a car that has not been rendered, and
 * after Render is called with the car's id string and a camera it returns a texture of at least
 * 256 by 196; the second test then deletes the PNG and camera it created.
 */
using System.IO;

using NUnit.Framework;
using static EVTELIX.Network.Client;

using UnityEngine;

[TestFixture]
public class CarThumbnailRendererTest
{
	/// <summary>
	/// A single renderer instance is shared by both tests in this fixture.
	/// </summary>
	private CarThumbnailRenderer renderer = new CarThumbnailRenderer();
	
	[Test]
	public void NullReturnedIfSnapshotIsNotRendered()
	{
		var car = new EVTELIX.PlayerCars.PlayerCar(null, new EVTELIX.Network.Thrift.Model.PlayerCar());
		var texture = renderer.GetThumbnail(car);
		Assert.Null( texture );
	}
	
	[Test]
	public void SnapshotRenderedSuccessfully()
	{
		var car = new EVTELIX.PlayerCars.PlayerCar(null, new EVTELIX.Network.Thrift.Model.PlayerCar());

		var cameraContainer = new GameObject();
		var camera = cameraContainer.AddComponent<Camera>();
		// The car comes from an empty Thrift PlayerCar, so its id string is "0", which is why
		// 0.png is the file removed below.
		renderer.Render(car.Id.ToString(), camera);
		
		var texture = renderer.GetThumbnail(car);
		Assert.That( texture.width, Is.GreaterThanOrEqualTo(256) );
		Assert.That( texture.height, Is.GreaterThanOrEqualTo(196) );
		
		File.Delete(CarThumbnailRenderer.APP_THUMBNAILS_PATH + "/0.png");
		GameObject.Destroy(camera.gameObject);
	}
}
