/*
 * Unity component marking an object as local, remote or undefined, with an integer identity; both
 * start unset.
 */
using UnityEngine;

namespace Collaborative{
	public class CollaborativeIdentity : MonoBehaviour {
        public enum Location{
            Undefine = 0,
            Local,
            Remote
        }
        Location m_thisLocation = Location.Undefine;
        int m_identity = 0;
    }
}
