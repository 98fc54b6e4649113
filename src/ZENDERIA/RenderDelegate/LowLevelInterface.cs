/*
 * Static P/Invoke bridge to the native stereo plugin: it passes over the render-event function,
 * the eye textures and the window size, and it registers a managed callback that the plugin can
 * call when it needs the app to close.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Runtime.InteropServices;

namespace ZENDERIA{
	namespace RenderDelegate{
		class LowLevelInterface{
			[DllImport("UnityNativePluginForStereo")]  //调用非托管dll
			public static extern System.IntPtr GetRenderEventFunc();

			public delegate void OnNeedCloseCb();
			public static void ListenOnNeedCloseEvent(OnNeedCloseCb cb){
				// The static field keeps the delegate reachable, so the garbage collector does not
				// free it while native code holds its function pointer.
				g_onNeedCloseCb = cb;

				System.IntPtr pfnCb = Marshal.GetFunctionPointerForDelegate( g_onNeedCloseCb );
				ListenOnNeedCloseEvent( pfnCb );
			}

			[DllImport("UnityNativePluginForStereo")]  //调用非托管dll
			public static extern void SetDelegateRenderTexture(System.IntPtr leftEyeHandle , System.IntPtr rightEyeHandle , int width , int height);

			[DllImport("UnityNativePluginForStereo")]  //调用非托管dll
			public static extern void SetWindowSize(int width , int height);

			[DllImport("UnityNativePluginForStereo")]  //调用非托管dll
			public static extern void HideUnityWindow();
			

			[DllImport("UnityNativePluginForStereo")]  //调用非托管dll
			private static extern void ListenOnNeedCloseEvent(System.IntPtr pfnCb);


			#region Impl
			private static OnNeedCloseCb g_onNeedCloseCb;
			#endregion
		}
	}
}
