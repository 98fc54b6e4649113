/*
 * Drives a virtual hand controller. Init finds the indicator, trigger and menu models and the ray
 * line under this object, and reads the options, switching the object off when controllers are
 * disabled. SyncUpdate turns the indicator toward the pad direction and tints the trigger and menu
 * models green when pressed and black when released. It also places the controller at the tracker
 * pose or, without a tracker, turns it with the joystick. LateSyncUpdate then casts and draws a
 * 1000-unit ray and raises enter, leave, trigger and click events.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZENDERIA
{
    /// <summary>
    /// Serializable lets the inspector show and save onTrigger's listeners.
    /// </summary>
    [System.Serializable]
    public class RaycastEvent : UnityEvent<RaycastHit> { }

	public class MC_Controller : SynchronizeBehavior 
	{
        public RaycastEvent onTrigger;

        ControlOption m_co;
        GameObject m_joystickIndicator;
        GameObject m_triggerButton;
        GameObject m_menuButton;
        LineRenderer m_lineRenderer;
        /// <summary>
        /// Object hit in the previous raycast, or null after a miss; comparing against it detects
        /// enter and leave.
        /// </summary>
        GameObject m_lastHit;

        /// <summary> 控制手柄的“扳机”按键是否按下 </summary>
        public bool TriggerButtonDown()
        {
            return Input.ButtonState(m_co.iControllerTriggerButtonId) == VirtualInput.ButtonGroup.State.PRESSED;
        }
        /// <summary> 控制手柄的“扳机”按键的状态 </summary>
        public VirtualInput.ButtonGroup.State TriggerButtonState()
        {
            return Input.ButtonState(m_co.iControllerTriggerButtonId);
        }
        /// <summary> 控制手柄的“菜单”按键是否按下 </summary>
        public bool MenuButtonDown()
        {
            return Input.ButtonState(m_co.iControllerMenuButtonId) == VirtualInput.ButtonGroup.State.PRESSED;
        }
        /// <summary> 控制手柄的十字板的方向值 </summary>
        public Vector2 GetAxis()
        {
            return Input.JoystickValue(m_co.iNavigationAxisId);
        }

        protected override void Init ()
        {
            m_joystickIndicator = transform.Find("Controller/Indicator").gameObject;
            m_triggerButton = transform.Find("Controller/Model/trigger").gameObject;
            m_menuButton = transform.Find("Controller/Model/menu").gameObject;
            m_lineRenderer = transform.Find("Controller/RAY").gameObject.GetComponent<LineRenderer>();
            m_co = ZENDERIAManager.instance.controllerOption;

            // SyncUpdate repeats this check, so a re-enabled object still does nothing.
            if (!m_co.bController)
            {
                gameObject.SetActive(false);
            }
        }

        protected override void SyncUpdate()
        {
            if (!m_co.bController)
                return;
            
            Vector2 zControllerAxis;
            float zControllerAngle;

            // 移动指示
            if (m_co.bNavigation)
            {
                // 读取十字板的方向值
                zControllerAxis = Input.JoystickValue(m_co.iNavigationAxisId);
                if (zControllerAxis == Vector2.zero)
                {
                    // 十字板没有方向值，则不显示
                    m_joystickIndicator.SetActive(false);
                }
                else
                {
                    // 显示并旋转
                    m_joystickIndicator.SetActive(true);
                    // Pad (0,1) gives Atan2(1,-0) = 90 and a yaw of 0; (1,0) gives 180 and a yaw
                    // of 90; (-1,0) gives 0 and a yaw of -90.
                    zControllerAngle = Mathf.Atan2(zControllerAxis.y, -zControllerAxis.x) * Mathf.Rad2Deg; // 求y/(-x)的反正切，得到箭头方向
                    // The fixed -90 and 180 angles orient the model; only the middle yaw follows
                    // the pad.
                    m_joystickIndicator.transform.localEulerAngles = new Vector3(-90, zControllerAngle - 90, 180);
                }
            }

            // 扳机按键状态
            if (Input.ButtonState(m_co.iControllerTriggerButtonId) == VirtualInput.ButtonGroup.State.PRESSED)
            {
                // States other than PRESSED and REALESED leave the current colour unchanged.
                m_triggerButton.GetComponent<MeshRenderer>().material.color = Color.green;
            }
            else if (Input.ButtonState(m_co.iControllerTriggerButtonId) == VirtualInput.ButtonGroup.State.REALESED)
            {
                m_triggerButton.GetComponent<MeshRenderer>().material.color = Color.black;
            }

            // 菜单按键状态
            if (Input.ButtonState(m_co.iControllerMenuButtonId) == VirtualInput.ButtonGroup.State.PRESSED) 
            {
                m_menuButton.GetComponent<MeshRenderer>().material.color = Color.green;
            }
            else if (Input.ButtonState(m_co.iControllerMenuButtonId) == VirtualInput.ButtonGroup.State.REALESED)
            {
                m_menuButton.GetComponent<MeshRenderer>().material.color = Color.black;
            }

            // With a tracker its pose is copied straight to local position and rotation, and the
            // joystick is ignored.
            if (ZENDERIAManager.instance.HaveTracker)
            {
                // 出现在追踪器位置
                Vector3 zTrackerPosition = Input.TrackerPositioin(m_co.iControllerTrackerId);
                transform.localPosition = zTrackerPosition;
                transform.localRotation = Input.TrackerRotation(m_co.iControllerTrackerId);
            }
            else
			{
                // 摇杆旋转
                Vector2 zDelta = Input.JoystickValue(m_co.iControllerAxisId) * 0.2f * deltaTime;
                Vector3 zUp = transform.forward;

                // zDot is the cosine between forward and world up, near 1 when looking straight up
                // and near -1 when looking straight down.
                float zDot = Vector3.Dot(zUp, Vector3.up);
                // Pitch follows input while forward is far from vertical, or when input moves it
                // away from vertical; the sign test covers that second case.
                if (Mathf.Abs(zDot) < 0.8f || zUp.y * zDelta.y < 0)
                {
                    zUp = Quaternion.AngleAxis(-zDelta.y, transform.right) * zUp;
                }
                else if (Mathf.Abs(zDot) > 0.85f)
                {
                    // Near vertical it tilts back toward the horizon; with zDot 0.9 the angle is
                    // 0.91 degrees, and a negative zDot turns the other way. Between 0.8 and 0.85,
                    // input toward vertical leaves pitch unchanged.
                    zUp = Quaternion.AngleAxis(0.82f / zDot, transform.right) * zUp;
                }

                // Yaw turns around the controller's own up axis, not world up.
                zUp = Quaternion.AngleAxis(zDelta.x, transform.up) * zUp;
                transform.forward = zUp;
            }

		}

        /// <summary>
        /// MC_Event subscribes to these to learn which object the ray enters, leaves or clicks.
        /// </summary>
        internal delegate void ObjCb(GameObject go);
        internal event ObjCb onEnterObj;
        internal event ObjCb onLeaveObj;
        internal event ObjCb onClickObj;
        
        protected override void LateSyncUpdate()
        {
            handle_raycast();
        }

        void handle_raycast()
        {
            var ray = new Ray(transform.position, transform.forward);
            RaycastHit hit;
            Vector3 endPoint = Vector3.zero;

            if (Physics.Raycast(ray, out hit, 1000f))
            {
                endPoint = hit.point;
                m_lineRenderer.material.color = Color.cyan;
                m_lineRenderer.material.SetColor("_EmissionColor", Color.cyan);

                // For a new target, enter is raised for it before leave is raised for the old one.
                if (!m_lastHit || m_lastHit.GetInstanceID() != hit.collider.gameObject.GetInstanceID())
                {
                    if (onEnterObj != null) onEnterObj(hit.collider.gameObject);
                    if (m_lastHit != null && onLeaveObj != null) onLeaveObj(m_lastHit);
                    m_lastHit = hit.collider.gameObject;
                }

                // Fires on every frame the trigger reads PRESSED while the ray hits, not once per
                // press.
                if (Input.ButtonState(m_co.iControllerTriggerButtonId) == VirtualInput.ButtonGroup.State.PRESSED)
                {
                    onTrigger.Invoke(hit);
                    if (onClickObj != null) onClickObj(hit.collider.gameObject);
                }
            }
            else
            {
                m_lineRenderer.material.color = Color.green;
                m_lineRenderer.material.SetColor("_EmissionColor", Color.green);
                // After a miss, the line is drawn the full 1000 units and leave is raised once for
                // the last target.
                endPoint = transform.position + transform.forward * 1000f;
                if (m_lastHit != null && onLeaveObj != null) onLeaveObj(m_lastHit);
                m_lastHit = null;
            }
            // Both line ends are set each frame, so the beam follows the controller.
            m_lineRenderer.SetPosition(0, transform.position);
            m_lineRenderer.SetPosition(1, endPoint);
        }
    }
}
