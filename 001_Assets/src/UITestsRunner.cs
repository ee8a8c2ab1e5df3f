/*
 * Runs every UI test fixture in one scene and then quits. Awake sets up the loading root. Start
 * asks NUnitLiteUnityRunner whether to run tests; if so, it keeps this object across scene loads
 * and runs each fixture in the order given, one after another. It then logs a pass along with FPS
 * and memory figures. Any logged error prints a failure message and quits at once.
 */
using NUnit.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITestsRunner : MonoBehaviour
{
	[SerializeField]
	private GameObject loadingRootPrefab = null;

    void Awake()
    {
        UIScreenStaticManager.InstantiateLoadingRoot(loadingRootPrefab);
    }

    IEnumerator Start()
	{
        if (NUnitLiteUnityRunner.RunTests())
        {
            GpuInfo.Clear();
            // Tests load other scenes, so the runner must survive those loads or its coroutine
            // would stop with it.
            DontDestroyOnLoad(this);
			Application.runInBackground = true;
			ApplicationEventDispatcher.OnLogError += (condition, stackTrace, type) =>
			{
                Debug.Log("UI TESTS FAILED");
                Destroy(gameObject);
				Quit();
			};
			yield return StartCoroutine(RunFixture(typeof(UITestLogin)));
            yield return StartCoroutine(RunFixture(typeof(UITestSettings)));
            yield return StartCoroutine(RunFixture(typeof(UITestTutorial)));
            yield return StartCoroutine(RunFixture(typeof(UITestMap)));
			yield return StartCoroutine(RunFixture(typeof(UITestRace)));
            yield return StartCoroutine(RunFixture(typeof(UITestGarage)));
            yield return StartCoroutine(RunFixture(typeof(UITestCustomization)));
            yield return StartCoroutine(RunFixture(typeof(UITestCarPaint)));
            yield return StartCoroutine(RunFixture(typeof(UITestShop)));
            yield return StartCoroutine(RunFixture(typeof(UITestCareer)));
            Debug.Log("UI TESTS PASSED");
            Debug.Log ("FPS/MEM:" + FpsMeter.minFps + " " + FpsMeter.maxMemory);
		}
		Quit();
	}

	private IEnumerator RunFixture(Type type)
	{
		// Each fixture gets a fresh GameObject, which is destroyed once its tests finish.
		UITest test = new GameObject(type.ToString()).AddComponent(type) as UITest;
		yield return StartCoroutine(test.RunTests());
		Destroy(test.gameObject);
	}
	
	public static void Quit()
	{
		Application.Quit();
	}
}
