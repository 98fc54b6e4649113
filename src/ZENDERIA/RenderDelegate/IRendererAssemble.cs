/*
 * Exposes a set of SubRenderer objects and a preview texture, plus one combined render-and-update
 * step.
 */
using UnityEngine;


namespace ZENDERIA.RenderDelegate
{
    interface IRendererAssemble
    {
        SubRenderer[] SubRenders { get; }
        Texture PreviewTex { get; }
        void RenderAndUpdate();
    }
}
