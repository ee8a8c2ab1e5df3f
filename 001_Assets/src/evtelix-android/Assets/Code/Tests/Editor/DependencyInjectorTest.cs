/*
 * Tests DependencyInjector: InjectObject must fill both public and private [Inject] fields,
 * including fields declared in a base class, and also fill the [Inject] fields of the objects it
 * injects; Resolve on a type that injects itself must throw.
 */
using NUnit.Framework;

[TestFixture]
public class DependencyInjectorTest
{	
	[Test]
	public void InjectField()
	{
		var target = new TestClass();
		DependencyInjector.InjectObject(target);
	
		Assert.NotNull(target.testclass2);
		Assert.NotNull(target.GetTestClass2Private());
		Assert.NotNull(target.testclass2.testclass3);
	}
	
	[Test]
	public void InjectInheritedField()
	{
		var target = new TestClassChild();
		DependencyInjector.InjectObject(target);

		Assert.NotNull(target.testclass2);
		Assert.NotNull(target.GetTestClass2Private());
		Assert.NotNull(target.testclass2.testclass3);		
	}
	
	/// <summary>
	/// CyclicDepencencyClass asks for an instance of its own type, which can never be completed, so
	/// resolving it is expected to throw System.Exception.
	/// </summary>
	[Test,ExpectedException(typeof(System.Exception))]
	public void DetectCyclicDependency()
	{
		var target = DependencyInjector.Resolve<CyclicDepencencyClass>();
	}
}

/// <summary>
/// Declares nothing itself, so every field injected here comes from TestClass.
/// </summary>
class TestClassChild : TestClass
{
	
}

class TestClass
{
	[Inject]
	public TestClass2 testclass2;
	[Inject]
	private TestClass2 testclass2private;
	
	public TestClass2 GetTestClass2Private()
	{
		return testclass2private;
	}
}

class TestClass2 : InjectTarget
{
	[Inject]
	public TestClass3 testclass3;
}

class TestClass3
{
}

class CyclicDepencencyClass: InjectTarget
{
	[Inject]
	private CyclicDepencencyClass me;
}
