// Stand-in for the NUnitLite runner helper the game ran its tests with: runs, in-process with NUnit 3's engine-less API, the NUnit tests of the loaded assemblies but the UI fixtures.
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework.Api;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;

public static class NUnitLiteUnityRunner
{
	// Returns whether no test failed.
	public static bool RunTests()
	{
		var nunit = typeof(NUnitTestAssemblyRunner).Assembly;
		// A test run by an outside runner (the caller's own assembly under `dotnet test`) is not run again from inside itself.
		var current = TestExecutionContext.CurrentContext.CurrentTest;
		var running = current != null && current.TypeInfo != null ? current.TypeInfo.Assembly : nunit;
		bool passed = true;
		foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			if (assembly == nunit || assembly == running || assembly == typeof(NUnitLiteUnityRunner).Assembly || assembly.IsDynamic
				|| !assembly.GetReferencedAssemblies().Any(a => a.Name == nunit.GetName().Name))
				continue;
			var runner = new NUnitTestAssemblyRunner(new DefaultTestAssemblyBuilder());
			runner.Load(assembly, new Dictionary<string, object>());
			var result = runner.Run(TestListener.NULL, new NotUIFixtures());
			LogFailures(result);
			UnityEngine.Debug.Log("Tests of " + assembly.GetName().Name + ": " + result.PassCount + " passed, " + result.FailCount + " failed");
			passed &= result.FailCount == 0 && result.ResultState.Status != TestStatus.Failed;
		}
		return passed;
	}

	// Skips the game's UI fixtures: classes deriving from UITest, which the game runs itself frame by frame.
	class NotUIFixtures : ITestFilter
	{
		public bool Pass(ITest test)
		{
			for (; test != null; test = test.Parent)
				for (var type = test.TypeInfo != null ? test.TypeInfo.Type : null; type != null; type = type.BaseType)
					if (type.Name == "UITest") return false;
			return true;
		}

		public bool IsExplicitMatch(ITest test) { return false; }

		public TNode ToXml(bool recursive) { return AddToXml(new TNode("dummy"), recursive); }

		public TNode AddToXml(TNode parentNode, bool recursive) { return parentNode.AddElement("filter"); }
	}

	static void LogFailures(ITestResult result)
	{
		if (!result.HasChildren && result.ResultState.Status == TestStatus.Failed)
			UnityEngine.Debug.LogError("Test failed: " + result.FullName + ": " + result.Message);
		foreach (var child in result.Children) LogFailures(child);
	}
}
