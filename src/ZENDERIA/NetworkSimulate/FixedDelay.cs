/*
 * Delay generator that returns the constructor's value on every call; NetworkSimulator reads it as
 * seconds.
 */
namespace ZENDERIA{
	namespace NetworkSimulate{
		/// <summary>
        /// 固定延迟生成器
        /// </summary>
		public class FixedDelay : IDelayGenerator{

			public FixedDelay(float delay){
				m_delay = delay;
			}
			#region impl

			private float m_delay = 0;
			public float GetDelay(){
				return m_delay;
			}
			#endregion
		}
	}
}
