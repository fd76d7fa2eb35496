using System.Collections.Generic;
using Actor;
using UnityEngine;

/// <summary>
/// The residents of the map: their saved data, their stat factors and the feeling sprites.
/// </summary>
public class RiskerModel : Model<RiskerModel, RiskerModelEvent>
{
    ActorProFactor m_ProFactor;
    List<RiskerVo> m_Vos;
    List<long> m_ResidentList = new List<long>();
    Dictionary<string, Sprite> m_FeelingSprites = new Dictionary<string, Sprite>();

    const string ResName = "Risker";

    public override string ModelName
    {
        get { return "RiskerModel"; }
    }

    public ActorProFactor ProFactor
    {
        get { return m_ProFactor; }
    }

    /// <summary>
    /// Reads the factors and the saved residents; with no save, Init makes new ones.
    /// </summary>
    public override void InitModelCacheData()
    {
        m_ProFactor = new ActorProFactor();
        m_ProFactor.Init();
        m_Vos = Singleton<UserCacheMananger>.Instance.GetCacheStore<List<RiskerVo>>(ModelName);
    }

    /// <summary>
    /// Creates the resident actors of the save, or of a new game (Risker_InitAmount of them at the
    /// road by the Recruit building), registers them on the map and gives the homeless a home.
    /// </summary>
    public void Init()
    {
        if (m_Vos == null)
        {
            m_Vos = new List<RiskerVo>();
            BuildProxy recruit = Model<BuildModel, BuildModelEventType>.Instance.GetSingleBuild(BuildType.Recruit);
            Vector2Int isoPosition = Singleton<MapManager>.Instance.GetNearValidRoadIsoPosition(recruit != null ? recruit.Position : Vector3.zero, false);
            int amount = int.Parse(Common.GameSettingLO.Get("Risker_InitAmount").Content);
            for (int i = 0; i < amount; i++)
            {
                m_Vos.Add(GetNewRiskerVo(isoPosition));
            }
        }
        for (int i = 0; i < m_Vos.Count; i++)
        {
            CreateActor(m_Vos[i]);
        }
    }

    /// <summary>
    /// A new resident: abilities drawn from the factors' ranges, NatureCount different natures,
    /// the first rank.
    /// </summary>
    RiskerVo GetNewRiskerVo(Vector2Int isoPosition)
    {
        RiskerVo vo = new RiskerVo();
        vo.Id = Model<SystemModel, BaseModelEvent>.Instance.GetId(Model<MapModel, MapModelEventType>.Instance.ModelName);
        vo.Name = LaMgr.GetLa("Risker_Name").Replace("%id%", vo.Id.ToString());
        vo.IsoPosition = isoPosition;
        vo.BaseProVo.BaseBattleAbility = RandomUtils.GetRandom(m_ProFactor.BattleAbilityMin, m_ProFactor.BattleAbilityMax);
        vo.BaseProVo.BaseWorkAbility = RandomUtils.GetRandom(m_ProFactor.WorkAbilityMin, m_ProFactor.WorkAbilityMax);
        vo.BaseProVo.BaseExploreAbility = RandomUtils.GetRandom(m_ProFactor.ExploreAbilityMin, m_ProFactor.ExploreAbilityMax);
        vo.BaseProVo.BaseResearchAbility = RandomUtils.GetRandom(m_ProFactor.ResearchAbilityMin, m_ProFactor.ResearchAbilityMax);
        vo.BaseProVo.Happiness = m_ProFactor.BaseHappiness;
        List<int> natures = new List<int>(NatureConfigLO.Dictionary.Keys);
        for (int i = 0; i < m_ProFactor.NatureCount && natures.Count > 0; i++)
        {
            int nature = RandomUtils.GetRandomElm(natures);
            natures.Remove(nature);
            vo.Natures.Add(nature);
        }
        return vo;
    }

    void CreateActor(RiskerVo vo)
    {
        GameObject go = (GameObject)Object.Instantiate(Singleton<GameResMgr>.Instance.GetPrefab(ResName, PrefabSubFolderName.Actors));
        RiskerActor actor = go.GetComponent<RiskerActor>();
        actor.Init(vo);
        m_ResidentList.Add(vo.Id);
        Singleton<MapManager>.Instance.AddUnit(actor, true);
        Model<BuildModel, BuildModelEventType>.Instance.AllotHome(actor);
    }

    public List<long> GetResidentList()
    {
        return m_ResidentList;
    }

    public RiskerVo GetRiskerVo(long id)
    {
        return m_Vos != null ? m_Vos.Find((e) => e.Id == id) : null;
    }

    /// <summary>
    /// The sprite of a feeling (Resources/Textures/Feelings/name), loaded once.
    /// </summary>
    public Sprite GetFeelingPopSprite(string name)
    {
        if (!m_FeelingSprites.ContainsKey(name))
        {
            m_FeelingSprites.Add(name, Resources.Load<Sprite>("Textures/Feelings/" + name));
        }
        return m_FeelingSprites[name];
    }

    /// <summary>
    /// Saves each resident with the cell it stands on.
    /// </summary>
    public override void SaveCacheData()
    {
        if (m_Vos == null)
        {
            return;
        }
        for (int i = 0; i < m_Vos.Count; i++)
        {
            RiskerActor actor = Singleton<MapManager>.Instance.GetUnit<RiskerActor>(m_Vos[i].Id);
            if (actor != null)
            {
                m_Vos[i].IsoPosition = Singleton<MapManager>.Instance.GetIsoPosition(actor.Position);
            }
        }
        Singleton<UserCacheMananger>.Instance.SaveCache(ModelName, null, m_Vos);
    }
}
