/*
 * Lists the display modes: normal output, active stereo or passive stereo.
 */
using UnityEngine;

namespace ZENDERIA
{
    public enum MCE_DisplayMode
    {
        Normal,
        ActiveStereo,
        PassiveStereo,
    }

}
