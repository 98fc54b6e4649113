/*
 * Starts two endless yoyo tweens, one per cube, each moving its cube by (-2, 2, 0) from where it
 * starts and back, one second each way.
 */
using UnityEngine;
using DG.Tweening;
public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;
    // Start is called before the first frame update
    void Start()
    {
        // Sets DOTween up before any tween exists: recycling off, safe mode on, and only errors
        // logged.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        //对象移动
       cubeA.DOMove(new Vector3(-2,2,0),1).SetRelative().SetLoops(-1,LoopType.Yoyo);
        //或者
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);
    }

    
}
