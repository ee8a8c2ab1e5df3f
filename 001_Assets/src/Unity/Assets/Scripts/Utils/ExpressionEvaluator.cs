/*
 * Resolves dotted member paths by reflection, reading a field or property at each step, and
 * invokes methods named in such paths. With a null object the first segment names a type, looked
 * up first with Type.GetType and then in every loaded assembly.
 */
using System;
using System.Linq;
using System.Reflection;

public class ExpressionEvaluator
{
	public static object GetValue( object obj, string expression )
	{
		var path = expression.Split('.');
		int i = 0;
		if(obj == null)
		{
			var clazz = Type.GetType(path[0]) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(path[0])).FirstOrDefault(t => t != null);
			var field = clazz.GetField(path[1]);
			if( field != null )
			{
				obj = field.GetValue(null);
			}
			else
			{
				var property = clazz.GetProperty(path[1]);
				obj = property.GetValue(null, null);
			}
			// With a null object, "Foo.Bar.Baz" reads the static Foo.Bar, then Baz on that value;
			// at each step a field wins over a property of the same name.
			i += 2;
		}
		for(; i < path.Length; i++)
		{
			var field = obj.GetType().GetField(path[i]);
			if( field != null )
			{
				obj = field.GetValue(obj);
			}
			else
			{
				var property = obj.GetType().GetProperty(path[i]);
				if( property != null )
				{
					obj = property.GetValue(obj, null);
				}
				else
				{
					throw new Exception("Field " + path[i] + " not found in " + obj); 
				}
			}
		}
		return obj;
	}

	public static void Invoke( object obj, string expression, params object[] parameters )
	{
		// Parentheses are stripped, so "Foo.Run()" becomes ["Foo", "Run"]; arguments come only
		// from parameters.
		var path = expression.Replace("(", string.Empty).Replace(")", string.Empty).Split('.');
		
		if(obj != null)
		{
			var method = obj.GetType().GetMethod(path[0]);
			method.Invoke(obj, parameters);
		}
		else
		{
			var type = Type.GetType(path[0]) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(path[0])).FirstOrDefault(t => t != null);
			// Static paths of two segments call a static method, and paths of three call a method
			// on a static property's value; other lengths do nothing.
			if(path.Length == 2)
			{
				var method = type.GetMethod(path[1]);
				method.Invoke(null, parameters);
			}
			else if(path.Length == 3)
			{
				obj = type.GetProperty(path[1]).GetValue(null, null);
				var method = obj.GetType().GetMethod(path[2]);
				method.Invoke(obj, parameters);	
			}
		}
	}
}
