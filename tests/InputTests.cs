/*
 * Exercises the device input layer on the ScriptDevice module, which the asserts show reading one
 * script line per update. It covers ZENDERIAManager feeding Input, both driver loaders,
 * DeviceDriverServer packets applied by DeviceDriverRemote, and the remote's native path. A packet
 * entry, as the packet helper builds it, is a name and a zero byte, an int count, then an int
 * index and a float value per channel.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using ZENDERIA;
using ZENDERIA.VirtualInput;
using State = ZENDERIA.VirtualInput.ButtonGroup.State;

public class InputTests
{
    const string Module = DeviceDriverGlobal.DD_MODULE_PATH + "ScriptDevice.so";

    public InputTests()
    {
        // xUnit builds a new instance per test, so every test resolves relative paths such as
        // ./devicedriver/none.so from the build folder.
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
    }

    [Fact]
    public void Manager_FeedsInputFromTheDeviceScriptFrameByFrame()
    {
        var go = new GameObject("manager");
        var manager = go.AddComponent<ZENDERIAManager>();
        manager.deviceDriverModule = "ScriptDevice.so";
        // An empty line keeps the last values, so frame 4 still reads 1 and Hold; 0.5 already
        // counts as pressed.
        manager.deviceDriverOption = Exam.Script("button 0 0|button 0.5 0|button 1 0||button 0 0||stick 0.5 -1 0 0|6dof_tracker 1 2 3 0 0.7071068 0 0.7071068");
        var states = new State[6];
        var values = new float[6];
        for (int i = 0; i < 6; i++)
        {
            Application.RunFrames(1);
            states[i] = Input.ButtonState(0);
            values[i] = Input.ButtonValue(0);
        }
        Assert.Equal(new[] { State.Idle, State.PRESSED, State.Hold, State.Hold, State.REALESED, State.Idle }, states);
        Assert.Equal(new[] { 0, 0.5f, 1, 1, 0, 0 }, values);
        // The four stick values read as stick 0 = (0.5, -1) and stick 1 = (0, 0); indices the
        // script never sets read zero, identity or Idle.
        Application.RunFrames(2);
        Assert.Equal(new Vector2(0.5f, -1), Input.JoystickValue(0));
        Assert.Equal(Vector2.zero, Input.JoystickValue(1));
        Assert.Equal(Vector2.zero, Input.JoystickValue(2));
        Assert.Equal(new Vector3(1, 2, 3), Input.TrackerPositioin(0));
        Assert.Equal(new Quaternion(0, 0.7071068f, 0, 0.7071068f), Input.TrackerRotation(0));
        Assert.Equal(Quaternion.identity, Input.TrackerRotation(1));
        Assert.Equal(State.Idle, Input.ButtonState(5));
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void BothLoaders_LoadTheModuleAndReportNameInputsAndData()
    {
        var script = Exam.Script("button 1|stick 0.5 -1");
        using (var driver = DeviceDriverGlobal.CreateDriverFromFile(Module))
        {
            Assert.Equal(0, driver.Init(script));
            Assert.Equal("ScriptDevice", driver.deviceName);
            Assert.Equal(2, driver.inputSize);
            Assert.Equal(new[] { "button", "stick" }, new[] { driver.GetInputName(0), driver.GetInputName(1) });
            // Init does not step the script: before TryUpdate the stick is two zeros.
            Assert.Equal(new float[] { 0, 0 }, driver.GetInput(1));
            driver.TryUpdate(0);
            Assert.Equal(new float[] { 1 }, driver.GetDatas("button"));
            Assert.Null(driver.GetDatas("6dof_tracker"));
        }
        using (var driver = DeviceDriverCSharp.CreateDeviceDriverFromFile(Module, script))
        {
            Assert.Equal(2, driver.InputCount());
            Assert.Equal("stick", driver.InputName(1));
            driver.TryUpdate(0);
            // This loader needs two updates to reach the stick line, and the button keeps the 1
            // from the first.
            driver.TryUpdate(0);
            Assert.Equal(new float[] { 0.5f, -1 }, driver.GetInputData(1));
            Assert.Equal(new float[] { 1 }, driver.GetDatas("button"));
        }
    }

    [Fact]
    public void AModuleThatIsMissing_IsNotLoaded()
    {
        Assert.Null(DeviceDriverCSharp.CreateDeviceDriverFromFile("./devicedriver/none.so", ""));
        // Only the CSharp loader gives null; the Global loader gives a driver whose Init returns
        // -1.
        Assert.Equal(-1, DeviceDriverGlobal.CreateDriverFromFile("./devicedriver/none.so").Init(""));
    }

    [Fact]
    public void Server_SendsOnlyTheChangedChannels_AndRemoteAppliesThem()
    {
        using (var driver = DeviceDriverGlobal.CreateDriverFromFile(Module))
        {
            driver.Init(Exam.Script("stick 0 0 0 0||stick 0 0 7 0"));
            var server = new DeviceDriverServer(driver);
            var remote = new DeviceDriverRemote();
            // Before any TryUpdate the first packet already carries the stick's four zero
            // channels.
            remote.Update(server.Update());
            Assert.Equal(new float[4], remote.GetDatas("stick"));
            driver.TryUpdate(0);
            driver.TryUpdate(0);
            // An unchanged line and then an empty one leave nothing to send.
            Assert.Empty(server.Update());
            driver.TryUpdate(0);
            var packet = server.Update();
            // Only channel 2 changed, to 7: 6 bytes of name, 4 of count and 8 for one index and
            // value make 18.
            Assert.Equal("stick\0".Length + 4 + 8, packet.Length);
            remote.Update(packet);
            Assert.Equal(new float[] { 0, 0, 7, 0 }, remote.GetDatas("stick"));
            driver.Init(Exam.Script("stick 1 0 7 0 5"));
            driver.TryUpdate(0);
            remote.Update(server.Update());
            Assert.Equal(new float[] { 1, 0, 7, 0, 5 }, remote.GetDatas("stick"));
            driver.Init(Exam.Script("stick 2"));
            driver.TryUpdate(0);
            remote.Update(server.Update());
            // The one-value line changes channel 0 alone; the remote keeps the other four.
            Assert.Equal(new float[] { 2, 0, 7, 0, 5 }, remote.GetDatas("stick"));
            driver.Init(Exam.Script(""));
            Assert.Empty(server.Update());
        }
    }

    static byte[] packet(string input, int count, params float[] channelValues)
    {
        // count is written as given, apart from the pairs in channelValues, so packets can claim
        // more channels than they carry.
        var bytes = Encoding.ASCII.GetBytes(input + "\0").Concat(BitConverter.GetBytes(count));
        for (int i = 0; i < channelValues.Length; i += 2)
            bytes = bytes.Concat(BitConverter.GetBytes((int)channelValues[i])).Concat(BitConverter.GetBytes(channelValues[i + 1]));
        return bytes.ToArray();
    }

    [Fact]
    public void Remote_GrowsItsArraysAndStopsAtACountOutOfRange()
    {
        var remote = new DeviceDriverRemote();
        // Index -1 is dropped; index 1 sizes x to two channels.
        remote.Update(packet("x", 2, 1, 2.5f, -1, 9));
        Assert.Equal(new[] { 0, 2.5f }, remote.GetDatas("x"));
        // x grows to reach index 3; y claims 5 channels but carries one, so reading stops and z is
        // never applied.
        remote.Update(packet("x", 1, 3, 4).Concat(packet("y", 5, 0, 1)).Concat(packet("z", 1, 0, 1)).ToArray());
        Assert.Equal(new[] { 0, 2.5f, 0, 4 }, remote.GetDatas("x"));
        Assert.Null(remote.GetDatas("y"));
        Assert.Null(remote.GetDatas("z"));
        remote.Update(packet("y", -1));
        Assert.Null(remote.GetDatas("y"));
    }

    [Fact]
    public void NativeRemote_GivesTheScriptsInputsFrameByFrame()
    {
        // The remote's Init is expected to take its script from this variable.
        Environment.SetEnvironmentVariable("ZENDERIA_DEVICE_SCRIPT", Exam.Script("button 1|stick 0.5 -1"));
        var remote = new DeviceDriverRemote();
        remote.Init();
        Assert.Equal(2, remote.GetInputLength("stick"));
        Assert.Equal(0, remote.GetInputLength("6dof_tracker"));
        float[] data;
        Assert.True(remote.GetInput("button", 1, out data));
        Assert.Equal(new float[] { 0 }, data);
        // Update(1) brings in the first script line and Update(2) the second.
        remote.Update(1);
        remote.GetInput("button", 1, out data);
        Assert.Equal(new float[] { 1 }, data);
        remote.Update(2);
        remote.GetInput("stick", 2, out data);
        Assert.Equal(new[] { 0.5f, -1 }, data);
        Assert.False(remote.GetInput("6dof_tracker", 7, out data));
        remote.Release();
    }
}
