/*
 * Delay generator that picks a uniform random delay between the two bounds on each call; all
 * instances share one static System.Random.
 */
using UnityEngine;
using System;

namespace ZENDERIA{
	namespace NetworkSimulate{
		/// <summary>
        /// 范围延迟生成器
        /// </summary>
		public class RangeDelay : IDelayGenerator{

			public RangeDelay(float min_delay , float max_delay){
					m_minDelay = min_delay;
					m_maxDelay = max_delay;
			}
			#region impl

			public float GetDelay(){
				float random = (float)s_random.NextDouble();
				// For example, min 0.1, max 0.3 and a draw of 0.5 give 0.2.
				return Mathf.Lerp( m_minDelay , m_maxDelay , random);
			}
			private static readonly System.Random s_random = new System.Random();
			private float m_minDelay,m_maxDelay;
			#endregion
		}
	}
}
