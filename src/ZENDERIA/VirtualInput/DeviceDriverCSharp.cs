/*
 * Wraps a native input-device library and sends its values across the network. DeviceDriverCSharp
 * loads the library, binds its dd_ exports to DeviceModule delegates, runs dd_init, and copies
 * channel arrays out of native InputData structs; Dispose releases and unloads the library.
 * DeviceDriverServer polls an IDeviceDriver and packs the changed channels of each input.
 * DeviceDriverRemote parses that stream into a growing float array per input name.
 */
using System;
using Utility;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

namespace ZENDERIA{
	namespace VirtualInput{
		public class DeviceDriverCSharp : INamedDataOutputer<float> , IDisposable{
		    public const string DD_BUTTONINPUTNAME = "button";
			public const string DD_JOYSTICKINPUTNAME = "stick";
			public const string DD_6DOFTRACKERINPUTNAME = "6dof_tracker";
			public const string DD_6DOFTRACKERVELINPUTNAME = "6dof_trackervel";
			public const string DD_6DOFTRACKERACCINPUTNAME = "6dof_trackeracc";


			[DllImport("kernel32.dll")]private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string szLibName);
            [DllImport("kernel32.dll")]private static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)]string szFuncName);
            [DllImport("kernel32.dll")]private static extern bool FreeLibrary(IntPtr hModule);

            /// <summary>
            /// Returns null for a null or empty path, for a library that fails to load, or for a
            /// nonzero dd_init result; in the last case the library is freed first. The options
            /// string sits in unmanaged ANSI memory only for the duration of the init call.
            /// </summary>
            public static DeviceDriverCSharp CreateDeviceDriverFromFile(string path , string opt){
				if(path != null && path.Length > 0){
					DeviceModule dm = load_module(path);
					if(dm.hModule != IntPtr.Zero){
						IntPtr st_opt = Marshal.StringToHGlobalAnsi(opt);
						int ret = dm.initFunc(st_opt);
						Marshal.FreeHGlobal(st_opt);
						if(ret == 0)
							return new DeviceDriverCSharp(dm);
						FreeLibrary(dm.hModule);

					}
				}
				return null;
			}

			/// <summary>
			/// The native side returns a pointer to an InputData struct, and that struct's channel
			/// count of floats is copied from datas into a new managed array. A null pointer logs a
			/// warning, and a zero or negative count returns null.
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
			/// Does the same copy as GetDatas but by index; a null pointer returns null without a
			/// warning.
			/// </summary>
			public float[] GetInputData(int index){
				IntPtr ptr = m_dm.getIndexInputFunc( index );
				if(ptr != IntPtr.Zero){
					InputData id = (InputData) Marshal.PtrToStructure( ptr , typeof(InputData) );

					if(id.channel > 0){
						float[] buf = new float[id.channel];
						Marshal.Copy( id.datas , buf , 0 , id.channel);
						return buf;
					}
				}
				return null;
			}

			public int InputCount(){
				return m_dm.inputSizeFunc();
			}

			public string InputName(int index){
				IntPtr ptr = m_dm.getIndexInputNameFunc( index );
				if(ptr != IntPtr.Zero){
					return Marshal.PtrToStringAnsi(ptr);
				}
				return null;
			}

			/// <summary>
			/// dd_update is the only optional export, so this call does nothing for libraries that
			/// lack it.
			/// </summary>
			public void TryUpdate(float deltaTime){
				if(m_dm.updateFunc != null)
					m_dm.updateFunc( deltaTime );
			}

			

			/// <summary>
			/// dd_release runs before FreeLibrary so the native code cleans up while it is still
			/// loaded.
			/// </summary>
			public void Dispose(){
				if(m_dm.Valid){
					m_dm.releaseFunc();
					FreeLibrary(m_dm.hModule);
					m_dm.hModule = IntPtr.Zero;
				}
			}

			#region impl
			/// <summary>
			/// The private constructor replaces this value; instances come only from
			/// CreateDeviceDriverFromFile.
			/// </summary>
			private DeviceModule m_dm = new DeviceModule();
			private DeviceDriverCSharp(DeviceModule _dm){
				m_dm = _dm;
			}

			/// <summary>
			/// Binds each export by name. When LoadLibrary fails, the module comes back with a zero
			/// handle and no delegates. For every export except dd_update, a missing export gives a
			/// zero pointer, and GetDelegateForFunctionPointer then throws.
			/// </summary>
			private static DeviceModule load_module(string _szLibName){
		        IntPtr _hModule;

		        DeviceModule dm;
		        dm = new DeviceModule();

		        _hModule = LoadLibrary(_szLibName);
		        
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

		        return dm;
		    }
			#endregion
		}


		/// <summary>
		/// Turns a device's current input values into a compact change packet, using one
		/// InputChangeFinder per input index; the number of inputs is counted once, at
		/// construction.
		/// </summary>
		public class DeviceDriverServer{

			private IDeviceDriver m_dd;
			public DeviceDriverServer(IDeviceDriver _dd){
				m_dd = _dd;
				m_changeFinders = new InputChangeFinder[m_dd.inputSize];
				for(int i = 0 ; i < m_dd.inputSize ; i++)
					m_changeFinders[i] = new InputChangeFinder(_dd , i);
			}
			
			public byte[] Update(){
				ByteStream bss = new ByteStream(1024);
				foreach(var ci in m_changeFinders){
					var bs = ci.Update();
					if(bs != null && bs.Length != 0){
						bss.StreamIn(ci.InputName()).StreamIn(bs);
					}
				}

				// Returns only the written bytes; an input with no changes contributes nothing,
				// not even its name.
				return bss.StreamOut(bss.wCursor);
			}
			#region impl

			private InputChangeFinder[] m_changeFinders;

			/// <summary>
			/// Remembers one input's last values so that Update reports only channels that changed
			/// value or are new.
			/// </summary>
			class InputChangeFinder{
				public InputChangeFinder(IDeviceDriver _dd , int index){
					m_dd = _dd;
					m_index = index;
				}

				public byte[] Update(){
					ByteStream bss = new ByteStream(1024);
					float[] curDatas = m_dd.GetInput(m_index);

					int curChannel = curDatas != null ? curDatas.Length : 0;
					
					List<int> changeChannel = new List<int>();
					// When there is no earlier data, every current channel counts as changed.
					if(m_oldDatas == null && curDatas != null){
						for(int i = 0 ; i < curChannel ; i++){
							changeChannel.Add(i);
						}
					}
					else{							
						// For example, old [0, 1] and new [0, 2, 5] mark channel 1 (its value
						// differs) and channel 2 (its index is past the old count); channels that
						// vanish are not reported.
						for(int i = 0 ; i < curChannel ; i++)
							if(i >= m_oldChannel || curDatas[i] != m_oldDatas[i])
								changeChannel.Add(i);
					}
					m_oldDatas = curDatas;
					m_oldChannel = curChannel;

					if(changeChannel.Count != 0){
						changeChannel.Reverse(); //因为数据下行，倒序发送前序数据在前
						// In that example the output is count 2, then the pairs (2, 5) and (1, 2).
						bss.StreamIn(changeChannel.Count);//发送变化通道数
						foreach(var v in changeChannel)
							bss.StreamIn(v).StreamIn(curDatas[v]);//通道 和 对应通道数值
						return bss.StreamOut(bss.wCursor);
					}
					return null;
				}

				public string InputName(){
					return m_dd.GetInputName(m_index);
				}

				private IDeviceDriver m_dd;
				private float[] m_oldDatas;
				private int m_index;
				private int m_oldChannel;
			}
			#endregion

		}

		public partial class DeviceDriverRemote : INamedDataOutputer<float>{

			/// <summary>
			/// Parses the server's packet: repeated blocks of an input name, a change count, and
			/// that many channel/value pairs, each applied to that name's array.
			/// </summary>
			public void Update(byte[] data){
				ByteStream bs = new ByteStream(data , data.Length , data.Length , 0);
				while(bs.readLeft > 0){
					string inputName = bs.ReadString();
					int changeCount = bs.ReadInt32();
					// Each pair takes sizeof(int) + sizeof(float) = 8 bytes, so with 20 bytes left
					// at most 2 pairs fit. A count outside that range stops parsing the rest of
					// the packet but keeps what was already applied.
					if(changeCount < 0 || changeCount > bs.readLeft / (sizeof(int) + sizeof(float)))
						return;
					if(!m_datasDic.ContainsKey(inputName)){
						m_datasDic.Add(inputName , null);
					}
					int channel = -1;
					float value = 0;
					for(int i = 0 ; i < changeCount ; i++){
						bs.StreamOut(ref channel).StreamOut(ref value);
						// Negative channels are skipped, and so is int.MaxValue, because _safe_set
						// computes index + 1, which would overflow.
						if(channel < 0 || channel == int.MaxValue)
							continue;

						m_datasDic[inputName] = _safe_set(m_datasDic[inputName] , channel , value);
					}
				}

			}

			/// <summary>
			/// Writes value at index and allocates or grows the array to index + 1 when needed. For
			/// example, ori of length 2 with index 4 yields a new array of length 5, with the old
			/// values copied and slots 2 and 3 left at 0. A write within range changes ori in
			/// place.
			/// </summary>
			private static float[] _safe_set(float[] ori , int index , float value){
				if(ori == null){
					float[] val = new float[index + 1];
					val[index] = value;
					return val;
				}
				else{
					if(ori.Length > index){
						ori[index] = value;
						return ori;
					}
					else{
						float[] val = new float[index + 1];
						Array.Copy( ori , val , ori.Length);
						val[index] = value;
						return val;
					}
				}
			}	

			/// <summary>
			/// Returns the stored array itself, so a result taken earlier sees in-place updates
			/// until the array is reallocated; unknown names return null.
			/// </summary>
			public override float[] GetDatas(string name){
				if(m_datasDic.ContainsKey(name))
					return m_datasDic[name];
				return null;
			}

			Dictionary<string , float[]> m_datasDic = new Dictionary<string, float[]>();
		}
		
	}	
}
