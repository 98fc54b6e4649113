/*
 * Groups a camera position with a screen's position, scale and rotation, plus four fusion
 * parameters.
 */
using UnityEngine;

namespace ZENDERIA
{
    internal struct CameraScreenPair
    {
        public Vector3 camera_pos;
        public Vector3 screen_pos;
        public Vector3 screen_scale;
        public Quaternion screen_rot;
        public Vector4 fusion_para;
    }
}
