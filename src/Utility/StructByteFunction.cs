/*
 * Converts between structs and byte arrays by marshalling through a temporary block of unmanaged
 * memory. The struct's marshalled layout is written to or read from that block, then copied to or
 * from a managed array. The block is freed in finally on every path, and any failure is rethrown
 * as a plain Exception that carries only the original message behind a prefix.
 */
using System;
using System.Runtime.InteropServices;

namespace Utility
{
    public class StructByteFunction
    {
        /// <summary>
        /// 结构体转byte数组
        /// </summary>
        /// <param name="structObject">要转换的结构体</param>
        /// <returns>转换后的byte数组</returns>
        public static byte[] StructToByte(object structObject, int size)
        {
            // size must be at least the struct's marshalled size, because StructureToPtr writes
            // the whole layout into this block.
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            try
            {
                // false is passed because the block is fresh and holds no earlier structure whose
                // referenced memory would need freeing.
                Marshal.StructureToPtr(structObject, structPtr, false);//将结构体拷贝到分配好的内存空间 

                byte[] byteArray = new byte[size]; //创建byte数组
                Marshal.Copy(structPtr, byteArray, 0, size);//从内存空间拷贝到byte数组

                return byteArray; //返回byte数组
            }
            catch (Exception ex)
            {
                throw new Exception("StructToByte Fail: " + ex.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(structPtr);//释放内存空间 
            }
        }

        /// <summary>
        /// byte数组转结构体
        /// </summary>
        /// <param name="bytes">byte数组</param>
        /// <typeparam name="T">结构体类型</typeparam>
        /// <returns>转换后的结构体</returns>
        public static T BytesToStruct<T>(byte[] bytes, int startIndex, int length)
        {
            // Null or empty input returns default(T) without allocating unmanaged memory.
            if (bytes == null)
            {
                return default(T);
            }

            if (bytes.Length == 0)
            {
                return default(T);
            }

            IntPtr structPtr = Marshal.AllocHGlobal(length);
            try
            {
                // startIndex + length must lie within bytes. PtrToStructure then reads T's full
                // marshalled size from the block, so length is expected to match that size.
                Marshal.Copy(bytes, startIndex, structPtr, length);//将byte数组拷贝到分配好的内存空间 
                return (T)Marshal.PtrToStructure(structPtr, typeof(T));//将内存空间转换为目标结构体 
            }
            catch (Exception ex)
            {
                throw new Exception("BytesToStruct Fail: " + ex.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(structPtr);//释放内存空间 
            }
        }
    }

}
