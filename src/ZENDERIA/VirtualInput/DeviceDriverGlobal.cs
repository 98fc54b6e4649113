/*
 * Process-wide access point for native device drivers. CreateDriverFromFile loads a library and
 * wraps its dd_ exports in a private DeviceDriverModule, exposed as an IDeviceDriver. Unlike
 * DeviceDriverCSharp's factory, it neither runs dd_init nor rejects a failed load, so the caller
 * must call Init(opt) and check the result before reading inputs. Dispose releases and unloads the
 * library. s_globalDevice is a static slot shared across the process.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace ZENDERIA{
	namespace VirtualInput{
		public class DeviceDriverGlobal{
			public const string DD_BUTTONINPUTNAME = "button";
			public const string DD_JOYSTICKINPUTNAME = "stick";
			public const string DD_6DOFTRACKERINPUTNAME = "6dof_tracker";
			public const string DD_6DOFTRACKERVELINPUTNAME = "6dof_trackervel";
			public const string DD_6DOFTRACKERACCINPUTNAME = "6dof_trackeracc";

			public const string DD_MODULE_PATH = "./devicedriver/" ;


			public static IDeviceDriver s_globalDevice = null;

			[DllImport("kernel32.dll")]
			private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string szLibName);

			[DllImport("kernel32.dll")]
			private static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)]string szFuncName);

			[DllImport("kernel32.dll")]
			private static extern bool FreeLibrary(IntPtr hModule);
			
			/// <summary>
			/// A failed LoadLibrary still returns a wrapper, holding a zero handle and no
			/// delegates. Every export except dd_update is required, because a zero pointer makes
			/// GetDelegateForFunctionPointer throw.
			/// </summary>
			public static IDeviceDriver CreateDriverFromFile(string path){
				IntPtr _hModule;

		        DeviceModule dm;
		        dm = new DeviceModule();

		        _hModule = LoadLibrary(path);
		        
		        if (_hModule != IntPtr.Zero){

					IntPtr funcPointer = System.IntPtr.Zero;
		            
		            dm.hModule = _hModule;
		            funcPointer = GetProcAddress(_hModule, "dd_init");
					dm.initFunc = (DeviceModule.InitFunc)Marshal.GetDelegateForFunctionPointer( funcPointer, typeof(DeviceModule.InitFunc));

		            funcPointer = GetProcAddress(_hModule, "dd_release");
					dm.releaseFunc = (DeviceModule.ReleaseFunc)Marshal.GetDelegateForFunctionPointer( funcPointer, typeof(DeviceModule.ReleaseFunc));
					
					funcPointer = GetProcAddress(_hModule, "dd_update");
					if(funcPointer != System.IntPtr.Zero)
						dm.updateFunc = (DeviceModule.UpdateFunc)Marshal.GetDelegateForFunctionPointer( funcPointer, typeof(DeviceModule.UpdateFunc));

		            funcPointer = GetProcAddress(_hModule, "dd_deviceName");
					dm.deviceNameFunc = (DeviceModule.DeviceNameFunc)Marshal.GetDelegateForFunctionPointer( funcPointer, typeof(DeviceModule.DeviceNameFunc));
		            


		            funcPointer = GetProcAddress(_hModule, "dd_inputSize");
					dm.inputSizeFunc = (DeviceModule.InputSizeFunc)Marshal.GetDelegateForFunctionPointer( funcPointer, typeof(DeviceModule.InputSizeFunc));

		            funcPointer = GetProcAddress(_hModule, "dd_getInput");
					dm.getInputFunc = (DeviceModule.GetInputFunc)Marshal.GetDelegateForFunctionPointer( funcPointer, typeof(DeviceModule.GetInputFunc));

		            funcPointer = GetProcAddress(_hModule, "dd_getIndexInput");
		            dm.getIndexInputFunc = (DeviceModule.GetIndexInputFunc)Marshal.GetDelegateForFunctionPointer( funcPointer, typeof(DeviceModule.GetIndexInputFunc));

		            funcPointer = GetProcAddress(_hModule, "dd_getIndexInputName");
		            dm.getIndexInputNameFunc = (DeviceModule.GetIndexInputName)Marshal.GetDelegateForFunctionPointer( funcPointer, typeof(DeviceModule.GetIndexInputName));
		        }

				return new DeviceDriverModule(dm);
			}


			#region impl

			private class DeviceDriverModule : IDeviceDriver, IDisposable , INamedDataOutputer<float>{
                #region public
				/// <summary>
				/// Asks the native side on each read and returns an empty string when the name
				/// pointer is null.
				/// </summary>
				public string deviceName{
		            get{
		                IntPtr ptr = m_dm.deviceNameFunc();
		                return (ptr == IntPtr.Zero) ? "" : Marshal.PtrToStringAnsi(ptr);
		            } 
		        }

		        /// <summary>
		        /// Asks the native library on every read; DeviceDriverServer reads it only once,
		        /// when sizing its change finders.
		        /// </summary>
		        public int inputSize{
		            get{
		                return m_dm.inputSizeFunc();
		            }
		        }

		        public DeviceDriverModule(DeviceModule _dm){
		            m_dm = _dm;
		        }

		        /// <summary>
		        /// Releases the native state before unloading the library, then clears the handle.
		        /// </summary>
		        public void Dispose(){
		            if (m_dm.Valid){
		                m_dm.releaseFunc();
		                DeviceDriverGlobal.FreeLibrary(m_dm.hModule);
		                m_dm.hModule = IntPtr.Zero;
		            }
		        }

		        /// <summary>
		        /// Copies the InputData struct's channel floats into a new array. A null pointer
		        /// logs a warning and returns null, and a zero or negative channel count also
		        /// returns null.
		        /// </summary>
		        public float[] GetDatas(string name){
		            IntPtr ptr = m_dm.getInputFunc( name );
		            if(ptr == IntPtr.Zero){
						Debug.LogWarning("无法取得Input " + name);
						return null;
					}
		            else{
		                InputData id = (InputData) Marshal.PtrToStructure(ptr , typeof( InputData ) );
								
						if(id.channel > 0){
							float[] buf = new float[id.channel];
							Marshal.Copy( id.datas , buf , 0 , id.channel);
							return buf;
						}
						else
							return null;
		            }
		        }

		        /// <summary>
		        /// Does the same copy by index; this is the read that DeviceDriverServer's change
		        /// finders poll.
		        /// </summary>
		        public float[] GetInput(int index){
		            IntPtr ptr = m_dm.getIndexInputFunc( index );
		            if(ptr == IntPtr.Zero){
						Debug.LogWarning("无法取得Input " + index);
						return null;
					}
		            else{
		                InputData id = (InputData) Marshal.PtrToStructure(ptr , typeof( InputData ) );
								
						if(id.channel > 0){
							float[] buf = new float[id.channel];
							Marshal.Copy( id.datas , buf , 0 , id.channel);
							return buf;
						}
						else
							return null;
		            }
		        }

		        /// <summary>
		        /// Returns an empty string rather than null on a null pointer, so every change
		        /// packet that DeviceDriverServer builds still carries a name.
		        /// </summary>
		        public string GetInputName(int index){
		            IntPtr ptr = m_dm.getIndexInputNameFunc( index );
		            return (ptr == IntPtr.Zero) ? "" : Marshal.PtrToStringAnsi(ptr);
		        }

		        /// <summary>
		        /// Returns -1 when the module is not valid; otherwise it returns dd_init's own
		        /// result, which DeviceDriverCSharp treats as success only when it is 0. The
		        /// options string lives in unmanaged ANSI memory only for the duration of the call.
		        /// </summary>
		        public int Init(string opt){
		            if (m_dm.Valid){
		                IntPtr opt_str = Marshal.StringToHGlobalAnsi(opt);
		                int res = m_dm.initFunc(opt_str);
		                Marshal.FreeHGlobal(opt_str);
		                return res;
		            }
		            return -1;
		        }

		        /// <summary>
		        /// Does nothing when the library does not export dd_update.
		        /// </summary>
		        public void TryUpdate(float deltaTime){
		            if (m_dm.updateFunc != null)
		                m_dm.updateFunc (deltaTime);
		        }
		        private DeviceModule m_dm;
				#endregion
		    }
	        #endregion
		}
	}
}
