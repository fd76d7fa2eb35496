using System.Collections.Generic;

/// <summary>
/// The saved map: its cells' ground and parts and the buildings on it. A new game reads it from
/// Resources/Map/Map.json.
/// </summary>
public class MapVo
{
    /// <summary>The kind of each map part; a cell's digit in PartRows is its part's index.</summary>
    public List<PartType> Parts { get; set; }

    /// <summary>One string a row (y), one digit a cell (x).</summary>
    public List<string> PartRows { get; set; }

    /// <summary>One string a row (y), one letter a cell (x): G grass, R road.</summary>
    public List<string> TileRows { get; set; }

    /// <summary>The buildings of a new game.</summary>
    public List<DefaultBuildConfig> DefaultBuilds { get; set; }

    public Dictionary<long, BuildVo> Builds { get; set; }
}
