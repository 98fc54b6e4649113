/*
 * Reads tracker poses from the 6DOF channel, fetched again on each Update, at seven floats per
 * tracker: position x, y, z, then rotation x, y, z, w.
 */
using UnityEngine;

namespace ZENDERIA{
    namespace VirtualInput{

		public partial class Track6DofGroup : IInputAnalyser{
			

		    public Track6DofGroup(INamedDataOutputer<float> _dataOuter){
		        m_dataOuter = _dataOuter;
		    }

		    public void Update(float deltaTime){
				m_datas = m_dataOuter.GetDatas(DeviceDriverGlobal.DD_6DOFTRACKERINPUTNAME);
		    }

		    public Vector3 GetTrackerPosition(int index){
		        int i = index * 7;
		        // Tracker 1 uses floats 7 to 13, so it needs at least 14 floats. Missing data
		        // gives the origin here and the identity in GetTrackerRotation.
		        if(m_datas != null && !(i + 7 > m_datas.Length)){
					return new Vector3( m_datas[i] , m_datas[i+1] , m_datas[i+2]);
		        }
		        return Vector3.zero;
		    }

		    public Quaternion GetTrackerRotation(int index){
		        int i = index * 7;
		        if(m_datas != null && !(i + 7 > m_datas.Length)){
					return new Quaternion( m_datas[i + 3] , m_datas[i + 4] , m_datas[i + 5] , m_datas[i + 6]);
		        }
		        return Quaternion.identity;
		    }
			#region impl

			private INamedDataOutputer<float> m_dataOuter;

			private float[] m_datas;
			#endregion
		}
	}
}
