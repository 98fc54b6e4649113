using UnityEngine;
using DG.Tweening;
public class Sequences : MonoBehaviour
{
    public Transform target;
    // Start is called before the first frame update
    void Start()
    {
        /*
        第一种方式：创建Sequence序列
         */
        //创建Sequence序列
        var seq = DOTween.Sequence();
        //上升
        seq.Append(target.DOMoveY(2, 1));
        //旋转
        seq.Join(target.DORotate(new Vector3(0, 135, 0), 1, RotateMode.Fast));
        //变扁
        seq.Append(target.DOScaleY(0.2f, 1));
        //左移
        seq.Insert(0, target.DOMoveX(4, seq.Duration()).SetRelative());


        //循环次数
        seq.SetLoops(4, LoopType.Yoyo);
    }
}
