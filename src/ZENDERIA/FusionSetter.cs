/*
 * Shows or hides four edge overlays and sizes them. Top and bottom take their value as height,
 * left and right take theirs as width, and an edge is active only when its value is positive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENDERIA
{
    public class FusionSetter : MonoBehaviour
    {
        public GameObject top;

        public GameObject bottom;

        public GameObject left;

        public GameObject right;

        /// <summary>
        /// 设置融合，融合值为0时关闭融合
        /// </summary>
        internal void SetFusion(float _t, float _b, float _l, float _r)
        {
            top.SetActive(_t > 0);
            // The zero x keeps the width at the span between the overlay's anchors, so only the
            // height follows _t.
            top.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _t);
            bottom.SetActive(_b > 0);
            bottom.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _b);
            left.SetActive(_l > 0);
            left.GetComponent<RectTransform>().sizeDelta = new Vector2(_l, 0);
            right.SetActive(_r > 0);
            right.GetComponent<RectTransform>().sizeDelta = new Vector2(_r, 0);
        }

        [ContextMenu("设置融合测试")]
        public void FusionTest()
        {
            // Example: 100-unit top and bottom strips, with left and right hidden.
            SetFusion(100, 100, 0, 0);
        }

        [ContextMenu("关闭融合")]
        public void CloseFusion()
        {
            // All four values are zero, so every overlay is deactivated.
            SetFusion(0, 0, 0, 0);
        }
    }
}
