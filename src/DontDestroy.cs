/*
 * Keeps one DontDestroy alive across scene loads. The first instance to run Init takes the static
 * slot and survives loading, and later copies destroy their own GameObject.
 */
using UnityEngine;

public class DontDestroy : ZENDERIA.SynchronizeBehavior
{

    private static DontDestroy instance;
    public static DontDestroy Instance
    {
        get
        {
            // This lazy lookup serves callers that arrive before any Init has run, and it also
            // marks the found object to survive scene loads.
            if (instance == null)
            {
                instance = FindObjectOfType<DontDestroy>();
                DontDestroyOnLoad(instance.gameObject);
            }

            return instance;
        }
    }

    int index = 0;

    protected override void Init()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // A repeat Init on the kept instance itself does nothing.
            if (this != instance)
                Destroy(gameObject);
        }
    }
}
