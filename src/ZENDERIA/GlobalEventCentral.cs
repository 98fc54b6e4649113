/*
 * Process-wide publish/subscribe keyed by event name. Callbacks live in a static dictionary of
 * lists, and every access happens under a lock on that dictionary. BroadcastEvent calls each
 * listener of a name in registration order and drops any that returns false, so a callback must
 * return true to keep listening. EventHandle ties a registration to an object's lifetime and
 * unregisters when the handle is finalized.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENDERIA
{
    internal class GlobalEventCentral
    {
        public delegate bool EventCallback(object sender, object msg);

        static Dictionary<string, List<EventCallback>> s_dicCallbacks =
            new Dictionary<string, List<EventCallback>>();

        public static void ListenEvent(string name, EventCallback _cb)
        {
            lock (s_dicCallbacks)
            {
                var li = _safe_find_cbs(name);
                // Adding the same callback twice makes it run twice per broadcast.
                li.Add(_cb);
            }
        }

        public static void IgnoreEvent(string name, EventCallback _cb)
        {
            // The finalizer of an EventHandle calls this on its own thread, so the lists are
            // only touched under the lock.
            lock (s_dicCallbacks)
            {
                var li = _safe_find_cbs(name);
                // Removes one matching registration, found by delegate equality; a callback that
                // was never added is ignored.
                li.Remove(_cb);
            }
        }

        public static void BroadcastEvent(string name, object sender, object msg)
        {
            lock (s_dicCallbacks)
            {
                var li = _safe_find_cbs(name);
                int i = 0;
                // Count is re-read on each pass, so callbacks added during the broadcast also run
                // in it. The index advances only when a callback is kept, because RemoveAt shifts
                // the next callback into slot i. Callbacks run while the lock is held, so other
                // threads wait until they return.
                while (i < li.Count)
                {
                    if (li[i](sender, msg))
                        i++;
                    else
                        li.RemoveAt(i);
                }
            }
        }

        public static void BroadcastEvent(string name)
        {
            BroadcastEvent(name, null, null);
        }

        public static void BroadcastEventPlaymaker(string name, string msg)
        {
            // Sends msg as the payload with no sender, then logs a line that includes msg.
            BroadcastEvent(name, null, msg);
            Debug.Log(string.Format("输入设备更改为\"{0}\"", msg));
        }

        /// <summary>
        /// Must be called under the lock. It creates an empty list for an unseen name, so even
        /// IgnoreEvent and BroadcastEvent leave an entry behind.
        /// </summary>
        static List<EventCallback> _safe_find_cbs(string name)
        {
            if (!s_dicCallbacks.ContainsKey(name))
                s_dicCallbacks.Add(name, new List<EventCallback>());
            return s_dicCallbacks[name];
        }

        public class EventHandle
        {
            string m_msgName = null;
            EventCallback m_eventCallback = null;

            public EventHandle(string name, EventCallback callback)
            {
                m_msgName = name;
                m_eventCallback = callback;
                GlobalEventCentral.ListenEvent(name, callback);
            }

            /// <summary>
            /// Runs when the garbage collector finalizes the handle, so the callback stays
            /// registered until some unpredictable collection after the handle becomes unreachable.
            /// </summary>
            ~EventHandle()
            {
                GlobalEventCentral.IgnoreEvent(m_msgName, m_eventCallback);
            }
        }

    }
}
