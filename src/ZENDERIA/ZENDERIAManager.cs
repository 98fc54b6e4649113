/*
 * Pumps the device driver module each frame at execution order -1000, so it runs ahead of scripts
 * with a higher order, and then updates ZENDERIA.Input. Awake publishes the instance statically.
 * Start loads the driver and wraps it in a DeviceDriverServer only when Init succeeds. Update
 * advances the driver by the frame time and passes the server's result to Input.remoteDriver.
 */
using UnityEngine;
using ZENDERIA.VirtualInput;

namespace ZENDERIA
{
    /// <summary>
    /// SDK的入口：从设备驱动模块读取输入，每帧在同步行为之前更新 ZENDERIA.Input
    /// </summary>
    [DefaultExecutionOrder(-1000)]
    public class ZENDERIAManager : MonoBehaviour
    {
        public static ZENDERIAManager instance;

        /// <summary> 设备驱动模块的文件名，位于 DeviceDriverGlobal.DD_MODULE_PATH 下 </summary>
        public string deviceDriverModule;
        /// <summary> 传给设备驱动模块 Init 的参数 </summary>
        public string deviceDriverOption;
        public ControlOption controllerOption;
        public bool HaveTracker;

        IDeviceDriver m_driver;
        DeviceDriverServer m_server;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            m_driver = DeviceDriverGlobal.CreateDriverFromFile(DeviceDriverGlobal.DD_MODULE_PATH + deviceDriverModule);
            // Any non-zero result counts as failure. The driver is disposed and set to null, so
            // Update skips the driver step and OnDestroy has nothing to dispose.
            if (m_driver.Init(deviceDriverOption) != 0)
            {
                Debug.LogError("无法加载设备驱动 " + deviceDriverModule);
                m_driver.Dispose();
                m_driver = null;
                return;
            }
            m_server = new DeviceDriverServer(m_driver);
        }

        void Update()
        {
            if (m_driver != null)
            {
                m_driver.TryUpdate(Time.deltaTime);
                Input.remoteDriver.Update(m_server.Update());
            }
            // Input is updated even when no driver loaded.
            Input.Update(Time.deltaTime);
        }

        void OnDestroy()
        {
            if (m_driver != null)
                m_driver.Dispose();
        }
    }
}
