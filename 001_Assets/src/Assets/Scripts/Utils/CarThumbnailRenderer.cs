/*
 * Renders car thumbnails from a camera into PNG files under the persistent data folder and reads
 * them back with an in-memory cache keyed by car id. Render with a car id picks the size from the
 * quality setting and writes the file. GetThumbnail loads the file and caches the texture. Clear
 * deletes both the folder and the cache.
 */
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CarThumbnailRenderer : InjectTarget
{
    public const int MAX_SIZE_LO = 128;

    public const int MAX_SIZE_HI = 256;

    public const int DEFAULT_WIDTH = 512;

    public const int DEFAULT_HEIGHT = 392;

    public const int DEFAULT_H_OFFSET = 40;

    public static readonly string APP_THUMBNAILS_PATH = Application.persistentDataPath + "/CarThumbnails";

    private Dictionary<long, Texture2D> _thumbnailsCache = new Dictionary<long, Texture2D>();

	private static void PreparePathIfNotExists(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }
    
	public void Clear()
    {
        if (Directory.Exists(APP_THUMBNAILS_PATH))
        {
            Directory.Delete(APP_THUMBNAILS_PATH, true);
        }
        _thumbnailsCache.Clear();
    }

	/// <summary>
	/// Cached textures are returned unless the id equals currId, and a car just re-rendered under
	/// currId is reloaded from disk and replaces its cache entry. Returns null when no file exists.
	/// </summary>
	public Texture2D GetThumbnail(PlayerCar car, long currId = -1)
    {
        if (_thumbnailsCache.ContainsKey(car.Id) && car.Id != currId)
        {
            return _thumbnailsCache[car.Id];
        }

        string fullPath = APP_THUMBNAILS_PATH + "/" + car.Id + ".png";
        if (File.Exists(fullPath))
        {
            Texture2D tex = new Texture2D(0, 0);
            tex.LoadImage(File.ReadAllBytes(fullPath));
            if (car.Id != currId)
            {
                _thumbnailsCache.Add(car.Id, tex);
            } else
            {
                _thumbnailsCache[car.Id] = tex;
            }

            return tex;
        }
        return null;
    }

	public void Render(string carId, Camera camera)
    {
        // Half resolution gives 128x98 with offset 10, otherwise 256x196 with offset 20.
        float resFactor = QualityManager.useHalfResolutionTextures ? 0.25f : 0.5f;
        Render((int)(DEFAULT_WIDTH * resFactor), (int) (DEFAULT_HEIGHT * resFactor), (int) (DEFAULT_H_OFFSET * resFactor), APP_THUMBNAILS_PATH, carId, camera);
    }

	public void Render(int width, int height, int horzOffset, string path, string fileName, Camera camera)
    {
        PreparePathIfNotExists(path);
        Texture2D tex = Render(width, height, horzOffset, camera);
        File.WriteAllBytes(path + "/" + fileName + ".png", tex.EncodeToPNG());
    }

	public Texture2D Render(int width, int height, int horzOffset, Camera camera)
    {
        // The render target is wider by horzOffset, and ReadPixels copies from x = horzOffset, so
        // the leftmost horzOffset columns are cut off.
        RenderTexture rTex = new RenderTexture(width + horzOffset, height, 16, RenderTextureFormat.ARGB32);
		Texture2D result = new Texture2D(width, height, TextureFormat.ARGB32, false);
		camera.targetTexture = rTex;
		camera.Render();
		camera.targetTexture = null;

        FullScreenRenderer.setRT(rTex);

        result.ReadPixels(new Rect(horzOffset, 0, width, height), 0, 0);
		FullScreenRenderer.setRT(null);

		rTex = null;
        return result;
    }
}
