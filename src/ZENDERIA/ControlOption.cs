/*
 * Holds control settings: flags turning head tracking, navigation and a controller on or off, each
 * paired with integer ids choosing the tracker, axis or buttons used.
 */
using UnityEngine;

namespace ZENDERIA
{
    public struct ControlOption
    {
        public bool bHeadTrack;
        public int iHeadTrackId;
        public bool bNavigation;
        public int iNavigationAxisId;
        public bool bController;
        public int iControllerTrackerId;
        public int iControllerAxisId;
        public int iControllerTriggerButtonId;
        public int iControllerMenuButtonId;
        public int iControllerAcceptButtonId;
    }
}
