/*
 * Owns one render texture with no depth buffer. Assigning TargetCamera points that camera's output
 * at the texture, which the assemblers then compose into the cluster image.
 */
using UnityEngine;

namespace ZENDERIA{
	namespace RenderDelegate{
    /// <summary>
    /// 子渲染器
    /// 多窗口模式下把场景画面切片到不同的Window中，该类持有一个RenderTexture
    /// </summary>
    class SubRenderer {
        public Camera TargetCamera {
            get { return m_targetCamera; }
            // The setter dereferences value, so assigning null throws.
            set { m_targetCamera = value; m_targetCamera.targetTexture = m_renderTexture; }
        }
        public RenderTexture SubTexture { get { return m_renderTexture; } }

        public SubRenderer(int width, int height,RenderTextureFormat format)
        {
            m_renderTexture = new RenderTexture(width, height, 0,format);
            m_renderTexture.Create();
        }
        public void Render()
        {
        }

        RenderTexture m_renderTexture = null;
        Camera m_targetCamera = null;

    }
	}
}
