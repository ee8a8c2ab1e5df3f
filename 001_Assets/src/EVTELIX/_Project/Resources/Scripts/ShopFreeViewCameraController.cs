/*
 * Disables the shop's view controller when free view starts, then eases its field-of-view center
 * to the screen middle over several frames.
 */
using System.Collections;
using UnityEngine;

public class ShopFreeViewCameraController : GarageFreeViewCameraController
{
	protected override void DisableViewController()
	{
		ShopEnvironment shopEnvironment = env as ShopEnvironment;
		shopEnvironment.viewController.enabled = false;
		StartCoroutine(ChangeFovCenter(shopEnvironment, new Vector2(0.5f, 0.5f)));
	}

	public static IEnumerator ChangeFovCenter(ShopEnvironment e, Vector2 to)
	{
		Vector2 from = e.viewController.fovCenter;
		float t = 0f;
		while (t < 0.99f)
		{
			e.SetFovCenter(Vector2.Lerp(from, to, t));
			yield return new WaitForEndOfFrame();
			t += Time.smoothDeltaTime * 2f * (1f - t);
		}
		e.SetFovCenter(to);
	}
}
