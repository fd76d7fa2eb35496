/*
 * Moves this object along a path of points toward the tile under a left click. Update asks
 * MapManager for a path from the current position and, when one comes back, stores it and restarts
 * progress. FixedUpdate draws the stored path as green debug lines. It then steps along m_Path one
 * point at a time, and reaching the last point clears the path and stops movement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AStarPlayer : MonoBehaviour
{
    float playerMoveSpeed = 1f;
    Vector3 targetPosition;
    bool stopMove = true;
    List<Vector3> m_DrawPath;
    List<Vector3> m_Path;
    int m_Progress = 0;
    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2Int pos = Singleton<MapManager>.Instance.GetIsoPositionFromMousePosition(Input.mousePosition);

            //寻路
            List<Vector3> path = Singleton<MapManager>.Instance.FindPath(transform.position, pos, true, true);
            // A null path leaves any current movement running. m_DrawPath shares the same list, so
            // the path stays drawn after m_Path is cleared on arrival.
            if(path != null)
            {
                m_Path = path;
                m_DrawPath = m_Path;
                m_Progress = 0;

                stopMove = false;
            }
            
        }
    }

    private void FixedUpdate()
    {
        //画出路径
        if (m_DrawPath != null)
        {
            int totalPath = m_DrawPath.Count - 1;
            // Drawing walks from the last point back to the first, so the first segment joins the
            // last point to itself and each later one joins a point to the one before it; every
            // point is flattened to this object's z.
            Vector3 drawNodeLastPos = new Vector3(m_DrawPath[totalPath].x, m_DrawPath[totalPath].y, transform.position.z);
            while (totalPath >= 0)
            {
                Vector3 drawNodePos = m_DrawPath[totalPath];
                Debug.DrawLine(drawNodeLastPos, new Vector3(drawNodePos.x, drawNodePos.y, transform.position.z), Color.green);
                totalPath--;
                drawNodeLastPos = new Vector3(drawNodePos.x, drawNodePos.y, transform.position.z);

            }
        }

        if (m_Path != null && !stopMove)
        {
            if(m_Progress >= m_Path.Count)
            {
                return;
            }
            Vector3 targetPos = m_Path[m_Progress];
            // A point closer than one step is snapped to and counted as reached. With speed 1 and
            // a 0.02 s fixed step, each step covers 0.02 units, so a point 0.5 away is reached in
            // about 25 steps.
            if(VectorUtils.Distance(transform.position, targetPos) < playerMoveSpeed * Time.deltaTime)
            {
                transform.position = IsometricUtils.FixActorPositionZ(targetPos);
                m_Progress++;
                if (m_Progress >= m_Path.Count)
                {
                    stopMove = true;
                    m_Progress = 0;
                    m_Path = null;
                }
                return;
            }

            transform.position = IsometricUtils.FixActorPositionZ(Vector3.MoveTowards(transform.position, targetPos, playerMoveSpeed * Time.deltaTime));
        }
    }
}
