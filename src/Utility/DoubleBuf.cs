/*
 * Holds two slots of T, front and back, and swaps their roles by exchanging indices, so the values
 * themselves are never copied. A writer fills backValue, then Swap turns it into frontValue.
 */
namespace Utility
{
    public class DoubleBuf<T>
    {
        public T backValue
        {
            get { return m_dbBuf[m_backIndex]; }
            set { m_dbBuf[m_backIndex] = value; }
        }

        public T frontValue
        {
            get { return m_dbBuf[m_frontIndex]; }
            set { m_dbBuf[m_frontIndex] = value; }
        }

        private T[] m_dbBuf = null;
        private int m_frontIndex = 0;
        private int m_backIndex = 1;

        public DoubleBuf()
        {
            m_dbBuf = new T[2];
            m_dbBuf[0] = default(T);
            m_dbBuf[1] = default(T);
        }

        public void Swap()
        {
            // XOR swap of the two indices: front 0 and back 1 become front 1 and back 0.
            m_frontIndex ^= m_backIndex;
            m_backIndex = m_frontIndex ^ m_backIndex;
            m_frontIndex ^= m_backIndex;
        }

        public void SwapAndClearBack()
        {
            // The former front becomes the back slot and is reset to default(T), so the next fill
            // starts empty.
            Swap();
            backValue = default(T);
        }
    }
}
