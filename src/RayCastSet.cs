/*
 * On each synced update where button 0 reads released, casts a 100-unit ray from MC_Controller's
 * position along its forward, hitting only the UI layer. A hit Toggle records the answer on its
 * Cell and is switched on; a hit Button has its onClick invoked.
 */
using ZENDERIA;
using VirtualInput = ZENDERIA.VirtualInput;
using UnityEngine;
using UnityEngine.UI;

public class RayCastSet : SynchronizeBehavior
{
    public MC_Controller mc_Controller;
    protected override  void SyncUpdate()
    {
        Ray ray = new Ray(mc_Controller.transform.position, mc_Controller.transform.forward);
        RaycastHit rayhit;
        //检测扳机是否释放
        if (Input.ButtonState(0) == VirtualInput.ButtonGroup.State.REALESED)
        {
            if (Physics.Raycast(ray, out rayhit, 100, 1 << LayerMask.NameToLayer("UI")))
            {
                //判断是否是Toggle
                if (rayhit.collider.gameObject.GetComponent<Toggle>())
                {
                    
                    // The Toggle's object name is passed as the answer, so it must match
                    // TrueAnswer text; the Cell sits two levels above the Toggle.
                    rayhit.collider.gameObject.transform.parent.parent.GetComponent<Cell>().JudgeAnswer(rayhit.collider.name);
                    //点击Toggle
                    rayhit.collider.gameObject.GetComponent<Toggle>().isOn = true;
                }
                //判断是否是去确认按钮
                if (rayhit.collider.gameObject.GetComponent<Button>())
                {
                    //触发点击事件
                    rayhit.collider.gameObject.GetComponent<Button>().onClick.Invoke();
                }
            }
        }

    }

}
