// Namespaces that the game's files import by using directives; the types they would hold are
// not needed, so the namespaces are declared empty here.
namespace Actor.AIs.DecisionType { }
namespace Map.TreeVo { }
namespace Guide { }
namespace M0_BattleSystem { }
namespace Actors { }
namespace Vehicles { }
namespace TowerCore { }
namespace BaseUtil { }
namespace Ai { }
namespace Battles { }
namespace Common.GameCore { }
namespace Items.Weapons { }
