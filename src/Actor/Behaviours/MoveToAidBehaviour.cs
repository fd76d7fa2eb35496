/*
 * A rescue step that claims an aid job and walks the rescuer to the fallen resident, completing on
 * arrival. It stores the claimed resident's id on the shared BehaviourVo, where CarryHome and
 * PutDown read it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes the aid job of a fallen resident and walks to him.
/// </summary>
public class MoveToAidBehaviour : BaseBehaviour
{
    public override bool IsValid()
    {
        return Model<JobModel, BaseModelEvent>.Instance.HasAidJob();
    }

    public override void Execute()
    {
        long id = Model<JobModel, BaseModelEvent>.Instance.TakeAidJob(m_Actor.Id);
        // An id of zero or below means no job was claimed, so the idea breaks.
        if (id <= 0)
        {
            Break();
            return;
        }
        m_Vo.IsAid = true;
        m_Vo.ToActorId = id;
        IUnit actor = Singleton<MapManager>.Instance.GetUnit(id);
        List<Vector3> path = Singleton<MapManager>.Instance.FindPath(Resident.Position, actor.Position, true, true, true);
        Resident.MoveTo(path, Complete);
    }

    public override void Stop()
    {
        if (m_Actor != null)
        {
            Resident.StopMove();
        }
    }

    public override string Desc => LaMgr.GetLa("Behaviour_MoveToAid");
}
