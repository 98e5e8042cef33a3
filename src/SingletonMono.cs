/*
 * Provides one shared component of type T, created on first demand if none exists. The first
 * instance to run Awake claims the static slot, optionally survives scene loads, subscribes to
 * scene load and unload, and forwards them to virtual hooks that subclasses override. Later
 * duplicates destroy their own GameObject. Once the application starts quitting, Instance returns
 * null instead of creating anything.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace 派系滑动ui4._8版本
{
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance's Awake or by the Instance getter, and cleared in OnDestroy
        /// only by that same instance.
        /// </summary>
        private static T _instance;
        private static readonly object _lock = new object();
        /// <summary>
        /// Private and only ever set to true, so after quitting every Instance read logs a warning
        /// and returns null.
        /// </summary>
        private static bool _applicationIsQuitting = false;

        public static T Instance
        {
            get
            {
                if (_applicationIsQuitting)
                {
                    UnityEngine.Debug.LogWarning($"[Singleton] {typeof(T)} 已销毁，返回 null");
                    return null;
                }

                lock (_lock)
                {
                    // Prefers a component already in the loaded scenes; only if none exists is a
                    // new GameObject made, and its AddComponent runs Awake, which claims the slot
                    // before the assignment below repeats it.
                    if (_instance == null)
                    {
                        _instance = FindObjectOfType<T>();
                        if (_instance == null)
                        {
                            var go = new GameObject(typeof(T).Name);
                            _instance = go.AddComponent<T>();
                        }
                    }
                    return _instance;
                }
            }
        }

        protected virtual bool DontDestroyOnLoadScene => true;

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
                if (DontDestroyOnLoadScene)
                    DontDestroyOnLoad(gameObject);

                // 注册全局场景事件（在第一个实例 Awake 时只注册一次）
                SceneManager.sceneLoaded += OnSceneLoadedInternal;
                SceneManager.sceneUnloaded += OnSceneUnloadedInternal;

                OnSingletonAwake();
            }
            else if (_instance != this)
            {
                // Destroying the duplicate also runs its OnDestroy, which sees _instance != this
                // and leaves the events and the slot untouched.
                Destroy(gameObject);
            }
        }

        protected virtual void OnDestroy()
        {
            // 只有当前实例是单例时才清理全局事件
            if (_instance == this)
            {
                SceneManager.sceneLoaded -= OnSceneLoadedInternal;
                SceneManager.sceneUnloaded -= OnSceneUnloadedInternal;
                OnSingletonDestroy();
                _instance = null;
            }
        }

        protected virtual void OnApplicationQuit()
        {
            _applicationIsQuitting = true;
        }

        // 内部包装，转发给虚方法
        private void OnSceneLoadedInternal(Scene scene, LoadSceneMode mode)
        {
            OnSceneLoaded(scene, mode);
        }

        private void OnSceneUnloadedInternal(Scene scene)
        {
            OnSceneUnloaded(scene);
        }

        // 供子类覆盖的钩子方法
        protected virtual void OnSingletonAwake() { }
        protected virtual void OnSingletonDestroy() { }
        protected virtual void OnSceneLoaded(Scene scene, LoadSceneMode mode) { }
        protected virtual void OnSceneUnloaded(Scene scene) { }
    }
}
