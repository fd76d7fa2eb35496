using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks up the fallen resident and carries him to his home; with no home, or none in reach, he
/// stays where he lies.
/// </summary>
public class CarryHomeBehaviour : BaseBehaviour
{
    public override void Execute()
    {
        ResidentActor actor = Singleton<MapManager>.Instance.GetUnit<ResidentActor>(m_Vo.ToActorId);
        Resident.CarryActor(actor);
        BuildProxy home = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(actor.Home);
        List<Vector3> path = home != null ? home.FindPath(Resident.Position) : null;
        if (path == null)
        {
            Complete();
            return;
        }
        Resident.MoveTo(path, Complete);
    }

    /// <summary>
    /// A rescue broken off puts the carried resident down where the rescuer stands.
    /// </summary>
    public override void Stop()
    {
        if (m_Actor != null)
        {
            Resident.StopMove();
            Resident.StopCarryActor(true);
        }
    }

    public override string Desc => LaMgr.GetLa("Behaviour_CarryHome");
}
