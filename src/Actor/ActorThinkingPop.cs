/*
 * Shows a feeling icon in an animated bubble above an actor, reused through a pool. Init builds
 * the bubble from a prefab once, caches its animator and icon renderer, scales it to 0.15 and then
 * reparents it. Show picks the icon for a feeling type, restarts the pop animation and, for a
 * positive duration, sets a timer that hides the bubble. Each feeling type has its own cooldown in
 * ThinkLogs, and Recover clears the cooldowns and timer and hides the bubble.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Actor
{
    public class ActorThinkingPop : IPoolInstance
    {
        GameObject m_RootGo;
        SpriteRenderer m_Render;
        Animator m_Animator;

        Transform m_Parent;

        Vector3 m_Offset;
        bool m_Visible;

        uint m_TimeId;

        Dictionary<ActorFeelingType, float> m_ThinkLogs = new Dictionary<ActorFeelingType, float>();
        /// <summary>
        /// Returns the live dictionary, so changes made through it alter the cooldowns Show checks.
        /// </summary>
        public Dictionary<ActorFeelingType, float> ThinkLogs
        {
            get
            {
                return m_ThinkLogs;
            }
        }

        const string ResName = "ActorThinkingPop";

        public void Init(Transform parent)
        {
            m_Parent = parent;

            if (m_RootGo == null)
            {
                Object Go = Singleton<GameResMgr>.Instance.GetPrefab(ResName, PrefabSubFolderName.Actors);
                m_RootGo = (GameObject)GameObject.Instantiate(Go);
                m_Animator = m_RootGo.GetComponent< Animator >();
                m_Render = m_RootGo.transform.Find("IconRoot").Find("PopIcon").GetComponent<SpriteRenderer>();
                m_RootGo.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
            }

            // Init does not reapply the offset, so after reparenting the bubble keeps its world
            // position until Offset is assigned.
            m_RootGo.transform.SetParent(m_Parent);

            Visible = Visible;
        }

        public void Show(ActorFeelingType type, float duration =2f, float cd = 15f)
        {
            if (!Visible)
            {
                return;
            }

            // While a hide timer is pending, a new feeling is dropped. With a duration of 0 or
            // less no timer is set, so the next Show may replace the icon at once.
            if (m_TimeId > 0)
            {
                return;
            }

            if (!m_ThinkLogs.ContainsKey(type))
            {
                m_ThinkLogs.Add(type, 0f);
            }

            if(m_ThinkLogs[type] > Singleton<TimerHeap>.Instance.Timestamp)
            {
                return;
            }

            m_ThinkLogs[type] = Singleton<TimerHeap>.Instance.Timestamp + cd;

            m_RootGo.SetActive(true);

            m_Render.sprite = Model<RiskerModel, RiskerModelEvent>.Instance.GetFeelingPopSprite(type.ToString());

            // Playing Reset and updating the animator by zero time applies that state immediately,
            // so ShowPop starts from its beginning even if it was already playing.
            m_Animator.Play("Reset");
            m_Animator.Update(0);
            m_Animator.Play("ShowPop");
            

            ClearDelayTime();
            if(duration > 0)
            {
                this.m_TimeId = Singleton<TimerHeap>.Instance.CallLater(duration, this.DelayTimeHandler);
            }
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
            if(m_TimeId > 0)
            {
                Singleton<TimerHeap>.Instance.RemoveTimer(m_TimeId);
                m_TimeId = 0;
            }
        }

        private void DelayTimeHandler()
        {
            m_RootGo.SetActive(false);
            m_TimeId = 0;
        }

        public void Impl()
        {
            
        }

        public void Recover()
        {
            ClearDelayTime();
            m_ThinkLogs.Clear();
            m_Offset = Vector3.zero;
            Visible = false;
            m_Parent = null;
        }
    }
}
