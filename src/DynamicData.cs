/*
 * Declares entry points in the native DynamicData library for setting and reading stereo and
 * editor flags, and for passing a window width and height.
 */
using System.Runtime.InteropServices;

public class DynamicData
{
    [DllImport("DynamicData")]
    public static extern void SetStereo(bool stereo);

    [DllImport("DynamicData")]
    public static extern bool IsStereo();

    [DllImport("DynamicData")]
    public static extern void SetEditor(bool bEditor);

    [DllImport("DynamicData")]
    public static extern bool IsEditor();

    [DllImport("DynamicData")]
    public static extern void SetWindowsSize(int width, int height);
}
