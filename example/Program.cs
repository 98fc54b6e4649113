using UnityEngine;

/// <summary>
/// Starts the exam: builds its scene and runs frames until Application.Quit. The argument is the
/// device script that the controller plays.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            System.Console.Error.WriteLine("usage: mono Example.exe <device script>");
            return 2;
        }
        ExamScene.Build(System.IO.Path.GetFullPath(args[0]));
        Application.RunFrames(int.MaxValue);
        return 0;
    }
}
