/*
 * Builds static per-civ tables once and answers questions about a player's civ from them. A unit's
 * full name is the civ's prefix, an underscore and the unit's suffix, and random picks filter that
 * civ's unit list by training building and an inclusive age range. Forbidding units and disabling
 * civ techs each first open a new trigger through UtilsCH_CreateTrigger, then add effects, which
 * go to the trigger created last. GetPlayerCiv's result indexes these arrays directly, so a civ
 * number outside their rows throws.
 */
using System.Collections.Generic;

// A military unit of the civ tables: its name after the civ prefix, the building that trains it
// and the age it comes in.
public class UnitTechInfo {
	public string Suffix;
	public string Building;
	public int Age;

	public UnitTechInfo(string suffix, string building, int age)
	{
		Suffix = suffix;
		Building = building;
		Age = age;
	}
}

public class FactoryTechInfo {}
public class MiscTechInfo {}
public class MilestoneTechInfo {}

public partial class RMScript : RandomMap {
	/// <summary>
	/// A static constructor runs once, before RMScript is first used, so the tables are filled
	/// before any instance method reads them.
	/// </summary>
	static RMScript()
	{
		// One prefix for each civ row of m_TechData_Start.
		m_CivPrefixArray = new string[] { "Gr", "Bb", "Cc", "Dd", "Ee", "Ff", "Gg", "Hh" };

		// One list of military units serves every civ.
		var militaryUnits = new List<UnitTechInfo> {
			new UnitTechInfo("Inf_Spearman", "INF01", 1),
			new UnitTechInfo("Inf_Swordsman", "INF01", 2),
			new UnitTechInfo("Inf_Pikeman", "INF01", 3),
			new UnitTechInfo("Inf_Guardsman", "INF01", 4),
			new UnitTechInfo("Arc_Archer", "ARC01", 2),
			new UnitTechInfo("Arc_Marksman", "ARC01", 4),
			new UnitTechInfo("Sie_Ballista", "SIE01", 3),
			new UnitTechInfo("Nav_Warship", "NAV01", 2),
			new UnitTechInfo("Nav_Flagship", "NAV01", 4),
		};
		// One slot per prefix, so m_MILITARY_UNITS and m_CivPrefixArray are indexed by the same
		// civ number.
		m_MILITARY_UNITS = new List<UnitTechInfo>[m_CivPrefixArray.Length];
		for (var i = 0; i < m_MILITARY_UNITS.Length; i++) {
			// Every slot holds the same list object, so changing one civ's list changes all of
			// them; give a civ its own list to differ.
			m_MILITARY_UNITS[i] = militaryUnits;
		}
	}

	private string UtilsCH_GetPlayerCivUnitBySuffix(int playerID, string strSuffix)
	{
		// For example, civ 0 with "Arc_Archer" gives "Gr_Arc_Archer".
		return $"{m_CivPrefixArray[GetPlayerCiv(playerID)]}_{strSuffix}";
	}

	private bool UtilsCH_IsCivMatching(int playerID, int nCiv)
	{
		return GetPlayerCiv(playerID) == nCiv;
	}

	private string UtilsCH_GetCivUnitBuiltBy_ARC01(int playerID, int nMinAge, int nMaxAge)
	{
		return UtilsCH_GetCivUnitBuiltBy(playerID, "ARC01", nMinAge, nMaxAge);
	}

	private string UtilsCH_GetCivUnitBuiltBy_INF01(int playerID, int nMinAge, int nMaxAge)
	{
		return UtilsCH_GetCivUnitBuiltBy(playerID, "INF01", nMinAge, nMaxAge);
	}

	private string UtilsCH_GetCivUnitBuiltBy_SIE01(int playerID, int nMinAge, int nMaxAge)
	{
		return UtilsCH_GetCivUnitBuiltBy(playerID, "SIE01", nMinAge, nMaxAge);
	}

	private string UtilsCH_GetCivUnitBuiltBy_NAV01(int playerID, int nMinAge, int nMaxAge)
	{
		return UtilsCH_GetCivUnitBuiltBy(playerID, "NAV01", nMinAge, nMaxAge);
	}

	// A random unit of the player's civ that the building trains, of an age from nMinAge to nMaxAge.
	private string UtilsCH_GetCivUnitBuiltBy(int playerID, string strBuilding, int nMinAge, int nMaxAge)
	{
		// Both age bounds are inclusive: INF01 with ages 2 to 3 keeps the Swordsman and the
		// Pikeman.
		var units = m_MILITARY_UNITS[GetPlayerCiv(playerID)].FindAll(unit => unit.Building == strBuilding && unit.Age >= nMinAge && unit.Age <= nMaxAge);
		if (units.Count == 0) {
			// Callers get null when nothing matches, such as SIE01 with ages 1 to 2 (the only
			// siege unit comes in age 3) or nMinAge above nMaxAge.
			return null;
		}
		// RandInt takes its upper bound inclusively, so 0 to Count - 1 gives every matching unit a
		// chance.
		return UtilsCH_GetPlayerCivUnitBySuffix(playerID, units[RandInt(0, units.Count - 1)].Suffix);
	}

	private void UtilsCH_ForbidAllUnits(int playerID)
	{
		// The trigger must exist before the loop, since each ForbidUnit effect is added to the
		// trigger created last.
		UtilsCH_CreateTrigger();
		foreach (var unit in m_MILITARY_UNITS[GetPlayerCiv(playerID)]) {
			// Forbids all of the civ's units, whatever their age or building.
			TriggerEffect_ForbidUnit(playerID, UtilsCH_GetPlayerCivUnitBySuffix(playerID, unit.Suffix));
		}
	}

	private void UtilsCH_DisableAllCivTech(int playerID)
	{
		var civ = GetPlayerCiv(playerID);
		var techs = new List<int> { m_TechData_Start[civ] };
		// The column count of m_TechData_Age bounds all three tables, so the other two need at
		// least as many columns.
		for (var age = 0; age < m_TechData_Age.GetLength(1); age++) {
			techs.Add(m_TechData_Age[civ, age]);
			techs.Add(m_TechData_ChampionAge[civ, age]);
			techs.Add(m_TechData_DummyAge[civ, age]);
		}

		UtilsCH_CreateTrigger();
		foreach (var tech in techs) {
			// -1 marks an empty slot and is skipped.
			if (tech != -1) {
				TriggerEffect_SetTechStatus(playerID, tech, m_TechStatusInactive);
			}
		}
	}

	private void UtilsCH_CreateTrigger()
	{
		// The counter advances after each use, so every call gets a distinct trigger name; the
		// returned trigger ID is dropped.
		CreateTrigger($"UtilsCH_TRIGGER_{m_CurrentCHTriggerIndex}", true, true);
		m_CurrentCHTriggerIndex++;
	}
}
