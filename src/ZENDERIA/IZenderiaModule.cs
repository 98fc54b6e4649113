/*
 * Declares the hooks a module implements: setup with a shared KeyValueDataBase, two update calls,
 * and teardown.
 */
using UnityEngine;

namespace ZENDERIA
{
    public interface IZenderiaModule
    {
        void OnInitModule(KeyValueDataBase globalData);
        void OnModuleUpdate();
        void OnModuleFastUpdate();
        void OnDestroyModule();
    }
}
