/*
 * Names one of the two eyes, left or right.
 */
using UnityEngine;

namespace ZENDERIA
{
    public enum EyeType
    {
        LeftEye,
        RightEye,
    }
}
