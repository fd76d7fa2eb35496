// Stand-in for DOTween's update loop (its hidden "[DOTween]" object): a plain replacement so the game's scripts run on this machine; not DOTween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// The hidden "[DOTween]" object's script: each Update advances every active tween by
    /// Time.deltaTime. It is created when a tween starts and recreated if it was destroyed.
    /// </summary>
    internal sealed class TweenDriver : MonoBehaviour
    {
        private static readonly List<Tween> m_Tweens = new List<Tween>();
        private static TweenDriver m_Instance;

        internal static void Add(Tween tween)
        {
            if (m_Instance == null)
            {
                // A driver destroyed with the scene (StandIn.Reset) left only stale tweens behind.
                m_Tweens.Clear();
                m_Instance = new GameObject("[DOTween]").AddComponent<TweenDriver>();
            }
            m_Tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            m_Tweens.Remove(tween);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in m_Tweens.ToArray())
            {
                if (!tween.m_Active)
                {
                    continue;
                }
                if (tween.TargetGone)
                {
                    tween.m_Active = false;
                    m_Tweens.Remove(tween);
                    continue;
                }
                try
                {
                    if (!tween.Step(dt))
                    {
                        m_Tweens.Remove(tween);
                    }
                }
                catch (Exception e)
                {
                    tween.m_Active = false;
                    m_Tweens.Remove(tween);
                    Debug.LogError("Exception in a tween: " + e.GetType().Name + ": " + e.Message);
                }
            }
        }
    }
}
