/*
 * Saves a render texture as a PNG by reading its pixels into a temporary Texture2D. Any existing
 * file is replaced, and the previously active render texture is restored afterwards.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.IO;

namespace ZENDERIA{
	namespace RenderDelegate{
		class TextureHelper{
			public static void SaveTexture(string name ,RenderTexture rt){
				RenderTexture _oldRT = RenderTexture.active;
				// ReadPixels reads from the active render texture, so rt has to be active at this
				// point.
				RenderTexture.active = rt;
				Texture2D png = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
				png.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
				png.Apply();
				byte[] bytes = png.EncodeToPNG();
				if (File.Exists(name))
					File.Delete(name);
				FileStream file = File.Create(name);
				BinaryWriter writer = new BinaryWriter(file);
				writer.Write(bytes);
				writer.Flush();
				writer.Close();
				file.Close();
				RenderTexture.active = _oldRT;
				Object.Destroy(png);
			}
		}
	}
}
