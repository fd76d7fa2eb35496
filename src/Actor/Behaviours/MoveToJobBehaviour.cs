/*
 * A produce-job step that walks the resident to the building whose job it takes. The building id
 * goes on the shared BehaviourVo, where WorkBehaviour reads it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes the valid produce job nearest the resident's home and walks to its building.
/// </summary>
public class MoveToJobBehaviour : BaseBehaviour
{
    public override bool IsValid()
    {
        // IsValid and Execute each look the building up again, so the building found in Execute
        // may differ.
        return Model<JobModel, BaseModelEvent>.Instance.GetValidJobFrom(JobType.Produce, Resident) != null;
    }

    public override void Execute()
    {
        BuildProxy build = Model<JobModel, BaseModelEvent>.Instance.GetValidJobFrom(JobType.Produce, Resident);
        List<Vector3> path = build != null ? build.FindPath(Resident.Position) : null;
        // With no building or no path the job is never taken and the idea breaks, so nothing is
        // left held.
        if (path == null)
        {
            Break();
            return;
        }
        build.TakeJob(m_Actor.Id);
        m_Vo.IsWork = true;
        m_Vo.ToBuildId = build.Id;
        Resident.MoveTo(path, Complete);
    }

    public override void Stop()
    {
        if (m_Actor != null)
        {
            Resident.StopMove();
        }
    }

    public override string Desc => LaMgr.GetLa("Behaviour_MoveToJob");
}
