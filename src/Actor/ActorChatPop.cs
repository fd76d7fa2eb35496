/*
 * Shows a short line of text in a bubble attached to an actor, reused through a pool. Init creates
 * the bubble from a prefab once, reparents it and reapplies offset and visibility. Chat shows text
 * only when the bubble is visible, idle and the text is off its own cooldown, and a timer hides it
 * again after PlayTime. Recover drops the timer and cooldowns and hides the bubble, so the
 * instance can be reused under another parent.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Actor
{
    public class ActorChatPop : IPoolInstance
    {
        GameObject m_RootGo;
        TextMeshPro m_Text;
        Transform m_Parent;

        Vector3 m_Offset;
        bool m_Visible;

        uint m_TimeId;

        /// <summary>
        /// Per-text time from which the same line may be shown again, in TimerHeap.Timestamp units.
        /// </summary>
        Dictionary<string, float> m_ChatLogs = new Dictionary<string, float>();

        const string ResName = "ActorChatPopGo";

        const int PlayTime = 2;

        public void Init(Transform parent)
        {
            m_Parent = parent;

            if (m_RootGo == null)
            {
                Object Go = Singleton<GameResMgr>.Instance.GetPrefab(ResName, PrefabSubFolderName.Actors);
                m_RootGo = (GameObject)GameObject.Instantiate(Go);
            }

            if(m_Text == null)
            {
                m_Text = m_RootGo.transform.Find("ActorChatPop").Find("Text").GetComponent<TextMeshPro>();
            }

            m_RootGo.transform.SetParent(m_Parent);

            Offset = m_Offset;
            // Reassigning the stored value hides the bubble and drops its timer when it is false;
            // true leaves the bubble's active state as it is.
            Visible = Visible;
        }

        public void Chat(string info, float cd = 0f)
        {
            if (info == null)
            {
                return;
            }

            if (!Visible)
            {
                return;
            }

            // A non-zero timer id means a line is on screen, so new lines are dropped rather than
            // queued.
            if (m_TimeId > 0)
            {
                return;
            }

            if (!m_ChatLogs.ContainsKey(info))
            {
                m_ChatLogs.Add(info, 0f);
            }

            // Example: with cd 5 at timestamp 10 the entry becomes 15, and the same text is
            // refused until the timestamp reaches 15. Text never seen before starts at 0 and
            // passes.
            if(m_ChatLogs[info] > Singleton<TimerHeap>.Instance.Timestamp)
            {
                return;
            }

            m_ChatLogs[info] = Singleton<TimerHeap>.Instance.Timestamp + cd;

            m_Text.text = info;

            m_RootGo.SetActive(true);

            ClearDelayTime();
            this.m_TimeId = Singleton<TimerHeap>.Instance.CallLater(PlayTime, this.DelayTimeHandler);
        }

        public void Hide()
        {
            m_RootGo.SetActive(false);
        }

        public Vector3 Offset
        {
            set
            {
                m_Offset = value;

                if (m_RootGo != null)
                {
                    m_RootGo.transform.localPosition = m_Offset;
                }
            }
            get
            {
                return m_Offset;
            }
        }

        public bool Visible
        {
            set
            {
                m_Visible = value;

                if (!m_Visible)
                {
                    ClearDelayTime();
                    m_RootGo.SetActive(m_Visible);
                }
            }
            get
            {
                return m_Visible;
            }
        }

        void ClearDelayTime()
        {
            if (m_TimeId > 0)
            {
                Singleton<TimerHeap>.Instance.RemoveTimer(m_TimeId);
                m_TimeId = 0;
            }
        }

        private void DelayTimeHandler()
        {
            m_RootGo.SetActive(false);
            m_Text.text = "";
            m_TimeId = 0;
        }

        public void Impl()
        {
           
        }

        public void Recover()
        {
            ClearDelayTime();
            m_ChatLogs.Clear();
            m_Offset = Vector3.zero;
            Visible = false;
            m_Parent = null;
        }
    }
}
