/*
 * Tests ExpressionEvaluator's dotted paths: with a null root the path starts at a type name and
 * walks static and instance fields and properties, and with an object root it starts at that
 * object's members. Invoke follows the same kind of path to a method and calls it with either no
 * argument or one string, and the static flags show whether the call reached it.
 */
using System;

using UnityEngine;

using NUnit.Framework;

[TestFixture]
public class ExpressionEvaluatorTest
{
	/// <summary>
	/// Static so that both static and instance targets can set them; each invoke test clears the
	/// flag it checks before calling.
	/// </summary>
	public static bool staticMethodInvoked;
	public static bool methodInvoked;
	
	public TestObject o = new TestObject();
	public static TestObject staticO = new TestObject();

	/// <summary>
	/// Set in Init before every test so paths through ExpressionEvaluatorTest.Instance reach the
	/// running fixture and its field o.
	/// </summary>
	private static ExpressionEvaluatorTest instance;
	public static ExpressionEvaluatorTest Instance
	{
		get { return instance; }
	}
	
	[SetUp]
	public void Init()
	{
		instance = this;
	}

	[Test]
	public void EvaluateFieldValue()
	{
		Assert.That(ExpressionEvaluator.GetValue(null, "ExpressionEvaluatorTest.staticO.field"), Is.EqualTo("fieldValue"));
	}
	
	[Test]
	public void EvaluateObjectFieldValue()
	{
		Assert.That(ExpressionEvaluator.GetValue(staticO, "field"), Is.EqualTo("fieldValue"));
	}
	
	[Test]
	public void EvaluatePropertyValue()
	{
		Assert.That(ExpressionEvaluator.GetValue(null, "ExpressionEvaluatorTest.staticO.Property"), Is.EqualTo("propertyValue"));
	}
	
	[Test]
	public void EvaluateObjectPropertyValue()
	{
		Assert.That(ExpressionEvaluator.GetValue(staticO, "Property"), Is.EqualTo("propertyValue"));
	}
	
	[Test]
	public void EvaluatePropertiesFieldValue()
	{
		Assert.That(ExpressionEvaluator.GetValue(null, "ExpressionEvaluatorTest.Instance.o.field"), Is.EqualTo("fieldValue"));
	}
	
	[Test]
	public void EvaluatePropertiesPropertyValue()
	{
		Assert.That(ExpressionEvaluator.GetValue(null, "ExpressionEvaluatorTest.Instance.o.Property"), Is.EqualTo("propertyValue"));
	}
	
	/// <summary>
	/// A member name the evaluator cannot find must end in System.Exception rather than a null
	/// result.
	/// </summary>
	[Test,ExpectedException(typeof(Exception))]
	public void EvaluateNonExistingParameter()
	{
		ExpressionEvaluator.GetValue(staticO, "NonExisting");
	}
	
	[Test]
	public void InvokeStaticMethodWithoutParameters()
	{
		staticMethodInvoked = false;
		// A null argument must still reach the parameterless method.
		ExpressionEvaluator.Invoke(null, "ExpressionEvaluatorTest.StaticMethodWithoutParameters", null);
		Assert.True(staticMethodInvoked);
	}
	
	[Test]
	public void InvokeStaticMethodWithParameters()
	{
		staticMethodInvoked = false;
		ExpressionEvaluator.Invoke(null, "ExpressionEvaluatorTest.StaticMethodWithParameters", "value");
		Assert.True(staticMethodInvoked);
	}
	
	[Test]
	public void InvokeMethodWithoutParameters()
	{
		methodInvoked = false;
		ExpressionEvaluator.Invoke(null, "ExpressionEvaluatorTest.Instance.MethodWithoutParameters", null);
		Assert.True(methodInvoked);
	}
	
	[Test]
	public void InvokeMethodWithParameters()
	{
		methodInvoked = false;
		ExpressionEvaluator.Invoke(null, "ExpressionEvaluatorTest.Instance.MethodWithParameters", "value");
		Assert.True(methodInvoked);
	}
	
	[Test]
	public void InvokeObjectMethod()
	{
		methodInvoked = false;
		// Here the root is the fixture itself, so the path is just the method name.
		ExpressionEvaluator.Invoke(Instance, "MethodWithoutParameters", null);
		Assert.True(methodInvoked);
	}
	
	public static void StaticMethodWithoutParameters()
	{
		staticMethodInvoked = true;
	}
	
	public static void StaticMethodWithParameters(string parameter)
	{
		staticMethodInvoked = true;
	}

	public void MethodWithoutParameters()
	{
		methodInvoked = true;
	}
	
	public void MethodWithParameters(string parameter)
	{
		methodInvoked = true;
	}
	
	/// <summary>
	/// Gives the paths a field and a read-only property with fixed values to compare against.
	/// </summary>
	public class TestObject
	{
		public string field = "fieldValue";
		
		public string Property
		{
			get
			{
				return "propertyValue";
			}
		}
	}
}
