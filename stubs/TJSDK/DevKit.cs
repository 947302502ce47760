// Stand-in for the game's ad, analytics and store SDK (see README): its callbacks, its own object and the
// app manager. No ad network can be had here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VELMENEX.DevKit
{
    public enum EventType { 曝光, 没有广告, 发放奖励, 不发奖励, 关闭 }

    /// <summary>The actions to run for each event of an ad.</summary>
    public class CallbackInfo
    {
        readonly Dictionary<EventType, List<Action>> actions = new Dictionary<EventType, List<Action>>();

        public void Add(EventType type, Action action)
        {
            if (!actions.TryGetValue(type, out var list)) actions[type] = list = new List<Action>();
            list.Add(action);
        }

        /// <summary>Replaces what is under that type.</summary>
        public void Set(EventType type, Action action) { actions[type] = new List<Action> { action }; }

        public void Run(EventType type)
        {
            if (actions.TryGetValue(type, out var list))
                foreach (var action in list.ToArray()) action();
        }

        public CallbackInfo Clone()
        {
            var copy = new CallbackInfo();
            foreach (var pair in actions) copy.actions[pair.Key] = new List<Action>(pair.Value);
            return copy;
        }
    }

    /// <summary>Keeps the live instance of T.</summary>
    public class KBI<T> : MonoBehaviour where T : KBI<T>
    {
        static T live;

        public static T instance
        {
            get
            {
                // The SDK sets itself up, its Manager included, the first time it is read.
                if (live == null) _ = TJDK.GO;
                return live;
            }
        }

        private void Awake() { live = (T)this; }
    }

    public static class TJDK
    {
        static GameObject go;

        /// <summary>The SDK's own object, kept through scene loads and holding the Manager; it sets itself up when first read.</summary>
        public static GameObject GO
        {
            get
            {
                if (go == null)
                {
                    go = new GameObject("TJDK");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    go.AddComponent<APP.Manager>();
                }
                return go;
            }
        }

        /// <summary>The T components on the SDK's object: the ad networks. None is there unless added.</summary>
        public static T[] GetComponentsWithInit<T>() { return GO.GetComponents<T>(); }
    }
}

namespace VELMENEX.DevKit.APP
{
    public class Manager : KBI<Manager>
    {
        /// <summary>The store channel the build was made for; empty unless set.</summary>
        public string channel;
    }
}
