/*
 * Places externally defined quest objects and groupings into named areas, and builds one square
 * area per kept player. PlaceExternalObjects reads each external entry and skips it when its area
 * is not found, its team is negative or its data is empty. It then builds an ObjectDef for type
 * "proto" or a Grouping for type "group", records it by name in the returned set, and places it
 * with any constraints stored for that area name. CreatePlayerAreas numbers areas "Player1",
 * "Player2" and so on, and sets a centre-placement flag under each area name.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
    private bool isMapSkirmish;
    private bool isTerrainPickerInitialized;
    private TerrainData selectedData;
    private string region;
    private string questMapSize;
    private int m_NextNuggetIndex;
    private bool areNuggetsLegendary;
    private bool m_TODStarted;
    private static Dictionary<string, int> dTechList;
    private int m_TechStatusInactive;
    private static string[] m_CivPrefixArray;
    private static string[] m_CivNameArray;
    private static Dictionary<string, int> m_COMMON_UNITS;
    private static Dictionary<string, int>[] m_CUSTOM_UNITS;
    private static List<FactoryTechInfo>[] m_MILITARY_FACTORIES;
    private static List<UnitTechInfo>[] m_MILITARY_UNITS;
    private static string[,] m_SKIRMISH_GUARD_UNITS;
    private static string[] m_SKIRMISH_HIGH_RESOURCES_UNIT;
    private static string[] m_CONVERTING_PRIEST_UNITS;
    private static string[] m_CUSTOM_SURVIVAL_UNIT;
    private static string[] m_CUSTOM_SIEGE_BUILDING;
    private static string[] m_CUSTOM_SIEGE_UNIT;
    private static List<Dictionary<string, int>> m_NODE_CAPTURE_UNITS;
    private static string[] m_WALL_UNITS;
    private static List<MiscTechInfo>[] m_MISC_TECH;
    private static Dictionary<string, List<int>> dAdvisorList;
    private static List<MilestoneTechInfo>[] m_MILESTONE_TECH;
    private bool _gtInitComplete;
    private bool _gtPreInitComplete;
    private bool m_MaxTroopCountSet;
    private bool m_AttackManagementSet;
    private string m_ScenarioFile;
    private string m_Age2RangedUnitType;
    private string m_Age4RangedUnitType;
    private string m_GuardTowerUnitType;
    private string m_TransportUnitType;

    /// <summary>
    /// Returns every created ObjectDef and Grouping keyed by name. Because names go in with
    /// Dictionary.Add, two kept entries of the same type with the same name throw an
    /// ArgumentException.
    /// </summary>
    private ExternalObjectSet PlaceExternalObjects(Class questTargetClass, float clusterDistance)
	{
        Area tempArea;
        int i;
        int teamIndex;
        string data;
        int objectCount;
        List<Constraint> tempConstraintList;

        ExternalObjectSet objectSet = new ExternalObjectSet();
        objectSet.ObjectList = new Dictionary<string, ObjectDef>();
        objectSet.GroupingList = new Dictionary<string, Grouping>();
        for (i = 0; i < cNumberExternalObjects; i++)
        {
            string areaName = ExternObjGetArea(i);
            tempArea = FindArea(areaName);
            if (tempArea == null)
                continue;

            teamIndex = ExternObjGetTeam(i);
            if (teamIndex < 0)
                continue;

            //Note: ExternObjGetData refers to Proto or Entity Name, not any data.
            data = ExternObjGetData(i);
            if (data == "")
                continue;

            objectCount = ExternObjGetCount(i);

            // Gather constraints
            // TryGetValue sets the list to null when the area has no constraints, and the null
            // checks below rely on that.
            mQuestTargetConstraints.TryGetValue(areaName, out tempConstraintList);

            // Is there forcing placement?
            bool placeAtCenter = ExternObjGetForceToCenter(i);
            // The entry's own force flag wins. Only when it is false is the per-area flag looked
            // up, and TryGetValue leaves placeAtCenter false when the area has no entry.
            if (!placeAtCenter)
            {
                mQuestTargetPlaceAtCenter.TryGetValue(areaName, out placeAtCenter);
            }

            string type = ExternObjGetType(i);
            string name = ExternObjGetName(i);

            // Types are matched exactly, so an entry whose type is neither "proto" nor "group" is
            // ignored.
            if (type == "proto")
            {
                ObjectDef tempObj = new ObjectDef(name);
                // The object is recorded before the count check, so an entry with a count of zero
                // or less still appears in the set but is never placed.
                objectSet.ObjectList.Add(name, tempObj);

                if (objectCount > 0)
                {
                    if (ExternObjGetUseQuestTargetIndicator(i))
                        tempObj.SetQuestTargetIndicator("Effects\\GamePlay\\Highlight\\Highlight.xml");

                    // When AddItem fails, the object stays in the set without class, constraints
                    // or placement.
                    if (tempObj.AddItem(data, 1, clusterDistance) == false)
                        continue;

                    // Add to class
                    if (questTargetClass != null)
                        tempObj.AddToClass(questTargetClass);

                    // Add constraints
                    if (tempConstraintList != null)
                    {
                        foreach (Constraint tempItem in tempConstraintList)
                        {
                            tempObj.AddConstraint(tempItem);
                        }
                    }

                    // Centre placement uses PlaceAtAreaLoc. Otherwise PlaceInArea spreads
                    // objectCount copies within the area for teamIndex.
                    if (placeAtCenter)
                    {
                        tempObj.PlaceAtAreaLoc(teamIndex, tempArea, objectCount);
                    }
                    else
                    {
                        tempObj.PlaceInArea(teamIndex, tempArea, objectCount);
                    }
                }

            }
            else if (type == "group")
            {
                Grouping tempObj = new Grouping(name, data);
                // Unlike proto objects, groupings are allowed to place off the map.
                tempObj.SetGroupingPlaceOffMapOK(true);
                objectSet.GroupingList.Add(name, tempObj);

                if (objectCount > 0)
                {
                    if (questTargetClass != null)
                        tempObj.AddToClass(questTargetClass);

                    // Rotation settings come from the external entry and are applied only to
                    // groupings that will be placed.
                    tempObj.SetRotationType(ExternObjGetGroupingRotationType(i));
                    tempObj.SetRotateUnitOrientations(ExternObjGetGroupingRotateUnitOrientations(i));

                    if (tempConstraintList != null)
                    {
                        foreach (Constraint tempItem in tempConstraintList)
                        {
                            tempObj.AddConstraint(tempItem);
                        }
                    }

                    if (placeAtCenter)
                    {
                        tempObj.PlaceAtAreaLoc(teamIndex, tempArea, objectCount);
                    }
                    else
                    {
                        tempObj.PlaceInArea(teamIndex, tempArea, objectCount);
                    }
                }
            }
        }

        return objectSet;
    }
    /// <summary>
    /// Player 0 is skipped. AI players are skipped when ignoreAI is set, and spectators are always
    /// skipped.
    /// </summary>
    private void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug, bool ignoreAI)
    {
        // j numbers the areas consecutively over the players that are kept, so after a skipped
        // player an area's name differs from its player's index; the centre flag follows the name.
        int j = 1;
        // The tile count becomes a fraction that is used for both the width and the height.
        float len = AreaTilesToFraction(tiles);
        for (int i = 1; i < cNumberPlayers; i++)
        {
			if (ignoreAI && !IsPlayerHuman(i))
				continue;

            if (IsPlayerSpectator(i))
                continue;
            // With ignoreAI set and players 1 human, 2 AI and 3 human, player 1 gets "Player1" and
            // player 3 gets "Player2".
            Area a = new Area("Player" + j);
            j++;
            a.SetAsPlayersArea(i);
            a.SetSize(len, len);
            a.AddToClass(playerAreaClass);
            a.SetCoherence(1.0f);
            if (debug == true)
                a.SetTerrainType("greek\\citytile01_df");
            // Full coherence and exactly one blob keep the area a single patch anchored at the
            // player's location.
            a.SetMinBlobs(1);
            a.SetMaxBlobs(1);
            a.SetToPlayerLoc(i);
            // Failures are not warned about, so a player area that cannot be built gives no
            // message here.
            a.SetWarnFailure(false);
            a.SetQuest(true);
                a.Build();

            // j was already incremented, so j - 1 is the name of the area just built.
            SetQuestTargetPlaceAtCenter("Player" + (j - 1), true);

        }
    }

    private void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug)
    {
        // Defaults ignoreAI to true, so only human players get areas.
        CreatePlayerAreas(playerAreaClass, tiles, debug, true);
    }
    private void CreatePlayerAreas(Class playerAreaClass, int tiles)
    {
        // Defaults debug to false, so no terrain type is painted on the areas.
        CreatePlayerAreas(playerAreaClass, tiles, false);
    }
    
}
