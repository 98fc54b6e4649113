/*
 * Subclasses receive frame callbacks by overriding the three empty virtual hooks, while Unity's
 * message methods stay private here; deltaTime is the current frame's Time.deltaTime.
 */
using UnityEngine;

namespace ZENDERIA
{
    /// <summary>
    /// 同步行为的基类：Start 调用 Init，Update 调用 SyncUpdate，LateUpdate 调用 LateSyncUpdate
    /// </summary>
    public class SynchronizeBehavior : MonoBehaviour
    {
        /// <summary> 本帧的时长 </summary>
        protected float deltaTime
        {
            get { return Time.deltaTime; }
        }

        protected virtual void Init()
        {
        }

        protected virtual void SyncUpdate()
        {
        }

        protected virtual void LateSyncUpdate()
        {
        }

        void Start()
        {
            Init();
        }

        void Update()
        {
            SyncUpdate();
        }

        void LateUpdate()
        {
            LateSyncUpdate();
        }
    }
}
