/*
 * Plugin entry point that creates a persistent GameObject holding the sort-UI component, whose own
 * Awake then claims the singleton and registers the scene hooks.
 */
using BepInEx;
using UnityEngine;

namespace 派系滑动ui4._8版本
{
    [BepInPlugin("UIhuadongmod", "UIhuadongmod", "1.0.0")]
    public class 模组加载项 : BaseUnityPlugin
    {
        private void Awake()
        {
            初始化单例();
        }

        private void 初始化单例()
        {
            GameObject go = new GameObject("派系场景排序UI");
            DontDestroyOnLoad(go);
            go.AddComponent<派系场景排序UI>();
            // 单例会自动初始化，不需要手动调用 Instance
        }
    }
}
