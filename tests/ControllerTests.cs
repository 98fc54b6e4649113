/*
 * Drives the exam scene's controller with device scripts: each test builds an Exam and advances
 * Application.RunFrames, where the asserts expect one script line per frame. It then checks the
 * pose, the button and ray colours, the stick-turned heading, the hit memory and MC_Event calls,
 * and the using block destroys the scene afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZENDERIA;

public class ControllerTests
{
    static Material material(Exam exam, string path)
    {
        return exam.scene.controller.transform.Find(path).GetComponent<Renderer>().material;
    }

    [Fact]
    public void Controller_TakesTheTrackerPoseAndShowsButtonsAndRay()
    {
        // The first tracker line's rotation is 90 degrees about y, turning +z into +x; the last
        // line puts the controller at (-3, 1, 0) facing +z.
        using (var exam = new Exam("6dof_tracker 1 2 3 0 0.7071068 0 0.7071068|button 1 1|button 0 0|6dof_tracker -3 1 0 0 0 0 1"))
        {
            var t = exam.scene.controller.transform;
            var ray = t.Find("Controller/RAY").GetComponent<LineRenderer>();
            Application.RunFrames(1);
            Exam.Near(new Vector3(1, 2, 3), t.position);
            Exam.Near(Vector3.right, t.forward);
            Assert.Equal(Color.green, ray.material.color);
            // Nothing is hit, so the end point is expected 1000 units along +x from (1, 2, 3).
            Exam.Near(new Vector3(1001, 2, 3), ray.GetPosition(1));
            Application.RunFrames(1);
            Assert.Equal(Color.green, material(exam, "Controller/Model/trigger").color);
            Assert.Equal(Color.green, material(exam, "Controller/Model/menu").color);
            Application.RunFrames(1);
            Assert.Equal(Color.black, material(exam, "Controller/Model/trigger").color);
            Assert.Equal(Color.black, material(exam, "Controller/Model/menu").color);
            Application.RunFrames(1);
            Assert.Equal(Color.cyan, ray.material.color);
            Exam.Near(new Vector3(-3, 1, 0), ray.GetPosition(0));
            // Now the ray stops on answer A's face at z = 4.95, the same hit the memory test
            // checks.
            Exam.Near(new Vector3(-3, 1, 4.95f), ray.GetPosition(1));
        }
    }

    [Fact]
    public void WithoutTracker_TheStickTurnsTheControllerAndShowsTheIndicator()
    {
        using (var exam = new Exam("stick 600 0|stick 0 0", haveTracker: false))
        {
            var t = exam.scene.controller.transform;
            var indicator = t.Find("Controller/Indicator").gameObject;
            Application.RunFrames(1);
            // The stick value 600 is expected to leave a yaw of exactly 2 degrees toward +x after
            // one frame.
            Exam.Near(new Vector3(Mathf.Sin(2 * Mathf.Deg2Rad), 0, Mathf.Cos(2 * Mathf.Deg2Rad)), t.forward);
            Assert.True(indicator.activeSelf);
            Exam.Near(Quaternion.Euler(-90, 90, 180) * Vector3.forward, indicator.transform.localRotation * Vector3.forward);
            Application.RunFrames(1);
            Assert.False(indicator.activeSelf);
            // With the stick back at 0 the indicator hides, yet the heading holds.
            Exam.Near(new Vector3(Mathf.Sin(2 * Mathf.Deg2Rad), 0, Mathf.Cos(2 * Mathf.Deg2Rad)), t.forward);
        }
    }

    [Fact]
    public void ControllerOptionWithoutController_SwitchesItOff()
    {
        using (var exam = new Exam("", controller: false))
        {
            Application.RunFrames(1);
            Assert.False(exam.scene.controller.gameObject.activeSelf);
        }
    }

    [Fact]
    public void Rh2Memory_RemembersTheHitThatOnTriggerHandsIt()
    {
        using (var exam = new Exam("6dof_tracker -3 1 0 0 0 0 1|button 1"))
        {
            Application.RunFrames(2);
            var m = exam.scene.memory;
            Assert.Equal("A", m.targetObj.name);
            Assert.Same(exam.Question(1).gameObject, m.targetObj.transform.parent.parent.gameObject);
            Exam.Near(new Vector3(-3, 1, 4.95f), m.hitPoint);
            // A ray along +z meets the face whose normal is (0, 0, -1), 4.95 from its origin at z
            // = 0.
            Exam.Near(new Vector3(0, 0, -1), m.hitNormal);
            Assert.Equal(4.95f, m.distance, 3);
        }
    }

    [Fact]
    public void MC_Event_CallsEnterClickAndLeaveOfItsOwnObject()
    {
        // Frames: aim at Next at (0, -1), aim at GoOn at (2, -1), press, release, then aim back at
        // Next.
        using (var exam = new Exam("6dof_tracker 0 -1 0 0 0 0 1|6dof_tracker 2 -1 0 0 0 0 1|button 1|button 0|6dof_tracker 0 -1 0 0 0 0 1"))
        {
            var calls = new List<string>();
            var ev = exam.scene.game.TestPanel.transform.Find("GoOn").gameObject.AddComponent<MC_Event>();
            ev.OnEnter.AddListener(() => calls.Add("enter"));
            ev.OnClick.AddListener(() => calls.Add("click"));
            ev.OnLeave.AddListener(() => calls.Add("leave"));
            ev.gameObject.SetActive(false);
            ev.gameObject.SetActive(true);
            Application.RunFrames(1);
            Assert.Empty(calls);
            Application.RunFrames(4);
            // Only frames 2 to 5 fire: the ray entering GoOn, the press and release, then the ray
            // leaving it.
            Assert.Equal(new[] { "enter", "click", "leave" }, calls);
        }
    }

    [Fact]
    public void MC_Event_ReportsAMissingController()
    {
        var go = new GameObject("target");
        // No Exam is built, so the MC_Event is expected to find no controller, and the first
        // logged warning or error must name MC_Controller.
        var errors = Exam.Errors(() => go.AddComponent<MC_Event>());
        Object.Destroy(go);
        Assert.Equal("虚拟控制器名字不是\"MC_Controller\"", errors[0]);
    }
}
