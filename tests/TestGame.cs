using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityStandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as a fresh launch of the game: a new engine, a new data folder, and the game's
/// static state back to its first values, as a new process would have it.
/// </summary>
public static class TestGame
{
    static Dictionary<FieldInfo, object> s_FirstValues;

    public static void Launch()
    {
        Host.Reset();
        Host.Echo = false;
        if (s_FirstValues == null)
        {
            s_FirstValues = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(Global).Assembly.GetTypes().Where(t => !t.Name.Contains("<") && !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        s_FirstValues[field] = field.GetValue(null);
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> first in s_FirstValues)
        {
            first.Key.SetValue(null, first.Value);
        }
    }

    // A new object in the scene being built.
    public static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }
}
