/*
 * Shared by the ad stand-ins (Unity Ads, OneWay, Vungle, Google rewarded video): runs an SDK's
 * answer on a later frame, as the real SDKs call back later. Its GameObject is made on demand and
 * made again when a cleared scene destroyed it, together with the answers that were waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdStandIns
{
    public class AdLater : MonoBehaviour
    {
        #region 数据
        private static AdLater runner;

        /// <summary>
        /// Each answer with the frame it was asked on.
        /// </summary>
        private List<KeyValuePair<int, Action>> waiting = new List<KeyValuePair<int, Action>>();
        #endregion

        #region 方法
        /// <summary>
        /// Runs action on a frame after this one.
        /// </summary>
        public static void Call(Action action)
        {
            if (runner == null)
                runner = new GameObject("AdStandIn").AddComponent<AdLater>();
            runner.waiting.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }
        #endregion

        #region 回调
        void Update()
        {
            int frame = Time.frameCount;
            List<KeyValuePair<int, Action>> due = waiting.FindAll(w => w.Key < frame);
            waiting.RemoveAll(w => w.Key < frame);
            // An answer may ask for another; that one waits for a later frame.
            foreach (KeyValuePair<int, Action> w in due)
                w.Value();
        }
        #endregion
    }
}
