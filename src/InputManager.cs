/*
 * Routes per-frame and mouse calls to the one active IInputHandler chosen by mode. Init registers
 * a handler for each mode and selects the default. ChangeMode exits the old handler, starts the
 * new one and dispatches an Update event. Most mouse calls are dropped while the pointer is over
 * UI, but left release anywhere and right release anywhere still reach the handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : SingletonEventListener<InputEventType, InputManager>
{
    private Dictionary<InputType, IInputHandler> m_HandlerStore = new Dictionary<InputType, IInputHandler>();

    private InputType m_Type;
    private IInputHandler m_CurInputHandler;

    public void Init(InputType defaultType = InputType.Common)
    {
        AddHandler(InputType.Common, new CommonInputHandler());
        AddHandler(InputType.BuildPreview, BuildPreviewManager.Instance);
        AddHandler(InputType.RoadPreview, BuildRoadManager.Instance);
        AddHandler(InputType.DismantlePreview, DismantleManager.Instance);
        AddHandler(InputType.BuildMove, BuildMoveManager.Instance);
        AddHandler(InputType.Repair, RepairManager.Instance);
        AddHandler(InputType.WallPreview, BuildWallManager.Instance);

        ChangeMode(defaultType);
    }

    /// <summary>
    /// Keeps the first handler registered for a type and ignores later ones for that type.
    /// </summary>
    private void AddHandler(InputType type, IInputHandler handler)
    {
        if (!m_HandlerStore.ContainsKey(type))
        {
            m_HandlerStore.Add(type, handler);
        }
    }

    public void OnUpdate(float deltaTime)
    {
        if (m_CurInputHandler != null)
        {
            m_CurInputHandler.OnUpdate(deltaTime);
        }
    }

    public void OnMouseLeftUp()
    {
        if (UIManager.Instance.IsRaycastUI())
        {
            return;
        }

        if (m_CurInputHandler != null)
        {
            m_CurInputHandler.OnMouseLeftUp();
        }
    }

    public void OnMouseLeftUpAnyWhere()
    {
        if(m_CurInputHandler != null)
        {
            m_CurInputHandler.OnMouseLeftUpAnyWhere();
        }
    }

    public void OnMouseLeftDown()
    {
        if (UIManager.Instance.IsRaycastUI())
        {
            return;
        }

        if (m_CurInputHandler != null)
        {
            m_CurInputHandler.OnMouseLeftDown();
        }
    }

    /// <summary>
    /// Over UI this reports true without asking the handler; with no active handler it reports
    /// false.
    /// </summary>
    public bool OnMouseLeftKeepDown()
    {
        if (UIManager.Instance.IsRaycastUI())
        {
            return true;
        }

        if (m_CurInputHandler != null)
        {
            return m_CurInputHandler.OnMouseLeftKeepDown();
        }

        return false;
    }

    /// <summary>
    /// The AnyWhere call comes before the UI check, so the handler hears every right release but
    /// gets OnMouseRightUp only for releases off the UI.
    /// </summary>
    public void OnMouseRightUp()
    {
        if(m_CurInputHandler != null)
        {
            m_CurInputHandler.OnMouseRightUpAnyWhere();
        }

        if (UIManager.Instance.IsRaycastUI())
        {
            return;
        }

        if (m_CurInputHandler != null)
        {
            m_CurInputHandler.OnMouseRightUp();
        }
    }

    public void OnMouseRightDown()
    {
        if (UIManager.Instance.IsRaycastUI())
        {
            return;
        }

        if (m_CurInputHandler != null)
        {
            m_CurInputHandler.OnMouseRightDown();
        }
    }

    public void OnMouseRightKeepDown()
    {
        if (UIManager.Instance.IsRaycastUI())
        {
            return;
        }

        if (m_CurInputHandler != null)
        {
            m_CurInputHandler.OnMouseRightKeepDown();
        }
    }

    /// <summary>
    /// The type is stored even when no handler is registered for it, which leaves no active
    /// handler. Asking for the current mode again still calls ExitHandler and then StartHandler on
    /// the same instance. The Update event is dispatched in every case.
    /// </summary>
    public void ChangeMode(InputType type)
    {
        m_Type = type;
        if (m_CurInputHandler != null)
        {
            m_CurInputHandler.ExitHandler();
            m_CurInputHandler = null;
        }

        if (m_HandlerStore.ContainsKey(type))
        {
            m_CurInputHandler = m_HandlerStore[type];
            m_CurInputHandler.StartHandler();
        }

        DispatchEvent(InputEventType.Update, null);
    }

    /// <summary>
    /// Exits the current handler but keeps it as current, so later calls still reach it.
    /// </summary>
    public void Exit()
    {
        if (m_CurInputHandler != null)
        {
            m_CurInputHandler.ExitHandler();
        }
    }

    public InputType Type
    {
        get
        {
            return m_Type;
        }
    }
}
