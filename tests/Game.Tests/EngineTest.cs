/*
 * Gives each frame-loop test a fresh temporary data folder and puts the game assembly's static
 * fields back to their start values before it. The first restart records each type's writable
 * static fields and its readonly ones holding a collection, after running the type's static
 * constructor. Every restart then writes a new copy of each recorded writable value, so a test's
 * changes to a copied collection never reach the record. Readonly dictionaries and lists are
 * instead emptied and refilled in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in this collection run one at a time and never alongside another collection, since they
/// reset shared host and static state.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>
/// Base of the tests that run the frame loop: a fresh engine, a fresh persistentDataPath and the
/// game's static state as at the program's start, each.
/// </summary>
[Collection("Engine")]
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// Unique per test, as xUnit builds a new instance for each test and disposes it afterwards.
    /// </summary>
    protected readonly string dataPath;

    protected EngineTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Host.Reset(dataPath);
        GameStatics.Restart();
    }

    public void Dispose()
    {
        Host.Reset(dataPath);
        Directory.Delete(dataPath, true);
    }

    /// <summary>
    /// A new launch of the program: the game's static fields back to the values they had after
    /// their initializers ran (collections emptied back to their first content).
    /// </summary>
    protected static void RestartProgram()
    {
        GameStatics.Restart();
    }

    private static class GameStatics
    {
        private static List<KeyValuePair<FieldInfo, object>> initial;

        public static void Restart()
        {
            if (initial == null)
            {
                initial = new List<KeyValuePair<FieldInfo, object>>();
                foreach (Type type in typeof(MonoCountdownTimer).Assembly.GetTypes())
                {
                    // Static fields of an open generic type cannot be read, so such a type is
                    // skipped.
                    if (type.IsGenericTypeDefinition)
                    {
                        continue;
                    }
                    // Running the class constructor first makes the recorded values the ones its
                    // initializers set.
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsLiteral && (!field.IsInitOnly || field.GetValue(null) is ICollection))
                        {
                            initial.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
                        }
                    }
                }
            }
            foreach (KeyValuePair<FieldInfo, object> entry in initial)
            {
                if (!entry.Key.IsInitOnly)
                {
                    entry.Key.SetValue(null, Copy(entry.Value));
                }
                else if (entry.Key.GetValue(null) is IDictionary)
                {
                    IDictionary kept = (IDictionary)entry.Key.GetValue(null);
                    kept.Clear();
                    foreach (DictionaryEntry item in (IDictionary)entry.Value)
                    {
                        kept.Add(item.Key, item.Value);
                    }
                }
                else if (entry.Key.GetValue(null) is IList && !entry.Key.FieldType.IsArray)
                {
                    IList kept = (IList)entry.Key.GetValue(null);
                    kept.Clear();
                    foreach (object item in (IList)entry.Value)
                    {
                        kept.Add(item);
                    }
                }
            }
        }

        private static object Copy(object value)
        {
            if (value is IList || value is IDictionary)
            {
                Type type = value.GetType();
                if (type.IsArray)
                {
                    return ((Array)value).Clone();
                }
                // A collection is rebuilt through a constructor taking its own type, or else one
                // taking a generic IEnumerable or IDictionary it implements: a List<int> holding 1
                // and 2 comes back as a new list holding 1 and 2.
                ConstructorInfo fromItems = type.GetConstructor(new[] { type });
                if (fromItems == null)
                {
                    foreach (Type face in type.GetInterfaces())
                    {
                        if (face.IsGenericType && (face.GetGenericTypeDefinition() == typeof(IEnumerable<>) || face.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
                        {
                            fromItems = type.GetConstructor(new[] { face }) ?? fromItems;
                        }
                    }
                }
                if (fromItems != null)
                {
                    return fromItems.Invoke(new[] { value });
                }
            }
            // Anything else, null included, comes back as the same object, so it stays shared with
            // the field.
            return value;
        }
    }
}
