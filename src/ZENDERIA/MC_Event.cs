/*
 * Lets a scene object react to the controller ray. Awake finds the object named MC_Controller and
 * its component. OnEnable and OnDisable add and remove handlers for its enter, leave and click
 * events. Each handler invokes the matching UnityEvent only when the reported object is this one.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZENDERIA
{
    public class MC_Event : MonoBehaviour
    {
        public UnityEvent OnClick;
        public UnityEvent OnEnter;
        public UnityEvent OnLeave;

        MC_Controller m_controller;
        int m_goInstance;

        private void Awake()
        {
            var zControllerGO = GameObject.Find("MC_Controller");
            if (zControllerGO == null)
            {
                // Logs that the controller object is not named "MC_Controller" and stops, leaving
                // m_controller unset.
                Debug.LogError("虚拟控制器名字不是\"MC_Controller\"");
                return;
            }
            m_controller = zControllerGO.GetComponent<MC_Controller>();
            if (m_controller == null)
            {
                Debug.LogError("\"MC_Controller\"游戏对象里没有\"MC_Controller脚本\"");
                return;
            }
            // Cached instance ID; handlers compare against it because every MC_Event hears about
            // every object.
            m_goInstance = gameObject.GetInstanceID();
        }
        private void OnEnable()
        {
            m_controller.onClickObj += handle_clickObj;
            m_controller.onEnterObj += handle_enterObj;
            m_controller.onLeaveObj += handle_leaveObj;
        }
        private void OnDisable()
        {
            m_controller.onClickObj -= handle_clickObj;
            m_controller.onEnterObj -= handle_enterObj;
            m_controller.onLeaveObj -= handle_leaveObj;
        }

        void handle_enterObj(GameObject obj)
        {
            // Enter runs once when the ray first lands on this object, and not again while it
            // stays.
            if (m_goInstance == obj.GetInstanceID() && OnEnter != null)
            {
                OnEnter.Invoke();
            }
        }
        void handle_leaveObj(GameObject obj)
        {
            if (m_goInstance == obj.GetInstanceID() && OnEnter != null)
            {
                OnLeave.Invoke();
            }
        }
        void handle_clickObj(GameObject obj)
        {
            if (m_goInstance == obj.GetInstanceID() && OnEnter != null)
            {
                // Click repeats each frame the trigger is held while pointing here.
                OnClick.Invoke();
            }
        }
    }
}
