// 示例：做加载器与游戏的那一份 —— 像 BepInEx 一样加载插件，载入带派系面板的场景，跑几帧并打印
// ConsoleGameUI 下的树；再载入没有面板的场景，跑几帧。
using UnityEngine;
using UnityEngine.SceneManagement;
using 派系滑动ui4._8版本;

public static class 示例
{
    /// <summary>
    /// 搭建派系面板 adds "/原有派系" to this path and makes each segment a child of the one before, so the
    /// first segment, ConsoleGameUI, becomes a root object.
    /// </summary>
    public const string 面板路径 = "ConsoleGameUI/TitleSafe/TitleSafeScale/PlacementUI/UnitsUI/ExpandedFactionMover/ExpandedUI/Factions/LandfallFactions";

    public static void Main()
    {
        加载插件();
        SceneManager.LoadScene("主场景");
        // The panel is built after the load because a Single load destroys every root object that
        // is not kept by DontDestroyOnLoad.
        搭建派系面板();
        运行帧(3);
        // Prints the tree depth first, with children indented two more spaces than their parent.
        打印(GameObject.Find("ConsoleGameUI").transform, "");

        SceneManager.LoadScene("无面板场景");
        运行帧(3);
    }

    // 如 BepInEx：把插件加到一个常驻物体上
    public static void 加载插件()
    {
        var manager = new GameObject("BepInEx_Manager");
        Object.DontDestroyOnLoad(manager);
        manager.AddComponent<模组加载项>();
    }

    // 如游戏：逐级建出面板的 RectTransform，LandfallFactions 里先有一个派系；返回 ExpandedUI
    public static GameObject 搭建派系面板()
    {
        Transform parent = null;
        foreach (var name in (面板路径 + "/原有派系").Split('/'))
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            parent = go.transform;
        }
        // Dropping the last two segments leaves the path that ends at ExpandedUI.
        var expandedUI = GameObject.Find(面板路径.Replace("/Factions/LandfallFactions", ""));
        var rect = expandedUI.GetComponent<RectTransform>();
        // The tests expect these rect values to be copied unchanged onto the ScrollRect1 object.
        rect.anchorMin = new Vector2(0f, 0f);
        rect.anchorMax = new Vector2(0f, 1f);
        rect.pivot = new Vector2(0f, 0.5f);
        rect.sizeDelta = new Vector2(400f, -200f);
        rect.localPosition = new Vector3(-300f, 20f, 0f);
        return expandedUI;
    }

    public static void 运行帧(int count)
    {
        // Each frame resumes the waiting coroutines.
        for (int i = 0; i < count; i++) Engine.RunFrame();
    }

    static void 打印(Transform t, string indent)
    {
        System.Console.WriteLine(indent + t.gameObject.name);
        for (int i = 0; i < t.childCount; i++) 打印(t.GetChild(i), indent + "  ");
    }
}
