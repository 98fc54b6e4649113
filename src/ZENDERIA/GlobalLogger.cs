/*
 * Provides a global Logger through a hidden singleton component created on first access, along
 * with a level-filtered Logger base and a file-backed implementation. The static logger property
 * goes through the instance getter, which builds the component; its Awake installs a FileLogger on
 * s_defaultLoggerFile, and assigning logger replaces it.
 */
using System.IO;
using UnityEngine;

namespace ZENDERIA
{
    internal class LORBELIO_GlobalLogger : MonoBehaviour
    {
        private Logger m_logger = null;

        /// <summary>
        /// This is read only in Awake, so changing it affects the logger only if the component has
        /// not been created yet.
        /// </summary>
        public static string s_defaultLoggerFile = "SdkLog.txt";

        public static Logger logger
        {
            set { instance.m_logger = value; }
            get { return instance.m_logger; }
        }

        static LORBELIO_GlobalLogger s_globalLogger = null;
        static private LORBELIO_GlobalLogger instance
        {
            get
            {
                if (s_globalLogger == null)
                {
                    GameObject go = new GameObject("[Global_Logger]");
                    // The object is hidden in the hierarchy and excluded from saving.
                    go.hideFlags = HideFlags.HideAndDontSave;
                    // AddComponent on an active object runs Awake immediately, so m_logger is
                    // already set when this getter returns.
                    s_globalLogger = go.AddComponent<LORBELIO_GlobalLogger>();
                }

                return s_globalLogger;
            }
        }

        void Awake()
        {
            m_logger = new FileLogger(s_defaultLoggerFile);
        }
    }
}

public abstract class Logger
{
    public const int LL_LOG = 1;
    public const int LL_WARNING = 2;
    public const int LL_ERROR = 4;

    /// <summary>
    /// Bit mask of enabled levels; 0xffff enables all three.
    /// </summary>
    public int logLevel = 0xffff;

    protected abstract void log_msg(string msg);

    public void Log(int level, string msg)
    {
        // Filtering is bitwise: with logLevel 5 (LL_LOG | LL_ERROR), level 2 gives 2 & 5 = 0 and
        // is dropped.
        if ((level & logLevel) != 0)
            log_msg(level2str(level) + msg);
    }

    string level2str(int level)
    {
        // Only exact single levels match; a combined level such as 3 passes the filter but gets
        // the default prefix.
        switch (level)
        {
            case LL_LOG:
                return "Log: ";
            case LL_WARNING:
                return "Warning: ";
            case LL_ERROR:
                return "Error: ";
            default:
                return "Unkonw: ";
        }
    }
}

public class FileLogger : Logger
{
    StreamWriter m_writer = null;
    FileStream m_stream = null;

    public FileLogger(string path)
    {
        // Removes any earlier log so each run starts a fresh file; CreateNew would throw if the
        // old file remained.
        if (File.Exists(path))
            File.Delete(path);
        m_stream = File.Open(path, FileMode.CreateNew);
        m_writer = new StreamWriter(m_stream);
    }

    ~FileLogger()
    {
        if (m_writer != null)
            m_writer.Close();
        if (m_stream != null)
            m_stream.Close();
    }

    protected override void log_msg(string msg)
    {
        m_writer.WriteLine(msg);
        // Flushing after every line passes each message to the file at once instead of holding it
        // in the writer's buffer.
        m_writer.Flush();
    }
}
