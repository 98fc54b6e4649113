/*
 * Checks the tween demos by placing their targets, advancing a set number of frames, and comparing
 * positions, rotations, scales or slider values. Frame counts are multiples of 30, so each check
 * lands at a tween's end or midpoint. The slider fact treats 60 frames as one second. Each fact
 * destroys the objects it made, or wraps its scene in an Exam that is disposed at the end.
 */
using UnityEngine;
using Xunit;

public class TweenTests
{
    [Fact]
    public void Basics_MovesBothCubesThereAndBackForEver()
    {
        var a = new GameObject("cubeA").transform;
        var b = new GameObject("cubeB").transform;
        a.position = new Vector3(1, 0, 0);
        b.position = new Vector3(0, 0, 3);
        var basics = new GameObject("basics").AddComponent<Basics>();
        basics.cubeA = a;
        basics.cubeB = b;
        // After 30 frames cubeA sits at (0,1,0), and after 60 at (-1,2,0) while cubeB has moved by
        // (-2,2,0). After 60 more both are home again, and 300 more end back at cubeA's far point,
        // so the motion repeats.
        Application.RunFrames(30);
        Exam.Near(new Vector3(0, 1, 0), a.position);
        Application.RunFrames(30);
        Exam.Near(new Vector3(-1, 2, 0), a.position);
        Exam.Near(new Vector3(-2, 2, 3), b.position);
        Application.RunFrames(60);
        Exam.Near(new Vector3(1, 0, 0), a.position);
        Exam.Near(new Vector3(0, 0, 3), b.position);
        Application.RunFrames(300);
        Exam.Near(new Vector3(-1, 2, 0), a.position);
        foreach (var t in new[] { a, b, basics.transform })
            Object.Destroy(t.gameObject);
    }

    [Fact]
    public void Sequences_RisesTurnsFlattensAndSlidesThenPlaysBackFourLoops()
    {
        var target = new GameObject("target").transform;
        var sequences = new GameObject("sequences").AddComponent<Sequences>();
        sequences.target = target;
        // The 60-frame steps trace the sequence: it rises and turns to (2,2,0) at 135 degrees,
        // then slides to x 4 while flattening y scale to 0.2. It then comes back through (2,2,0)
        // to the origin with rotation and scale restored.
        Application.RunFrames(60);
        Exam.Near(new Vector3(2, 2, 0), target.position);
        Exam.Near(new Vector3(0, 135, 0), target.eulerAngles);
        Exam.Near(Vector3.one, target.localScale);
        Application.RunFrames(60);
        Exam.Near(new Vector3(4, 2, 0), target.position);
        Exam.Near(new Vector3(1, 0.2f, 1), target.localScale);
        Application.RunFrames(60);
        Exam.Near(new Vector3(2, 2, 0), target.position);
        Exam.Near(Vector3.one, target.localScale);
        Application.RunFrames(60);
        Exam.Near(Vector3.zero, target.position);
        Exam.Near(Vector3.zero, target.eulerAngles);
        // The checks after 240 and then 60 more frames expect the target to rest at the origin
        // with unit scale.
        Application.RunFrames(240);
        Exam.Near(Vector3.zero, target.position);
        Application.RunFrames(60);
        Exam.Near(Vector3.zero, target.position);
        Exam.Near(Vector3.one, target.localScale);
        Object.Destroy(target.gameObject);
        Object.Destroy(sequences.gameObject);
    }

    [Fact]
    public void GameController_EasesTheSliderToIndexOverCountInOneSecond()
    {
        using (var exam = new Exam(""))
        {
            // One second in, the slider shows index 1 of count 3, which is 1/3. After
            // NextBtnOnClick it is halfway to 2/3 at 30 frames, which is 0.5, and it reaches 2/3
            // at 60.
            var slider = exam.scene.game.slider;
            Application.RunFrames(60);
            Assert.Equal(1 / 3f, slider.value, 4);
            exam.scene.game.NextBtnOnClick();
            Application.RunFrames(30);
            Assert.Equal(0.5f, slider.value, 4);
            Application.RunFrames(30);
            Assert.Equal(2 / 3f, slider.value, 4);
        }
    }
}
