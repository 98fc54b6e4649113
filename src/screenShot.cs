/*
 * Saves JPG snapshots of camera ne into the ScreenShot folder under Application.dataPath, creating
 * the folder when missing. screenshor runs CaptureCamera, which renders, reads back, encodes and
 * writes the image, then destroys the returned texture.
 */
using System.IO;
using ZENDERIA;
using UnityEngine;

public class screenShot : SynchronizeBehavior
{
    public Rect eee;
    public Camera ne;


    private string path;

    protected override void Init()
    {
        // Set in Init, so screenshor needs Init to have run first.
        path = Path.Combine(Application.dataPath, "ScreenShot");
    }

    public void screenshor(string file)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        Destroy(CaptureCamera(ne, eee, path + "/" + file));
    }

    public Texture2D CaptureCamera(Camera camera, Rect rect, string tu_file)
    {
        // 创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture((int)(rect.x + rect.width), (int)(rect.y + rect.height), 0);
        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        camera.targetTexture = rt;
        // Renders once into rt rather than the screen, so the capture does not wait for the frame.
        camera.Render();

        // 激活RenderTexture为当前ActiveRenderTexture  
        RenderTexture.active = rt;

        // 按照RenderTexture的格式申请一个新的Texture2D  
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);

        //// 读取RenderTexture到Texture2D  
        screenShot.ReadPixels(rect, 0, 0);

        // 应用  
        screenShot.Apply();


        // Resets the camera to the screen and clears the active target before destroying rt.
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        byte[] bytes = screenShot.EncodeToJPG();
        System.IO.File.WriteAllBytes(tu_file, bytes);


        Debug.Log(string.Format("截屏了一张照片: {0}", tu_file));

        return screenShot;
    }
}
