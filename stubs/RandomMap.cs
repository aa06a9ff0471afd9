// Stand-in for the game engine's random-map API. The engine is a host program these machines lack
// and is not rebuilt here: each member the script calls does the plain thing its name says and
// records it, so that the host's part (Program.cs) and the tests can read what the script built.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

public class TerrainData {}
public class AnimalCollective {}
public class TerrainPickerRegionType {}
public enum GroupingRotationType { None, Random }
public enum ModifyProtoUnitFields { Speed, Range, MeleeDPSVsShips, RangedDPSVsShips }

public class Class {
	public string Name;
	public Class(string name) { Name = name; }
}

public class Constraint {
	public string Name;
}

public class ClassDistanceConstraint : Constraint {
	public ClassDistanceConstraint(string name, Class avoidClass, float distance) { Name = $"{name}: {distance} from {avoidClass.Name}"; }
}

public class EdgeDistanceConstraint : Constraint {
	public EdgeDistanceConstraint(string name, Area area, float distance) { Name = $"{name}: {distance} from the edge of {area.Name}"; }
}

public class Area {
	public string Name, TerrainType;
	public float X, Z, SizeMin, SizeMax, Coherence;
	public int Player, LocPlayer, MinBlobs, MaxBlobs;
	public bool WarnFailure, Quest;
	public List<Class> Classes = new List<Class>();
	public Area(string name) { Name = name; }
	public void SetAsPlayersArea(int player) { Player = player; }
	public void SetSize(float min, float max) { SizeMin = min; SizeMax = max; }
	public void AddToClass(Class areaClass) { Classes.Add(areaClass); }
	public void SetCoherence(float coherence) { Coherence = coherence; }
	public void SetTerrainType(string terrain) { TerrainType = terrain; }
	public void SetMinBlobs(int blobs) { MinBlobs = blobs; }
	public void SetMaxBlobs(int blobs) { MaxBlobs = blobs; }
	public void SetToPlayerLoc(int player) { LocPlayer = player; }
	public void SetWarnFailure(bool warn) { WarnFailure = warn; }
	public void SetQuest(bool quest) { Quest = quest; }
	public void Build() { RandomMap.Current.m_Areas[Name] = this; }
}

// One placement call: what was placed, for whom, where (in an area, at its centre, or at a map
// fraction) and how many copies.
public class Placement {
	public string Name, Contents, Area;
	public int Player, Count;
	public bool AtCenter;
	public float X, Z;
	public override string ToString()
	{
		var where = Area == null ? FormattableString.Invariant($"at {X},{Z}") : AtCenter ? $"at the centre of {Area}" : $"in {Area}";
		return $"{Name}: {Contents} for player {Player} {where} x{Count}";
	}
}

public abstract class PlacedDefinition {
	public string Name;
	public List<Class> Classes = new List<Class>();
	public List<Constraint> Constraints = new List<Constraint>();
	public void AddToClass(Class placedClass) { Classes.Add(placedClass); }
	public void AddConstraint(Constraint constraint) { Constraints.Add(constraint); }
	public void PlaceInArea(int player, Area area, int count) { Place(player, area, false, area.X, area.Z, count); }
	public void PlaceAtAreaLoc(int player, Area area, int count) { Place(player, area, true, area.X, area.Z, count); }
	public void PlaceAtLoc(int player, float x, float z, int count) { Place(player, null, false, x, z, count); }
	protected abstract string Contents();
	protected virtual void Place(int player, Area area, bool atCenter, float x, float z, int count)
	{
		RandomMap.Current.Placements.Add(new Placement { Name = Name, Contents = Contents(), Area = area?.Name, AtCenter = atCenter, Player = player, X = x, Z = z, Count = count });
	}
}

public class ObjectDef : PlacedDefinition {
	public int mID;
	public string QuestTargetIndicator;
	public float MinDistance, MaxDistance;
	public List<(string Proto, int Count)> Items = new List<(string, int)>();
	private List<(int Player, int Unit)> m_Units = new List<(int, int)>();
	public ObjectDef(string name) { Name = name; mID = RandomMap.Current.m_NextObjectID++; }
	public void SetQuestTargetIndicator(string effectFile) { QuestTargetIndicator = effectFile; }
	public void SetMinDistance(float distance) { MinDistance = distance; }
	public void SetMaxDistance(float distance) { MaxDistance = distance; }

	public bool AddItem(string proto, int count, float clusterDistance)
	{
		if (string.IsNullOrEmpty(proto)) {
			return false;
		}
		Items.Add((proto, count));
		return true;
	}

	// Every unit of every copy stands at the placement point.
	protected override void Place(int player, Area area, bool atCenter, float x, float z, int count)
	{
		base.Place(player, area, atCenter, x, z, count);
		var map = RandomMap.Current;
		var units = count * Items.Sum(item => item.Count);
		for (var i = 0; i < units; i++) {
			map.m_Units.Add((map.XFractionToMeters(x), map.ZFractionToMeters(z)));
			m_Units.Add((player, map.m_Units.Count - 1));
		}
	}

	public int GetUnitPlacedOfPlayer(int player)
	{
		return m_Units.Where(unit => unit.Player == player).Select(unit => unit.Unit).DefaultIfEmpty(-1).First();
	}

	protected override string Contents()
	{
		return string.Join(", ", Items.Select(item => $"{item.Proto} x{item.Count}")) + (QuestTargetIndicator == null ? "" : " with quest indicator");
	}
}

public class Grouping : PlacedDefinition {
	public string GroupingFile;
	public bool PlaceOffMapOK, RotateUnitOrientations;
	public GroupingRotationType RotationType;
	public Grouping(string name, string groupingFile) { Name = name; GroupingFile = groupingFile; }
	public void SetGroupingPlaceOffMapOK(bool ok) { PlaceOffMapOK = ok; }
	public void SetRotationType(GroupingRotationType rotationType) { RotationType = rotationType; }
	public void SetRotateUnitOrientations(bool rotate) { RotateUnitOrientations = rotate; }

	protected override string Contents()
	{
		return $"grouping {GroupingFile}, rotation {RotationType}" + (RotateUnitOrientations ? ", units rotated" : "");
	}
}

public class Trigger {
	public int ID, Priority;
	public string Name;
	public bool Active, RunImmediately, Loop, Flag6, Flag7;
	public List<string> Conditions = new List<string>();
	public List<string> Effects = new List<string>();
	public override string ToString()
	{
		return $"[{ID}] {Name}" + (Active ? " active" : "") + (RunImmediately ? " immediate" : "") + (Loop ? " loop" : "") + $" priority {Priority}";
	}
}

public class RandomMap {
	// The map being built; the engine's object and area types report to it.
	public static RandomMap Current;

	public string StatusText, Terrain;
	public float Progress;
	public bool SkipBeautify;
	public List<string> InfoLines = new List<string>();
	public List<Placement> Placements = new List<Placement>();
	public List<Trigger> Triggers = new List<Trigger>();
	public List<(int Player, string Name, List<int> ObjectDefs)> Armies = new List<(int, string, List<int>)>();
	public Dictionary<string, List<Constraint>> mQuestTargetConstraints = new Dictionary<string, List<Constraint>>();
	public Dictionary<string, bool> mQuestTargetPlaceAtCenter = new Dictionary<string, bool>();
	internal Dictionary<string, Area> m_Areas = new Dictionary<string, Area>();
	internal List<(float X, float Z)> m_Units = new List<(float, float)>();
	internal int m_NextObjectID;
	private List<(int Civ, bool Human, bool Spectator, int Level)> m_Players = new List<(int, bool, bool, int)> { default };
	private Dictionary<string, string> m_Variables = new Dictionary<string, string>();
	private List<XElement> m_ExternObjects = new List<XElement>();
	private float m_MapMeters = 1f;
	private Random m_Random = new Random(0);
	private Trigger m_CurrentTrigger;

	public RandomMap() { Current = this; }

	public virtual void Main() {}

	// The host's side: the players in their seats (player 0 is nature), lobby variables, the seed.
	public void AddPlayer(int civ, bool human, bool spectator, int level) { m_Players.Add((civ, human, spectator, level)); }
	public void SetVariable(string name, string value) { m_Variables[name] = value; }
	public void SetSeed(int seed) { m_Random = new Random(seed); }

	// An unseated player reads as the default: civ row 0, level 0, AI.
	private (int Civ, bool Human, bool Spectator, int Level) Player(int player) { return player < m_Players.Count ? m_Players[player] : default; }
	public int cNumberPlayers => m_Players.Count;
	public bool IsPlayerHuman(int player) { return Player(player).Human; }
	public bool IsPlayerSpectator(int player) { return Player(player).Spectator; }
	public int GetPlayerCiv(int player) { return Player(player).Civ; }
	public int GetPlayerLevel(int player) { return Player(player).Level; }

	public string VariableGet(string name, string defaultValue) { return m_Variables.TryGetValue(name, out var value) ? value : defaultValue; }
	public void SetStatusText(string text, float progress) { StatusText = text; Progress = progress; }
	public void Info(string text) { InfoLines.Add(text); }
	public int RandInt(int min, int max) { return m_Random.Next(min, max + 1); }

	// The scenario: <scenario size="meters"> with <area name x z> (map fractions) and <object name type
	// data area team count indicator center rotation rotateUnits> elements.
	public void InitializeFromScenario(string file)
	{
		var scenario = XDocument.Load(file).Root;
		m_MapMeters = (float)scenario.Attribute("size");
		foreach (var element in scenario.Elements("area")) {
			new Area((string)element.Attribute("name")) { X = (float)element.Attribute("x"), Z = (float)element.Attribute("z") }.Build();
		}
		m_ExternObjects = scenario.Elements("object").ToList();
	}

	private XAttribute ExternObj(int i, string attribute) { return m_ExternObjects[i].Attribute(attribute); }
	public int cNumberExternalObjects => m_ExternObjects.Count;
	public string ExternObjGetName(int i) { return (string)ExternObj(i, "name") ?? ""; }
	public string ExternObjGetType(int i) { return (string)ExternObj(i, "type") ?? ""; }
	public string ExternObjGetData(int i) { return (string)ExternObj(i, "data") ?? ""; }
	public string ExternObjGetArea(int i) { return (string)ExternObj(i, "area") ?? ""; }
	public int ExternObjGetTeam(int i) { return (int?)ExternObj(i, "team") ?? 0; }
	public int ExternObjGetCount(int i) { return (int?)ExternObj(i, "count") ?? 1; }
	public bool ExternObjGetUseQuestTargetIndicator(int i) { return (bool?)ExternObj(i, "indicator") ?? false; }
	public bool ExternObjGetForceToCenter(int i) { return (bool?)ExternObj(i, "center") ?? false; }
	public GroupingRotationType ExternObjGetGroupingRotationType(int i) { return Enum.Parse<GroupingRotationType>((string)ExternObj(i, "rotation") ?? "None"); }
	public bool ExternObjGetGroupingRotateUnitOrientations(int i) { return (bool?)ExternObj(i, "rotateUnits") ?? false; }

	public Area FindArea(string name) { return m_Areas.TryGetValue(name, out var area) ? area : null; }
	public void SetQuestTargetPlaceAtCenter(string areaName, bool atCenter) { mQuestTargetPlaceAtCenter[areaName] = atCenter; }

	// The map is square; a tile is one square meter here.
	public float AreaTilesToFraction(int tiles) { return tiles / (m_MapMeters * m_MapMeters); }
	public float XFractionToMeters(float fraction) { return fraction * m_MapMeters; }
	public float ZFractionToMeters(float fraction) { return fraction * m_MapMeters; }
	public float XMetersToFraction(float meters) { return meters / m_MapMeters; }
	public float ZMetersToFraction(float meters) { return meters / m_MapMeters; }
	public void GetUnitPosition(int unit, out float x, out float z) { (x, z) = m_Units[unit]; }
	public string GetTriggerLocationString(float x, float z) { return string.Format(CultureInfo.InvariantCulture, "{0:0},0,{1:0}", x, z); }
	public void GetTerrain(string name) { Terrain = name; }
	public void SetSkipBeautify(bool skip) { SkipBeautify = skip; }

	public int CreateArmy(int player, string name)
	{
		Armies.Add((player, name, new List<int>()));
		return Armies.Count - 1;
	}

	public void AddUnitsToArmy(int player, int army, int objectDefID) { Armies[army].ObjectDefs.Add(objectDefID); }

	// The new trigger becomes the current one, which the conditions and effects below go to.
	public int CreateTrigger(string name, bool active, bool runImmediately, bool loop = false, int priority = 0, bool flag6 = false, bool flag7 = false)
	{
		m_CurrentTrigger = new Trigger { ID = Triggers.Count, Name = name, Active = active, RunImmediately = runImmediately, Loop = loop, Priority = priority, Flag6 = flag6, Flag7 = flag7 };
		Triggers.Add(m_CurrentTrigger);
		return m_CurrentTrigger.ID;
	}

	public void SwitchToTrigger(int triggerID) { m_CurrentTrigger = Triggers[triggerID]; }
	public void SetTriggerActive(bool active) { m_CurrentTrigger.Active = active; }
	public void SetTriggerPriority(int priority) { m_CurrentTrigger.Priority = priority; }

	private static string Line(string name, object[] args)
	{
		return $"{name}({string.Join(", ", args.Select(arg => Convert.ToString(arg, CultureInfo.InvariantCulture)))})";
	}

	private void Condition(string name, params object[] args) { m_CurrentTrigger.Conditions.Add(Line(name, args)); }
	private void Effect(string name, params object[] args) { m_CurrentTrigger.Effects.Add(Line(name, args)); }

	public void TriggerCondition_Timer(float seconds) { Condition("Timer", seconds); }
	public void TriggerCondition_ArmyDistanceToPoint(int player, int army, string location, string op, float distance) { Condition("ArmyDistanceToPoint", player, army, location, op, distance); }
	public void TriggerCondition_PlayerUnitCount(int player, string unitType, string op, int count) { Condition("PlayerUnitCount", player, unitType, op, count); }
	public void TriggerCondition_QuestVarCheck(string questVar, string op, int value) { Condition("QuestVarCheck", questVar, op, value); }
	public void TriggerCondition_PlayerPopulation(int player, string op, int count) { Condition("PlayerPopulation", player, op, count); }

	public void TriggerEffect_ArmyMove(int player, int army, string location, string fromConst, int loopTriggerID = -1) { Effect("ArmyMove", player, army, location, fromConst, loopTriggerID); }
	public void TriggerEffect_ArmyDeploy(int player, int army, string unitType, string location, int count, string fromConst) { Effect("ArmyDeploy", player, army, unitType, location, count, fromConst); }
	public void TriggerEffect_ArmyFlash(int player, int army, float seconds) { Effect("ArmyFlash", player, army, seconds); }
	public void TriggerEffect_ArmyConvert(int player, int army, int newPlayer) { Effect("ArmyConvert", player, army, newPlayer); }
	public void TriggerEffect_UnitCreateMulti(int player, string unitType, string location, int count, int facing) { Effect("UnitCreateMulti", player, unitType, location, count, facing); }
	public void TriggerEffect_FireEvent(int triggerID) { Effect("FireEvent", triggerID); }
	public void TriggerEffect_QuestVarSet(string questVar, int value) { Effect("QuestVarSet", questVar, value); }
	public void TriggerEffect_ModifyProtounit(int player, string unitType, ModifyProtoUnitFields field, float delta) { Effect("ModifyProtounit", player, unitType, field, delta); }
	public void TriggerEffect_ForbidUnit(int player, string unitType) { Effect("ForbidUnit", player, unitType); }
	public void TriggerEffect_SetTechStatus(int player, int techID, int status) { Effect("SetTechStatus", player, techID, status); }
	public void TriggerEffect_GrantResources(int player, float amount1, float amount2, float amount3, float amount4, float amount5) { Effect("GrantResources", player, amount1, amount2, amount3, amount4, amount5); }
}
