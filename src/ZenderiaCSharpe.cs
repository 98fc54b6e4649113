using System.Runtime.InteropServices;

/// <summary>
/// Native entry points of zenderiaPInvoke. The string constants name the input channels passed to
/// GetInputLength and GetInput.
/// </summary>
public class ZenderiaCSharpe
{
    public const string ButtonInputName = "button";
    public const string JoystickInputName = "joystick";
    public const string Tracker6Dof = "6dof_tracker";
    public const string TrackerVel6Dof = "6dof_trackervel";

    [DllImport("zenderiaPInvoke")]
    public static extern void Init();
    [DllImport("zenderiaPInvoke")]
    public static extern void Release();
    [DllImport("zenderiaPInvoke")]
    public static extern void Update(int clock);
    [DllImport("zenderiaPInvoke")]
    public static extern int GetInputLength(string input);
    [DllImport("zenderiaPInvoke")]
    public static extern bool GetInput(string input, int len, float[] out_data);
}
