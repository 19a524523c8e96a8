using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep singletons, static events and saved values in static state.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh scene, built as the example builds it, with no saved values; what the
/// stand-ins print (the sounds) is kept for Sounds.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly Scene s = new Scene ();
    readonly StringWriter log = new StringWriter ();

    protected SceneTest ()
    {
        PlayerPrefs.DeleteAll ();
        Console.SetOut (log);
        Time.deltaTime = 0.1f;
    }

    public void Dispose ()
    {
        s.Unload ();
    }

    /// <summary>
    /// What was printed since the last call.
    /// </summary>
    protected string Sounds ()
    {
        var text = log.ToString ();
        log.GetStringBuilder ().Clear ();
        return text;
    }
}
