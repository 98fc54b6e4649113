/*
 * Stereo form of the composer. Sub renderers alternate eyes: even indices feed the left texture
 * and odd indices feed the right. Each eye's subs are laid side by side in that eye's own
 * cluster-sized texture, and RenderAndUpdate sends both native texture pointers to the plugin each
 * frame.
 */
using UnityEngine;

namespace ZENDERIA{
	namespace RenderDelegate{
	/// <summary>
    /// 用在双屏显示模式中，左右眼画面进行分别渲染出来.
    /// </summary>
    class StereoRendererAssemble : IRendererAssemble {
        public StereoRendererAssemble(int clusterWidth, int clusterHeight, int subViewportCount , RenderTextureFormat format)
        {
            m_clusterWidth = clusterWidth;
            m_clusterHeight = clusterHeight;

            m_entireTexs = new RenderTexture[2];
            for (int i = 0; i < 2 ; i++)
            {
                m_entireTexs[i] = new RenderTexture(clusterWidth, clusterHeight, 0, format);
                m_entireTexs[i].Create();
            }

            // Each eye holds half the subs, so 6 viewports on a 1920 cluster give 1920 / 3 = 640
            // per sub; fewer than 2 viewports makes the divisor zero and throws.
            int width = clusterWidth / (subViewportCount / 2);
            int height = clusterHeight;

            m_subRendererList = new SubRenderer[subViewportCount];
            for (int c = 0; c < m_subRendererList.Length ; c++)
            {
                m_subRendererList[c] = new SubRenderer(width, height,format);
            }
        }
        public SubRenderer[] SubRenders { get { return m_subRendererList; } }

        public Texture PreviewTex { get { return m_entireTexs[0]; } }
        public Texture RightTex { get { return m_entireTexs[1]; } }
        public void RenderAndUpdate()
        {
            foreach (var c in m_subRendererList)
                c.Render();
            for (int eye = 0; eye < 2 ; eye++)
            {
                var region = new Rect(0, 0, 1f, 1f);
                RenderTexture.active = m_entireTexs[eye];
                int length = m_subRendererList.Length / 2;
                // Stepping by 2 from eye picks that eye's subs: with 6 subs, eye 0 takes 0, 2 and
                // 4 into slots 0 to 2, and eye 1 takes 1, 3 and 5.
                for (int c = eye; c < m_subRendererList.Length; c+=2)
                { 
                    GL.PushMatrix();
                    // The matrix width is the per-eye sub count, so each unit-wide rect covers
                    // exactly one slot.
                    GL.LoadPixelMatrix(0, length, 1, 0);
                    Graphics.DrawTexture(region, m_subRendererList[c].SubTexture);
                    GL.PopMatrix();
                    region.x += region.width;
                }
                RenderTexture.active = null;
            }
			LowLevelInterface.SetDelegateRenderTexture(m_entireTexs[0].GetNativeTexturePtr(), m_entireTexs[1].GetNativeTexturePtr(), m_clusterWidth, m_clusterHeight);
        }
        #region impl
        SubRenderer[] m_subRendererList = null;
        RenderTexture[] m_entireTexs = null;
        int m_clusterWidth;
        int m_clusterHeight;
		#endregion
    }
	}
}
