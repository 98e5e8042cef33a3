using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using 派系滑动ui4._8版本;

// 替身的状态和单例的静态字段整轮共用：测试逐个跑，每个自己加载插件、自己收拾。
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class 插件测试 : System.IDisposable
{
    const string 滑动路径 = "ConsoleGameUI/TitleSafe/TitleSafeScale/PlacementUI/UnitsUI/ExpandedFactionMover/ScrollRect1";
    const BindingFlags 私有 = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
    readonly StringWriter 日志 = new StringWriter();

    public 插件测试()
    {
        System.Console.SetOut(日志);
        示例.加载插件();
    }

    public void Dispose()
    {
        // Instance gives null once Application.Quit has run, as the Instance test checks. Static
        // fields live for the whole run, so clearing this flag lets later tests get a singleton
        // again.
        typeof(SingletonMono<派系场景排序UI>).GetField("_applicationIsQuitting", 私有).SetValue(null, false);
        // Both objects are kept by DontDestroyOnLoad, so the Single load below would not remove
        // them. They are destroyed directly, and the load then drops any panel a test built.
        Object.Destroy(GameObject.Find("BepInEx_Manager"));
        Object.Destroy(GameObject.Find("派系场景排序UI"));
        SceneManager.LoadScene("清空");
    }

    [Fact]
    public void 加载插件留下一个常驻单例()
    {
        var ui = GameObject.Find("派系场景排序UI");
        Assert.Same(ui.GetComponent<派系场景排序UI>(), 派系场景排序UI.Instance);
        Assert.Contains("派系排序UI 初始化完成", 日志.ToString());

        SceneManager.LoadScene("下一场景");
        // The engine's == operator is used, which compares equal to null once the object is
        // destroyed. This shows the Single load kept it.
        Assert.True(ui != null);
        Assert.Same(ui, 派系场景排序UI.Instance.gameObject);
    }

    [Fact]
    public void 带面板的场景两帧后被包进滑动视图_叠加载入不再包()
    {
        SceneManager.LoadScene("主场景");
        var expandedUI = 示例.搭建派系面板();
        var r = expandedUI.GetComponent<RectTransform>();
        // The values are taken before any frame runs, because by then the plug-in has given them
        // to the scroll view and reset ExpandedUI's own rect.
        var 原样 = (r.anchorMin, r.anchorMax, r.pivot, r.sizeDelta, r.localPosition);
        示例.运行帧(2);

        Assert.Same(expandedUI, GameObject.Find(滑动路径 + "/Viewport/ExpandedUI"));
        var s = GameObject.Find(滑动路径).GetComponent<RectTransform>();
        Assert.Equal(原样, (s.anchorMin, s.anchorMax, s.pivot, s.sizeDelta, s.localPosition));
        var scroll = s.gameObject.GetComponent<ScrollRect>();
        Assert.Equal((false, true, ScrollRect.MovementType.Elastic), (scroll.horizontal, scroll.vertical, scroll.movementType));
        Assert.Same(GameObject.Find(滑动路径 + "/Viewport/ExpandedUI/Factions").transform, scroll.content);
        Assert.Same(GameObject.Find(滑动路径 + "/Viewport").transform, scroll.viewport);
        Assert.Equal(new Vector4(0, -257, 0, 0), scroll.viewport.gameObject.GetComponent<RectMask2D>().padding);
        Assert.Equal((new Vector2(0.5f, 1f), new Vector2(0f, 1f), Vector2.one, Vector2.zero), (r.pivot, r.anchorMin, r.anchorMax, r.anchoredPosition));

        SceneManager.LoadScene("叠加场景", LoadSceneMode.Additive);
        示例.运行帧(3);
        Assert.DoesNotContain("没找到 ExpandedUI 物体", 日志.ToString());
        // ExpandedUI sits under Viewport, which sits under ScrollRect1. Wrapping it again on the
        // additive load would put another level between them.
        Assert.Same(s, expandedUI.transform.parent.parent);
    }

    [Fact]
    public void 没有面板的场景只警告()
    {
        SceneManager.LoadScene("无面板场景");
        示例.运行帧(3);

        Assert.Contains("没找到 ExpandedUI 物体", 日志.ToString());
        Assert.Contains("找不到 LandfallFactions 节点", 日志.ToString());
        // Nothing was built after the Single load, so Find gives null.
        Assert.Null(GameObject.Find("ConsoleGameUI"));
    }

    [Fact]
    public void 卸载后下一场景的面板再被包()
    {
        SceneManager.LoadScene("场景一");
        示例.搭建派系面板();
        示例.运行帧(2);
        SceneManager.LoadScene("场景二");
        var expandedUI = 示例.搭建派系面板();
        示例.运行帧(2);

        Assert.Same(expandedUI, GameObject.Find(滑动路径 + "/Viewport/ExpandedUI"));
    }

    [Fact]
    public void Instance返回活的单例_收养已有的_没有时新建_退出后为空()
    {
        var ui = 派系场景排序UI.Instance;
        Assert.Same(GameObject.Find("派系场景排序UI").GetComponent<派系场景排序UI>(), ui);

        var 副本 = new GameObject("副本");
        副本.AddComponent<派系场景排序UI>();
        // Adding a second component destroys the duplicate's object, which then compares equal to
        // null.
        Assert.True(副本 == null);
        Assert.Same(ui, 派系场景排序UI.Instance);

        // With the cached field cleared, Instance has to find and adopt the existing component
        // instead of making one.
        typeof(SingletonMono<派系场景排序UI>).GetField("_instance", 私有).SetValue(null, null);
        Assert.Same(ui, 派系场景排序UI.Instance);

        Object.Destroy(ui.gameObject);
        // The old object is destroyed, so Instance has to create a fresh one.
        var 新的 = 派系场景排序UI.Instance;
        Assert.True(新的 != null && 新的 != ui);

        Application.Quit();
        Assert.Null(派系场景排序UI.Instance);
    }

    [Fact]
    public void 滑动视图建好后生成70个占位按钮_每个场景一份()
    {
        SceneManager.LoadScene("主场景");
        示例.搭建派系面板();
        示例.运行帧(3);

        var 列表 = GameObject.Find(滑动路径 + "/Viewport/ExpandedUI/Factions/LandfallFactions").transform;
        Assert.Equal("原有派系", 列表.GetChild(0).gameObject.name);
        // 71 children are the pre-existing 原有派系 plus the 70 DebugBtn_i buttons, in order after it.
        Assert.Equal(71, 列表.childCount);
        for (int i = 0; i < 70; i++)
        {
            var 按钮 = 列表.GetChild(i + 1);
            Assert.Equal($"DebugBtn_{i}", 按钮.gameObject.name);
            Assert.IsType<RectTransform>(按钮);
            var 布局 = 按钮.gameObject.GetComponent<LayoutElement>();
            Assert.Equal((60f, 60f), (布局.minHeight, 布局.preferredHeight));
            var 颜色 = 按钮.gameObject.GetComponent<Image>().color;
            Assert.All(new[] { 颜色.r, 颜色.g, 颜色.b }, v => Assert.InRange(v, 0.2f, 0.8f));
            Assert.Equal(0.8f, 颜色.a);
        }
        Assert.Contains("已在 LandfallFactions 生成 70 个占位按钮用于测试滑动。", 日志.ToString());

        SceneManager.LoadScene("叠加场景", LoadSceneMode.Additive);
        示例.运行帧(3);
        // The additive load runs the plug-in again but must not add a second set of buttons.
        Assert.Equal(71, 列表.childCount);

        SceneManager.LoadScene("下一场景");
        // The Single load destroyed the old panel with its buttons, and the plug-in's list of
        // placeholders is empty before the next panel is built.
        var 占位 = (List<GameObject>)typeof(派系场景排序UI).GetField("_debugPlaceholders", 私有).GetValue(派系场景排序UI.Instance);
        Assert.Empty(占位);
        示例.搭建派系面板();
        示例.运行帧(3);
        Assert.Equal(71, GameObject.Find(滑动路径 + "/Viewport/ExpandedUI/Factions/LandfallFactions").transform.childCount);
    }
}
