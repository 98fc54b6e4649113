/*
 * Keeps the object, point, normal and distance of the last RaycastHit given to OnHandleTrigger.
 */
using UnityEngine;
public class Rh2Memory : MonoBehaviour
{

    public GameObject targetObj;
    public Vector3 hitPoint;
    public Vector3 hitNormal;
    public float distance;
    public void OnHandleTrigger(RaycastHit rh)
    {
        targetObj = rh.collider.gameObject;
        hitPoint = rh.point;
        hitNormal = rh.normal;
        distance = rh.distance;       
    }
}
