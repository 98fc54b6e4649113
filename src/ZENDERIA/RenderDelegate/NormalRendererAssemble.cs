/*
 * Composes several sub-viewport textures of equal width left to right into one cluster-sized
 * texture, then passes that texture to the native plugin as the only image. The constructor splits
 * the width, and a subViewportCount of zero throws on the division. RenderAndUpdate is the
 * per-frame step that composes and publishes the result.
 */
using System;
using UnityEngine;

namespace ZENDERIA{
	namespace RenderDelegate{
    /// <summary>
    /// 常规的Renderer构造器
    /// 即按位置切分好的window
    /// </summary>
    class NormalRendererAssemble : IRendererAssemble {
        public NormalRendererAssemble(int clusterWidth, int clusterHeight, int subViewportCount ,RenderTextureFormat format)
        {
            m_clusterWidth = clusterWidth;
            m_clusterHeight = clusterHeight;
            m_entireTex = new RenderTexture(clusterWidth, clusterHeight, 0,format);
            m_entireTex.Create();

            // The split uses integer division: 1920 across 3 viewports gives 640 each, and any
            // remainder leaves the sub widths short of the cluster width.
            int width = clusterWidth / subViewportCount;
            int height = clusterHeight;

            m_subRendererList = new SubRenderer[subViewportCount];
            for (int c = 0; c < subViewportCount ; c++)
            {
                m_subRendererList[c] = new SubRenderer(width, height,format);
            }
        }

        public SubRenderer[] SubRenders { get { return m_subRendererList; } }

        public Texture PreviewTex { get { return m_entireTex; } }

        public void RenderAndUpdate()
        {
            foreach (var c in m_subRendererList)
                c.Render();
            var rect = new Rect(0, 0, 1f, 1f);
            RenderTexture.active = m_entireTex;
            for (int c = 0; c < m_subRendererList.Length; c++)
            {      
                GL.PushMatrix();
                // The pixel matrix maps x from 0 to N and y from 0 to 1, top down, so each
                // unit-wide rect fills one horizontal slot; with 3 subs, the rects start at x 0, 1
                // and 2.
                GL.LoadPixelMatrix(0, m_subRendererList.Length, 1, 0);
                Graphics.DrawTexture(rect, m_subRendererList[c].SubTexture);
                GL.PopMatrix();
                rect.x += rect.width;
            }
            RenderTexture.active = null;
			// The right-eye handle is IntPtr.Zero because this layout has a single image.
			LowLevelInterface.SetDelegateRenderTexture(m_entireTex.GetNativeTexturePtr(), IntPtr.Zero, m_clusterWidth, m_clusterHeight);
        }
        #region impl
        SubRenderer[] m_subRendererList = null;
        RenderTexture m_entireTex = null;

        int m_clusterWidth;
        int m_clusterHeight;
        #endregion
    }
}
}
