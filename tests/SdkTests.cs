/*
 * Exercises the SDK helpers one at a time. Each xUnit fact builds the objects it needs, drives
 * them through public calls or Unity frames, and asserts on what they leave behind. Unity-backed
 * facts destroy the GameObjects they create at the end. Static state such as DynamicData,
 * DontDestroy.Instance and EvalComponent._instance is shared across facts. Facts that rely on
 * component startup run Application.RunFrames before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using Utility;
using Xunit;
using ZENDERIA;
using ZENDERIA.NetworkSimulate;

public class SdkTests
{
    /// <summary>
    /// Pushes one outgoing and one incoming packet through a NetworkSimulator and records the last
    /// byte of the length each callback reports. Send is given length 2 of a 3-byte array, so a
    /// delivered send logs "sent 2", not 9, and the incoming byte is 3. With waitMs above zero
    /// nothing may arrive on the first Update, and a second Update after the sleep collects the
    /// delayed packets.
    /// </summary>
    static List<string> simulate(float lossRate, IDelayGenerator delay, int waitMs)
    {
        var got = new List<string>();
        var sim = new NetworkSimulator(lossRate, delay);
        sim.OnSendData += (data, len) => got.Add("sent " + data[len - 1]);
        sim.OnRecvData += (data, len) => got.Add("received " + data[len - 1]);
        sim.Send(new byte[] { 1, 2, 9 }, 2);
        sim.Input(new byte[] { 3 }, 1);
        sim.Update();
        if (waitMs > 0)
        {
            Assert.Empty(got);
            Thread.Sleep(waitMs);
            sim.Update();
        }
        return got;
    }

    [Fact]
    public void NetworkSimulator_DeliversAfterTheDelayAndDropsAtTheLossRate()
    {
        // Zero delay delivers on the first Update. The 0.1 s fixed delay and the 0.05 to 0.1 s
        // range both fall under the 150 ms wait. A loss rate of 1 drops both directions.
        Assert.Equal(new[] { "sent 2", "received 3" }, simulate(0, new FixedDelay(0), 0));
        Assert.Equal(new[] { "sent 2", "received 3" }, simulate(0, new FixedDelay(0.1f), 150));
        Assert.Equal(new[] { "sent 2", "received 3" }, simulate(0, new RangeDelay(0.05f, 0.1f), 150));
        Assert.Empty(simulate(1, new FixedDelay(0), 0));
    }

    [Fact]
    public void FusionSetter_ShowsSizesAndHidesTheEdges()
    {
        var fusion = new GameObject("fusion").AddComponent<FusionSetter>();
        // The edges get RectTransforms because FusionTest and CloseFusion are checked through
        // their sizeDelta.
        var edges = new[] { "top", "bottom", "left", "right" }.Select(n => new GameObject(n, typeof(RectTransform))).ToArray();
        fusion.top = edges[0];
        fusion.bottom = edges[1];
        fusion.left = edges[2];
        fusion.right = edges[3];
        fusion.FusionTest();
        // After FusionTest only top and bottom are active, bottom is 0 wide by 100 high, and left
        // stays at zero size.
        Assert.Equal(new[] { true, true, false, false }, edges.Select(e => e.activeSelf));
        Assert.Equal(new Vector2(0, 100), edges[1].GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(Vector2.zero, edges[2].GetComponent<RectTransform>().sizeDelta);
        // CloseFusion deactivates all four edges and resets top's size to zero.
        fusion.CloseFusion();
        Assert.Equal(new[] { false, false, false, false }, edges.Select(e => e.activeSelf));
        Assert.Equal(Vector2.zero, edges[0].GetComponent<RectTransform>().sizeDelta);
        foreach (var go in edges.Concat(new[] { fusion.gameObject }))
            UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void SurfaceCorrection_RendersEachFrameThroughItsShaderWithNegatedCurvature()
    {
        // The test expects a Camera on the same object once SurfaceCorrection is added, and
        // renders it into a 4 by 2 target.
        var correction = new GameObject("camera").AddComponent<SurfaceCorrection>();
        correction.curvature = 0.25f;
        var camera = correction.GetComponent<Camera>();
        camera.backgroundColor = Color.cyan;
        camera.targetTexture = new RenderTexture(4, 2, 0);
        camera.Render();
        // The material is private, so reflection reads m_material after a render to check that the
        // shader got the curvature negated: 0.25 becomes -0.25.
        var material = (Material)typeof(SurfaceCorrection).GetField("m_material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(correction);
        Assert.Equal(-0.25f, material.GetFloat("_Curvature"));
        RenderTexture.active = camera.targetTexture;
        var shot = new Texture2D(4, 2, TextureFormat.RGB24, false);
        shot.ReadPixels(new Rect(0, 0, 4, 2), 0, 0);
        RenderTexture.active = null;
        // Pixel (3,1) is the top-right of the 4 by 2 shot, and it must still carry the cyan
        // background after the pass.
        Assert.Equal(Color.cyan, shot.GetPixel(3, 1));
        UnityEngine.Object.Destroy(correction.gameObject);
    }

    [Fact]
    public void DontDestroy_KeepsTheFirstAndALaterCopyDestroysItsObject()
    {
        // A frame runs after each AddComponent so each copy's startup code has run before the next
        // appears and before the asserts.
        var first = new GameObject("first").AddComponent<DontDestroy>();
        Application.RunFrames(1);
        var second = new GameObject("second").AddComponent<DontDestroy>();
        Application.RunFrames(1);
        // A destroyed GameObject converts to false, so this checks that the second object itself
        // was removed, not only its component.
        Assert.True(first.gameObject);
        Assert.False(second.gameObject);
        Assert.Same(first, DontDestroy.Instance);
        UnityEngine.Object.Destroy(first.gameObject);
    }

    [Fact]
    public void DynamicData_ReadsBackTheFlagsItWasGiven()
    {
        // DynamicData is static, so these flags persist into later code in the process; the window
        // size is set but not read back.
        DynamicData.SetStereo(true);
        DynamicData.SetEditor(false);
        DynamicData.SetWindowsSize(800, 600);
        Assert.True(DynamicData.IsStereo());
        Assert.False(DynamicData.IsEditor());
        DynamicData.SetStereo(false);
        DynamicData.SetEditor(true);
        Assert.False(DynamicData.IsStereo());
        Assert.True(DynamicData.IsEditor());
    }

    /// <summary>
    /// Captures the formatted lines in memory by overriding log_msg, which receives the prefixed
    /// text.
    /// </summary>
    class ListLogger : Logger
    {
        public readonly List<string> lines = new List<string>();
        protected override void log_msg(string msg) { lines.Add(msg); }
    }

    [Fact]
    public void Logger_WritesOnlyTheLevelsInItsMaskWithTheirPrefixes()
    {
        // The mask keeps warnings and errors, so "a" is dropped. "d", whose level carries both the
        // LL_LOG and LL_ERROR bits, still passes but gets the prefix used for an unmatched level.
        var logger = new ListLogger { logLevel = Logger.LL_WARNING | Logger.LL_ERROR };
        logger.Log(Logger.LL_LOG, "a");
        logger.Log(Logger.LL_WARNING, "b");
        logger.Log(Logger.LL_ERROR, "c");
        logger.Log(Logger.LL_LOG | Logger.LL_ERROR, "d");
        Assert.Equal(new[] { "Warning: b", "Error: c", "Unkonw: d" }, logger.lines);
        // A logger left at its default mask writes plain log lines.
        var all = new ListLogger();
        all.Log(Logger.LL_LOG, "e");
        Assert.Equal(new[] { "Log: e" }, all.lines);
    }

    [Fact]
    public void FileLogger_StartsAFreshFileAndWritesEachLineAtOnce()
    {
        var path = Path.GetTempFileName();
        // The file is pre-filled so the assert shows that FileLogger truncates rather than
        // appends.
        File.WriteAllText(path, "old\n");
        var logger = new FileLogger(path);
        logger.Log(Logger.LL_ERROR, "x");
        // The logger keeps the file to itself, so another process reads it.
        var cat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("cat", path) { RedirectStandardOutput = true, UseShellExecute = false });
        // The output must match with no flush or dispose, so each Log reaches the file at once.
        Assert.Equal("Error: x\n", cat.StandardOutput.ReadToEnd());
        // Keeps the logger, and with it the open file, alive until the read has finished.
        GC.KeepAlive(logger);
    }

    [Fact]
    public void KeyValueDataBase_FindsValuesByExactTypeAndName()
    {
        // Values are kept per name and exact type. The second int under "speed" replaces the
        // first, and the string sits beside it. Asking for long or object finds nothing, even
        // though an int would fit either.
        var db = new KeyValueDataBase();
        db.SetData("speed", 3);
        db.SetData("speed", "fast");
        db.SetData("speed", 4);
        int i;
        string s;
        long l;
        object o;
        Assert.True(db.GetData("speed", out i));
        Assert.Equal(4, i);
        Assert.True(db.GetData("speed", out s));
        Assert.Equal("fast", s);
        Assert.False(db.GetData("speed", out l));
        Assert.False(db.GetData("speed", out o));
        Assert.False(db.GetData("size", out i));
    }

    /// <summary>
    /// Sequential layout fixes the field order, so the 8 bytes are the int's then the float's,
    /// matching the BitConverter bytes in the assert.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct Pair
    {
        public int id;
        public float value;
    }

    [Fact]
    public void StructByteFunction_TurnsAStructToBytesAndBack()
    {
        var bytes = StructByteFunction.StructToByte(new Pair { id = 7, value = 1.5f }, 8);
        Assert.Equal(BitConverter.GetBytes(7).Concat(BitConverter.GetBytes(1.5f)), bytes);
        // Two leading bytes test the offset argument. A null buffer yields a default struct.
        // Reading 8 bytes from offset 4 of an 8-byte array throws an Exception whose message
        // starts with "BytesToStruct Fail: ".
        var pair = StructByteFunction.BytesToStruct<Pair>(new byte[2].Concat(bytes).ToArray(), 2, 8);
        Assert.Equal(7, pair.id);
        Assert.Equal(1.5f, pair.value);
        Assert.Equal(0, StructByteFunction.BytesToStruct<Pair>(null, 0, 8).id);
        Assert.StartsWith("BytesToStruct Fail: ", Assert.Throws<Exception>(() => StructByteFunction.BytesToStruct<Pair>(bytes, 4, 8)).Message);
    }

    [Fact]
    public void NetHelper_ListsThisHostsIpv4Addresses()
    {
        // The expected list is built the same way, from a host-name lookup filtered to
        // InterNetwork, and compared in order.
        var expected = Dns.GetHostAddresses(Dns.GetHostName()).Where(a => a.AddressFamily == AddressFamily.InterNetwork);
        Assert.Equal(expected.Select(a => a.ToString()), NetHelper.GetIpv4Addresses());
    }

    [Fact]
    public void DoubleBuf_SwapsFrontAndBack_AndSwapAndClearBackClearsTheNewBack()
    {
        // Swap exchanges the two values. SwapAndClearBack swaps again and then nulls the new back,
        // so "front" returns to the front and "back" is gone.
        var buf = new DoubleBuf<string> { frontValue = "front", backValue = "back" };
        buf.Swap();
        Assert.Equal(new[] { "back", "front" }, new[] { buf.frontValue, buf.backValue });
        buf.SwapAndClearBack();
        Assert.Equal(new[] { "front", null }, new[] { buf.frontValue, buf.backValue });
    }

    [Fact]
    public void EvalComponent_EvaluatesExpressions()
    {
        var eval = new GameObject("eval").AddComponent<EvalComponent>();
        // The frame lets the component set its static _instance before eval_express is called.
        Application.RunFrames(1);
        Assert.Same(eval, EvalComponent._instance);
        // Convert.ToInt32 accepts whatever numeric type the evaluator returns, and 7 requires
        // multiplication to bind tighter than addition.
        Assert.Equal(7, Convert.ToInt32(eval.eval_express("1+2*3")));
        Assert.Equal(true, eval.eval_express("3 > 2"));
        UnityEngine.Object.Destroy(eval.gameObject);
    }
}
