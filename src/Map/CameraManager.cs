using UnityEngine;

/// <summary>
/// Moves and zooms the main camera, at once or over a short transition.
/// </summary>
public class CameraManager : Singleton<CameraManager>, IMonoHandler, IForceLateUpdate
{
    private const float TransitionTime = 0.3f;

    private bool m_IsTransition;
    private float m_Time;
    private Vector3 m_FromPosition;
    private Vector3 m_ToPosition;
    private float m_FromZoom;
    private float m_ToZoom;

    /// <summary>
    /// The camera's half height in world units.
    /// </summary>
    public float Zoom
    {
        get { return Camera.main.orthographicSize; }
    }

    public bool IsTransition
    {
        get { return m_IsTransition; }
    }

    /// <summary>
    /// Centres the camera on a point at once, ending any transition.
    /// </summary>
    public void SetPosition(float x, float y)
    {
        StopTransition();
        Transform camera = Camera.main.transform;
        camera.position = new Vector3(x, y, camera.position.z);
    }

    /// <summary>
    /// Moves the camera to centre on a point and to a zoom over TransitionTime seconds.
    /// </summary>
    public void TransitionTo(float zoom, float x, float y)
    {
        Camera camera = Camera.main;
        m_FromPosition = camera.transform.position;
        m_ToPosition = new Vector3(x, y, m_FromPosition.z);
        m_FromZoom = camera.orthographicSize;
        m_ToZoom = zoom;
        m_Time = 0f;
        m_IsTransition = true;
        Singleton<UpdateManager>.Instance.AddHandler(this);
    }

    public void OnLateUpdate(float deltaTime)
    {
        m_Time += deltaTime;
        float rate = Mathf.Clamp01(m_Time / TransitionTime);
        Camera camera = Camera.main;
        camera.transform.position = m_FromPosition + (m_ToPosition - m_FromPosition) * rate;
        camera.orthographicSize = m_FromZoom + (m_ToZoom - m_FromZoom) * rate;
        if (rate >= 1f)
        {
            StopTransition();
        }
    }

    private void StopTransition()
    {
        m_IsTransition = false;
        Singleton<UpdateManager>.Instance.RemoveHandler(this);
    }
}
