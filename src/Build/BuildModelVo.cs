using System.Collections.Generic;

/// <summary>
/// The saved data of BuildModel: the unlocked buildings and produce lines.
/// </summary>
public class BuildModelVo
{
    public List<int> UnlockBuilds { get; } = new List<int>();
    public List<int> UnlockProduces { get; } = new List<int>();
}
