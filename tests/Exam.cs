using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's exam scene on a device script, with three questions whose answers are A, B and
/// C; disposing it destroys the scene.
/// </summary>
public sealed class Exam : IDisposable
{
    public const string Questions = "张三,2024001\r\n题目,A,B,C,D,答案\r\n1+1=?,2,3,4,5,A\r\n2+2=?,3,4,5,6,B\r\n3+3=?,5,7,6,8,C\r\n";
    public readonly ExamScene scene;

    public Exam(string script, bool haveTracker = true, bool controller = true)
    {
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        File.WriteAllText(Path.GetTempPath() + "csvOpt.csv", Questions);
        scene = ExamScene.Build(Script(script), haveTracker, controller);
    }

    /// <summary>A device script file; "|" stands for a line break.</summary>
    public static string Script(string lines)
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, lines.Replace("|", "\n") + "\n");
        return path;
    }

    /// <summary>Aims the controller's ray along +z through (x, y), then pulls and releases the trigger.</summary>
    public static string Click(float x, float y)
    {
        return string.Format("6dof_tracker {0} {1} 0 0 0 0 1|button 1|button 0|", x, y);
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Xunit.Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    /// <summary>The warnings and errors that run logs.</summary>
    public static List<string> Errors(Action run)
    {
        var errors = new List<string>();
        Application.LogCallback log = (text, trace, type) => { if (type != LogType.Log) errors.Add(text); };
        Application.logMessageReceived += log;
        try { run(); }
        finally { Application.logMessageReceived -= log; }
        return errors;
    }

    public Transform Question(int i) { return scene.content.GetChild(i); }

    public void Dispose() { UnityEngine.Object.Destroy(scene.root); }
}
