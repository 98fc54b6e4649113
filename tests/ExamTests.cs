/*
 * ExamTests checks how the CSV that Exam writes becomes question cells. ExamRunTests drives the
 * exam through script clicks, each Exam.Click taking three frames (aim, press, release), and
 * checks paging, judging, the unanswered warning, scores, camera capture, the saved record and the
 * quit. The tests read static state such as GameController.Count and StudentInfo.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExamTests
{
    [Fact]
    public void LoadCSV_MakesOneQuestionPerLineFromTheTemplate()
    {
        using (var exam = new Exam(""))
        {
            Application.RunFrames(1);
            // Child 0 is not one of the questions; the three CSV question lines fill children 1 to
            // 3.
            Assert.Equal(4, exam.scene.content.childCount);
            var cells = Enumerable.Range(1, 3).Select(i => exam.Question(i).GetComponent<Cell>()).ToArray();
            // The first two CSV lines, student and header, make no question, and each text is
            // prefixed with its 1-based number and 、.
            Assert.Equal(new[] { "1、1+1=?", "2、2+2=?", "3、3+3=?" }, cells.Select(c => c.question_text.text));
            Assert.Equal(new[] { "2", "3", "5" }, cells.Select(c => c.A_text.text));
            Assert.Equal("8", cells[2].D_text.text);
            Assert.Equal(new[] { "A", "B", "C" }, cells.Select(c => c.TrueAnswer));
            Assert.Equal(new[] { true, false, false }, cells.Select(c => c.gameObject.activeSelf));
            // Each cell must own its Text objects rather than share them.
            Assert.NotSame(cells[0].A_text, cells[1].A_text);
            Assert.Equal(3, GameController.Count);
            Assert.Equal("张三", StudentInfo.Name);
            Assert.Equal("2024001", StudentInfo.Num);
        }
    }
}

public class ExamRunTests
{
    /// <summary>
    /// Next, Last and GoOn are clicks on the buttons at x = 0, -2 and 2 of row y = -1.
    /// </summary>
    static readonly string Next = Exam.Click(0, -1), Last = Exam.Click(-2, -1), GoOn = Exam.Click(2, -1);

    static bool[] shown(Exam exam)
    {
        return Enumerable.Range(1, 3).Select(i => exam.Question(i).gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void NextAndLast_MoveBetweenQuestionsAndHideAtTheEnds()
    {
        using (var exam = new Exam(Next + Next + Last + Last))
        {
            var g = exam.scene.game;
            Application.RunFrames(1);
            Assert.False(g.LestBtn.activeSelf);
            // The frame counts add up: after 3 frames one Next click is done, after 6 two, and
            // after 12 both Last clicks.
            Application.RunFrames(2);
            Assert.Equal(new[] { false, true, false }, shown(exam));
            Assert.True(g.LestBtn.activeSelf && g.nextBtn.activeSelf);
            Application.RunFrames(3);
            Assert.Equal(new[] { false, false, true }, shown(exam));
            Assert.False(g.nextBtn.activeSelf);
            Application.RunFrames(6);
            Assert.Equal(new[] { true, false, false }, shown(exam));
            Assert.True(g.nextBtn.activeSelf);
            Assert.False(g.LestBtn.activeSelf);
        }
    }

    [Fact]
    public void ReleasingTheTriggerOnAnAnswer_JudgesItAndTurnsTheToggleOn()
    {
        using (var exam = new Exam(Exam.Click(-1, 1) + Exam.Click(-3, 1)))
        {
            // After aiming at B at (-1, 1) and pressing, nothing is judged yet; the answer comes
            // with the release in frame 3.
            Application.RunFrames(2);
            var cell = exam.Question(1).GetComponent<Cell>();
            Assert.False(cell.IsAnswer);
            Application.RunFrames(1);
            Assert.True(cell.IsAnswer);
            Assert.Equal("B", cell.myAnswer);
            Assert.False(cell.gotit);
            Assert.True(exam.Question(1).Find("Answers/B").GetComponent<Toggle>().isOn);
            Assert.False(exam.Question(2).GetComponent<Cell>().IsAnswer);
            Application.RunFrames(3);
            // Frames 4 to 6 click A at (-3, 1), which replaces B and matches the true answer.
            Assert.Equal("A", cell.myAnswer);
            Assert.True(cell.gotit);
        }
    }

    [Fact]
    public void SubmitWithAQuestionUnanswered_ShowsTheWarningFor2Seconds()
    {
        using (var exam = new Exam(Exam.Click(-3, 1) + GoOn))
        {
            var g = exam.scene.game;
            Application.RunFrames(6);
            Assert.True(g.GoOnErrorText.activeSelf);
            Assert.True(g.TestPanel.activeSelf);
            Assert.False(g.ScorePanel.activeSelf);
            // Still visible after 119 further frames and gone at the 120th: the asserts count 2
            // seconds as 120 frames.
            Application.RunFrames(119);
            Assert.True(g.GoOnErrorText.activeSelf);
            Application.RunFrames(1);
            Assert.False(g.GoOnErrorText.activeSelf);
        }
    }

    [Fact]
    public void AllAnswersRight_Score100()
    {
        using (var exam = new Exam(""))
        {
            Application.RunFrames(1);
            foreach (var answer in new[] { "A", "B", "C" })
                exam.Question(answer[0] - 'A' + 1).GetComponent<Cell>().JudgeAnswer(answer);
            exam.scene.game.GoOnBtnOnClick();
            Assert.Equal("100", exam.scene.game.scoreText.text);
        }
    }

    [Fact]
    public void CaptureCamera_ReadsARectWithAnOffsetFromTheCameraImage()
    {
        using (var exam = new Exam(""))
        {
            var shot = exam.scene.root.transform.Find("Camera").GetComponent<screenShot>();
            var photo = shot.CaptureCamera(shot.ne, new Rect(10, 10, 32, 24), Path.GetTempFileName());
            // (31, 23) is the far corner of the 32 by 24 rect, expected to hold the camera's
            // background colour since nothing is drawn.
            Assert.Equal(shot.ne.backgroundColor, photo.GetPixel(31, 23));
        }
    }

    /// <summary>
    /// Two answers right and one wrong, submit, open the results folder, then Quit: the run
    /// ends at the frame of the click.
    /// </summary>
    [Fact]
    public void FullExam_ScoresWritesTheRecordOpensTheFolderAndQuits()
    {
        var folder = Path.Combine(Application.dataPath, "ScreenShot");
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        var bin = Path.Combine(Path.GetTempPath(), "explorer-bin");
        Directory.CreateDirectory(bin);
        var explorer = Path.Combine(bin, "explorer.exe");
        // An executable shell script named explorer.exe, put first on PATH, writes its first
        // argument to explorer.exe.arg, showing which folder was opened.
        File.WriteAllText(explorer, "#!/bin/sh\nprintf '%s' \"$1\" > \"$0.arg\"\n");
        File.Delete(explorer + ".arg");
        Process.Start("chmod", "+x " + explorer).WaitForExit();
        Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));

        // A right, B right, then A where C is right: two of three gives 66, as 200/3 is cut to a
        // whole number.
        string script = Exam.Click(-3, 1) + Next + Exam.Click(-1, 1) + Next + Exam.Click(-3, 1) + GoOn;
        using (var exam = new Exam(script + Exam.Click(-1, -1) + Exam.Click(1, -1) + Next))
        {
            // Eight clicks of three frames end at frame 24, the release on (1, -1), so the last
            // Next is never read; nothing may log a warning or error.
            Assert.Empty(Exam.Errors(() => Assert.Equal(24, Application.RunFrames(1000))));

            var g = exam.scene.game;
            Assert.False(g.TestPanel.activeSelf);
            Assert.True(g.ScorePanel.activeSelf);
            Assert.Equal(new[] { "66", "66", "张三", "张三", "2024001", "2024001" },
                new[] { g.scoreText, g.publicText, g.nameText, g.publicNameText, g.numText, g.publicNumText }.Select(t => t.text));
            var jpg = File.ReadAllBytes(Directory.GetFiles(folder, "张三_2024001_*.jpg").Single());
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2));
            var csv = File.ReadAllText(Directory.GetFiles(folder, "张三_2024001_*.csv").Single());
            Assert.Equal("考生姓名,张三\r\n考生学号,2024001\r\n考生分数,66\r\n题号,考生答案,正确答案,是否正确\r\n" +
                "1,A,A,正确\r\n2,B,B,正确\r\n3,A,C,错误\r\n", csv);

            // The script's output can come after the run, so the test polls for it up to 50 times
            // 100 ms.
            for (int i = 0; i < 50 && !File.Exists(explorer + ".arg"); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(folder.Replace("/", "\\"), File.ReadAllText(explorer + ".arg"));
        }
    }

    [Fact]
    public void OpenDirectory_ReportsAMissingFolder()
    {
        var errors = Exam.Errors(() => GameController.OpenDirectory(Path.Combine(Path.GetTempPath(), "no-such-folder")));
        Assert.StartsWith("No Directory: ", errors.Single());
    }
}
