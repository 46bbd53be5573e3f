using System;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>
/// Base of the tests that run the frame loop: a fresh engine and a fresh persistentDataPath each.
/// </summary>
[Collection("Engine")]
public abstract class EngineTest : IDisposable
{
    protected readonly string dataPath;

    protected EngineTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Host.Reset(dataPath);
    }

    public void Dispose()
    {
        Host.Reset(dataPath);
        Directory.Delete(dataPath, true);
    }
}
