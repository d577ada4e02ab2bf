using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene of the example as a player would, and keeps what it prints.</summary>
public static class Play
{
    static StringWriter output;

    public static void Start(string scene, params string[] settings)
    {
        output = new StringWriter();
        Console.SetOut(output);
        Assert.True(Host.Load(scene, settings));
    }

    /// <summary>Runs frames until the engine's time reaches the given second.</summary>
    public static void Until(float seconds)
    {
        while (Time.time < seconds && Host.Run("")) { }
    }

    /// <summary>What was printed since the last call.</summary>
    public static string Output()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }
}
