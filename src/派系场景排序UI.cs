/*
 * Wraps the game's expanded faction panel in a vertically scrolling view and fills it with test
 * rows, once for each loaded scene. On each scene load the persistent singleton starts two
 * coroutines. One waits two frames and, once per scene, moves ExpandedUI into a new
 * ScrollRect1/Viewport pair. The other waits the same frames plus end of frame, finds the row
 * container along the new ScrollRect1 path, and replaces the earlier placeholder rows with 70 new
 * ones. Scene unload resets the once-per-scene flag and forgets the placeholder list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace 派系滑动ui4._8版本
{
    public class 派系场景排序UI : SingletonMono<派系场景排序UI>
    {
        protected override bool DontDestroyOnLoadScene => true;

        protected override void OnSingletonAwake()
        {
            Debug.Log("派系排序UI 初始化完成");
        }

        protected override void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Debug.Log($"场景加载完成: {scene.name}，模式: {mode}");
            Debug.Log($"场景加载完成: {scene.name}，模式: {mode}");

            // 进入游戏主场景时尝试配置 ScrollRect
            StartCoroutine(延迟设置ScrollRect());
            RefreshFactionList();
        }

        private IEnumerator 延迟设置ScrollRect()
        {
            // 等待2帧，确保 ExpandedUI 完全初始化
            yield return null;
            yield return null;
            TrySetupScrollRect();
        }

        protected override void OnSceneUnloaded(Scene scene)
        {
            Debug.Log("场景卸载: " + scene.name);
            // Lets the next loaded scene build its own scroll view.
            _scrollRectAdded = false;
            ClearCache();
        }

        protected override void OnSingletonDestroy()
        {
            Debug.Log("派系排序UI 销毁");
        }

        /// <summary>
        /// Stays false until a setup succeeds, so a scene without ExpandedUI leaves later loads
        /// free to retry.
        /// </summary>
        private bool _scrollRectAdded = false;
        /// <summary>
        /// Holds the rows of the most recent generation; ClearCache empties it without destroying
        /// them.
        /// </summary>
        private List<GameObject> _debugPlaceholders = new List<GameObject>();

        private void TrySetupScrollRect()
        {
            if (_scrollRectAdded) return;

            GameObject expandedUI = GameObject.Find("ConsoleGameUI/TitleSafe/TitleSafeScale/PlacementUI/UnitsUI/ExpandedFactionMover/ExpandedUI");
            if (expandedUI == null)
            {
                Debug.LogWarning("没找到 ExpandedUI 物体");
                return;
            }

            SetupScrollRect(expandedUI);
            _scrollRectAdded = true;
        }

        private void SetupScrollRect(GameObject expandedUI)
        {
            // 1. 获取原始 ExpandedUI
            RectTransform expandedUIRect = expandedUI.GetComponent<RectTransform>();
            Transform parentTransform = expandedUI.transform.parent;
            // ExpandedUI's layout is captured before it is moved, so ScrollRect1 can take its
            // exact place under the same parent.
            Vector3 originalLocalPos = expandedUIRect.localPosition;
            Vector2 originalSize = expandedUIRect.sizeDelta;
            Vector2 originalAnchorMin = expandedUIRect.anchorMin;
            Vector2 originalAnchorMax = expandedUIRect.anchorMax;
            Vector2 originalPivot = expandedUIRect.pivot;

            // 2. 创建 ScrollRect, Viewport
            var scrollRectGO = new GameObject("ScrollRect1", typeof(RectTransform));
            var scrollRectRect = scrollRectGO.GetComponent<RectTransform>();
            scrollRectGO.transform.SetParent(parentTransform, false);

            scrollRectRect.anchorMin = originalAnchorMin;
            scrollRectRect.anchorMax = originalAnchorMax;
            scrollRectRect.pivot = originalPivot;
            scrollRectRect.sizeDelta = originalSize;
            scrollRectRect.localPosition = originalLocalPos;

            // Vertical-only scrolling; decelerationRate scales velocity by 0.135 per second, so a
            // flick keeps about 13.5% of its speed after one second.
            var scrollRect = scrollRectGO.AddComponent<ScrollRect>();
            scrollRect.horizontal = false;
            scrollRect.vertical = true;
            scrollRect.movementType = ScrollRect.MovementType.Elastic;
            scrollRect.elasticity = 0.1f;
            scrollRect.inertia = true;
            scrollRect.decelerationRate = 0.135f;
            scrollRect.scrollSensitivity = 20;

            var viewportGO = new GameObject("Viewport", typeof(RectTransform));
            viewportGO.transform.SetParent(scrollRectGO.transform, false);

            var viewportRect = viewportGO.GetComponent<RectTransform>();
            viewportRect.anchorMin = Vector2.zero;
            viewportRect.anchorMax = Vector2.one;
            viewportRect.offsetMin = Vector2.zero;
            viewportRect.offsetMax = Vector2.zero;
            // Viewport fills ScrollRect1 exactly, and its top pivot matches the top pivot given to
            // ExpandedUI below.
            viewportRect.pivot = new Vector2(0.5f, 1f);

            var mask = viewportGO.AddComponent<RectMask2D>();
            // Passing false for worldPositionStays keeps ExpandedUI's local layout values instead
            // of recomputing them for the new parent.
            expandedUI.transform.SetParent(viewportGO.transform, false);
            // RectMask2D padding is (left, bottom, right, top), so the negative bottom value
            // extends the clipping area 257 units below the viewport's bottom edge.
            mask.padding = new Vector4(0, -257, 0, 0);

            // 3. 获取 Content (Factions)
            GameObject factions = GameObject.Find("ConsoleGameUI/TitleSafe/TitleSafeScale/PlacementUI/UnitsUI/ExpandedFactionMover/ScrollRect1/Viewport/ExpandedUI/Factions");
            var factionsRect = factions.GetComponent<RectTransform>();
            // Pins ExpandedUI to the viewport's top edge, stretched across its width.
            expandedUIRect.pivot = new Vector2(0.5f, 1f);
            expandedUIRect.anchorMin = new Vector2(0f, 1f);
            expandedUIRect.anchorMax = new Vector2(1f, 1f);
            expandedUIRect.anchoredPosition = Vector2.zero;

            scrollRect.content = factionsRect;
            scrollRect.viewport = viewportRect;
        }

        private IEnumerator 延迟生成占位符()
        {
            // Waiting the same two frames as the scroll setup, then until end of frame, lets it
            // create the ScrollRect1 path first.
            yield return null;
            yield return null;
            yield return new WaitForEndOfFrame();
            GenerateDebugPlaceholders(70);
        }

        private void GenerateDebugPlaceholders(int count = 20)
        {
    // 获取我们之前看到的目标容器 (LandfallFactions)
    Transform container = GameObject.Find("ConsoleGameUI/TitleSafe/TitleSafeScale/PlacementUI/UnitsUI/ExpandedFactionMover/ScrollRect1/Viewport/ExpandedUI/Factions/LandfallFactions")?.transform;

    if (container == null)
    {
        Debug.LogWarning("找不到 LandfallFactions 节点，无法生成占位符！");
        return;
    }

    // 清理之前生成的占位符（防止反复进入存档导致无限叠加）
    foreach (var placeholder in _debugPlaceholders)
    {
        if (placeholder != null) Destroy(placeholder);
    }
    _debugPlaceholders.Clear();

    // Each row gets a fixed 60-unit min and preferred height, so under a layout group that honors
    // these, 70 rows request 4200 units before spacing.
    for (int i = 0; i < count; i++)
    {
        // 创建一个新的 UI 节点 (Button)
        GameObject buttonGO = new GameObject($"DebugBtn_{i}", typeof(RectTransform));
        buttonGO.transform.SetParent(container, false);

        // 添加布局组件
        var layoutElement = buttonGO.AddComponent<LayoutElement>();
        layoutElement.minHeight = 60;
        layoutElement.preferredHeight = 60;

        // 添加背景图
        var image = buttonGO.AddComponent<Image>();
        // Each RGB channel is random in 0.2–0.8 and alpha is 0.8, so adjacent rows are easy to
        // tell apart while scrolling.
        image.color = new Color(Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f), 0.8f);

                _debugPlaceholders.Add(buttonGO);
    }

            Debug.Log($"已在 LandfallFactions 生成 {count} 个占位按钮用于测试滑动。");

    // 强制刷新布局
    LayoutRebuilder.ForceRebuildLayoutImmediate(container as RectTransform);
}

        private void RefreshFactionList()
        {
            // Started on every scene load; each run first destroys any previous rows still
            // referenced, then makes new ones.
            StartCoroutine(延迟生成占位符());
        }

        private void ClearCache()
        {
            // Only drops the references; the row objects themselves are not destroyed here.
            _debugPlaceholders.Clear();
        }
    }
}
