/*
 * A reflection-based service locator that fills [Inject] fields. Resolve creates one instance per
 * type on first use and caches it in components, so every later injection of that type gets the
 * same object. A few types get special construction. ClearCache unloads assets held by three
 * managers and empties the cache, so later requests build new instances.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public sealed class InjectAttribute : Attribute
{
}

public static class DependencyInjector
{
    /// <summary>
    /// Maps each resolved type to its single instance, or to placeholder while that instance is
    /// being built.
    /// </summary>
    public static Dictionary<Type, object> components = new Dictionary<Type, object>();
    private static object placeholder = new object();

    public static void InjectObject(object target)
    {
        foreach (var field in GetInjectFields(target.GetType()))
        {
            field.SetValue(target, Resolve(field.FieldType));
        }
    }

    /// <summary>
    /// Extension form for MonoBehaviours, which Unity constructs itself, so they call it from Awake
    /// or Start.
    /// </summary>
    public static void Inject(this MonoBehaviour target)
    {
        InjectObject(target);
    }

    public static void ClearCache()
    {
        Resolve<UIAssetManager>().UnloadSharedAssets();
        Resolve<CarAssetManager>().UnloadSharedAssets();
        Resolve<BundleManager>().UnloadCoreResources();
        TextureAssetBundle.ClearCache();
        components.Clear();
    }

    private static IEnumerable<FieldInfo> GetInjectFields(Type type)
    {
        if (type == null)
        {
            return Enumerable.Empty<FieldInfo>();
        }
        var flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        // DeclaredOnly plus recursion on BaseType also collects private fields declared in base
        // classes. The recursion ends when BaseType becomes null.
        return type.GetFields(flags).Where(f => HasInjectAttribute(f)).Union(GetInjectFields(type.BaseType));
    }

    private static bool HasInjectAttribute(MemberInfo member)
    {
        return member.GetCustomAttributes(typeof(InjectAttribute), true).Length > 0;
    }

    public static T Resolve<T>()
    {
        return (T) Resolve(typeof(T));
    }

    private static object Resolve(Type type)
    {
        if (components.ContainsKey(type))
        {
            if (placeholder == components[type])
            {
                throw new Exception("Cyclic dependency detected in " + type);
            }
            return  components[type];
        }
        // Because the type is marked before construction, a constructor that resolves the same
        // type again finds placeholder and throws.
        components[type] = placeholder;
        components[type] = CreateComponent(type);
        return components[type];
    }

    private static object CreateComponent(Type type)
    {
        if (type == typeof(EVTELIX.Settings))
        {
            return EVTELIX.Settings.Load();
        }
        else if (type == typeof(EVTELIX.Network.Client))
        {
            return CreateClient();
        }
        else if (type == typeof(InAppPurchaseManager))
        {
            return new GoogleInAppPurchaseManager();
        }
        try
        {
            // Other types need a public parameterless constructor. An exception thrown inside it
            // is rethrown without the reflection wrapper.
            return Activator.CreateInstance(type);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    private static object CreateClient()
    {
        var network = Resolve<EVTELIX.Settings>().Config.Network;
        string[] hostPort;
        if (string.IsNullOrEmpty(Options.Host))
        {
            // With no host option the host is empty and the port is 9090. A value like "host:8080"
            // splits into the host and the port.
            hostPort = new string[] { "", "9090" };
        }
        else
        {
            hostPort = Options.Host.Split(new char[] { ':' });
        }

        // Timeouts are configured in seconds and converted here, so 10 becomes 10000 milliseconds.
        return new EVTELIX.Network.Client
        {
            Host = hostPort[0],
            Port = int.Parse(hostPort[1]),
            ConnectionTimeoutInMillis = network.ConnectionTimeoutInSeconds * 1000,
            ReadTimeoutInMillis = network.ReadTimeoutInSeconds * 1000,
            WriteTimeoutInMillis = network.WriteTimeoutInSeconds * 1000,
            KeepAliveInSeconds = network.KeepAliveInSeconds
        };
    }
}
