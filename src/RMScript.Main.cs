using System.Collections.Generic;
using System.Globalization;

public partial class RMScript : RandomMap {
	private int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, int nPredefinedArmyID)
	{
		if (spawnArea == null || string.IsNullOrEmpty(strFactoryUnit)) {
			return  -1;
		}
		var objectX = 0f;
		var objectZ = 0f;
		var strTrackingTag = "UtilsCA_CAMPA_";
		var strSpawnFromConst = "true";
		string strLastObjectLoc = null;

		// Track triggerID tied to each subCamp
		var campMoveTriggerID = -1;
		var loopTriggerID = -1;
		var campSpawnTriggerID = -1;

		// Create a dummy army just so we can deploy units - this army is never visible
		var dummyArmyTag = $"{strTrackingTag}{m_CurrentCampIndex}_ARMY_DEPLOY";
		var deploymentArmyID = nPredefinedArmyID;
		if (deploymentArmyID == -1) {
			deploymentArmyID = CreateArmy(playerID, dummyArmyTag);
		}

		// Add the factory to this subCamp
		var factoryTag = $"{strTrackingTag}{m_CurrentCampIndex}_FACTORY";
		var subCampFactory = new ObjectDef(factoryTag);
		subCampFactory.AddItem(strFactoryUnit, 1, 0f);
		subCampFactory.AddToClass(cSpawnerClass);

		if (nEdgeDist > 0f) {
			var factoryEdgeTag = $"{strTrackingTag}{m_CurrentCampIndex}_EDGE";
			var factoryEdgeConst = new EdgeDistanceConstraint(factoryEdgeTag, spawnArea, nEdgeDist);
			subCampFactory.AddConstraint(factoryEdgeConst);
		}

		if (nClassDist > 0f) {
			var factoryClassTag = $"{strTrackingTag}{m_CurrentCampIndex}_CLASS";
			var factoryClassConst = new ClassDistanceConstraint(factoryClassTag, cSpawnerClass, nClassDist);
			subCampFactory.AddConstraint(factoryClassConst);
		}

		// Actually place the camp factory
		subCampFactory.PlaceInArea(playerID, spawnArea, 1);

		GetUnitPosition(subCampFactory.GetUnitPlacedOfPlayer(playerID), out objectX, out objectZ);
		strLastObjectLoc = GetTriggerLocationString(objectX, objectZ);

		// Create an army we will parent to the factory. This insures the units always deploy before spawning
		var spawnArmyTag = $"{strTrackingTag}{m_CurrentCampIndex}_ARMY_SPAWN";
		var spawnArmyID = CreateArmy(playerID, spawnArmyTag);
		AddUnitsToArmy(playerID, spawnArmyID, subCampFactory.mID);
		if (!string.IsNullOrEmpty(strCampGrouping)) {
			UtilsAH_AddGrouping(playerID, strCampGrouping, objectX + offsetX, objectZ + offsetZ, strTrackingTag, m_CurrentCampIndex, bRotate);
		}

		// Setup the subCamp movement triggers
		if (!string.IsNullOrEmpty(strTargetLoc)) {
			if (bForceArmy) {
				var loopTag = $"{strTrackingTag}{m_CurrentCampIndex}_TRIGGER_LOOP";
				loopTriggerID = CreateTrigger(loopTag, false, false, true);
				// The loop re-issues the move order every 19 seconds, regardless of any delay
				// value. Its ID is passed to the move below, which links the two.
				TriggerCondition_Timer(19);
				TriggerEffect_ArmyMove(playerID, deploymentArmyID, strTargetLoc, strSpawnFromConst);
			}

			var campMoveTag = $"{strTrackingTag}{m_CurrentCampIndex}_TRIGGER_MOVE";
			campMoveTriggerID = CreateTrigger(campMoveTag, false, false);
			TriggerEffect_ArmyMove(playerID, deploymentArmyID, strTargetLoc, strSpawnFromConst, loopTriggerID);
		}

		// Create the trigger that does the heavy lifting
		var mainLoopTag = $"{strTrackingTag}{m_CurrentCampIndex}_TRIGGER_SPAWN";
		campSpawnTriggerID = CreateTrigger(mainLoopTag, true, false, true);
		TriggerCondition_Timer(nSpawnInterval);

		// Create conditions that prevent spawning until the previous group is out
		if (spawnArmyID > -1) {
			// The camp waits until its spawn army (the factory itself) is within 10 of the factory
			// point. This keeps a new group from spawning while the previous one is still clearing
			// out.
			TriggerCondition_ArmyDistanceToPoint(playerID, spawnArmyID, strLastObjectLoc, "<", 10f);
		}

		// Create a condition that prevents spawning if we have too many spawned troops
		if (MaintainCount > 0) {
			TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
		}

		// Create a condition that prevents spawning while the required quest var is set
		if (!string.IsNullOrEmpty(strReqQuestVar)) {
			TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
		}

		// Create a condition that prevents spawning if we have too many active AI troops
		TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);

		// Create a condition that prevents expired triggers from firing
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

		// Deploy from unspawnable army - prevent the diplomacy lock while also spawning in the units
		TriggerEffect_ArmyDeploy(playerID, deploymentArmyID, strDeployUnit, strLastObjectLoc, 1, strSpawnFromConst);

		// Create the effect that starts the camp movement
		if (campMoveTriggerID > -1) {
			TriggerEffect_FireEvent(campMoveTriggerID);
		}

		// Create the headstart trigger
		if (nStartDelay > 0f) {
			// This disables the spawn trigger just created, so the spawn loop waits until the
			// head-start timer fires it.
			SetTriggerActive(false);
			var headStartTag = $"{strTrackingTag}{m_CurrentCampIndex}_TRIGGER_START";
			CreateTrigger(headStartTag, true, false);
			TriggerCondition_Timer(nStartDelay);
			TriggerEffect_FireEvent(campSpawnTriggerID);
		}

		// Progress to the next subCamp iterator
		m_CurrentCampIndex++;
		return campSpawnTriggerID;
	}

	private int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID)
	{
		// --VARIABLE TRACKERS-- \\
		var objectX = 0f;
		var objectZ = 0f;
		var strTrackingTag = "UtilsCA_CAMPL_";
		var strSpawnFromConst = "true";
		string strLastObjectLoc = null;

		// Track triggerID tied to each subCamp
		var loopTriggerID = -1;
		var campMoveTriggerID = -1;
		var campSpawnTriggerID = -1;
		var spawnArmyID = -1;

		// Create a dummy army just so we can deploy units - this army is never visible
		var dummyArmyTag = $"{strTrackingTag}{m_CurrentCampIndex}_ARMY_DEPLOY";
		var deploymentArmyID = nPredefinedArmyID;
		if (deploymentArmyID == -1) {
			deploymentArmyID = CreateArmy(playerID, dummyArmyTag);
		}

		// --CAMP CREATION-- \\
		if (!string.IsNullOrEmpty(strFactoryUnit)) {
			// Add the factory to this subCamp
			var factoryTag = $"{strTrackingTag}{m_CurrentCampIndex}_FACTORY";
			var subCampFactory = new ObjectDef(factoryTag);

			subCampFactory.AddItem(strFactoryUnit, 1, 0);
			subCampFactory.SetMinDistance(minFactoryDistance);
			subCampFactory.SetMaxDistance(maxFactoryDistance);
			subCampFactory.AddToClass(cSpawnerClass);
			if (factoryConstraints != null) {
				foreach(var constItem in factoryConstraints) {
					subCampFactory.AddConstraint(constItem);
				}
			}

			// Actually place the camp factory
			subCampFactory.PlaceAtLoc(playerID, locX, locZ, 1);

			GetUnitPosition(subCampFactory.GetUnitPlacedOfPlayer(playerID), out objectX, out objectZ);
			strLastObjectLoc = GetTriggerLocationString(objectX, objectZ);

			// Create an army we will parent to the factory. This insures the units always deploy before spawning
			var spawnArmyTag = $"{strTrackingTag}{m_CurrentCampIndex}_ARMY_SPAWN";
			spawnArmyID = CreateArmy(playerID, spawnArmyTag);
			AddUnitsToArmy(playerID, spawnArmyID, subCampFactory.mID);
		} else {
			// With no factory, the location is taken as a map fraction and converted to meters. No
			// spawn army exists then, so the distance gate is skipped.
			objectX = XFractionToMeters(locX);
			objectZ = ZFractionToMeters(locZ);
			strLastObjectLoc = GetTriggerLocationString(objectX, objectZ);
		}

		if (!string.IsNullOrEmpty(strCampGrouping)) {
			UtilsAH_AddGrouping(playerID, strCampGrouping, objectX + offsetX, objectZ + offsetZ, strTrackingTag, m_CurrentCampIndex, bRotate);
		}

		// --TRIGGER CREATION-- \\
		// Setup the subCamp movement triggers
		if (!string.IsNullOrEmpty(strTargetLoc)) {
			if (bForceArmy) {
				var loopTag = $"{strTrackingTag}{m_CurrentCampIndex}_TRIGGER_LOOP";
				loopTriggerID = CreateTrigger(loopTag, false, false, true);
				TriggerCondition_Timer(nLoopDelay);
				TriggerEffect_ArmyMove(playerID, deploymentArmyID, strTargetLoc, strSpawnFromConst);
			}

			var campMoveTag = $"{strTrackingTag}{m_CurrentCampIndex}_TRIGGER_MOVE";
			campMoveTriggerID = CreateTrigger(campMoveTag, false, false);
			// The loop trigger's ID is passed to the move, and stays -1 when bForceArmy is false.
			TriggerEffect_ArmyMove(playerID, deploymentArmyID, strTargetLoc, strSpawnFromConst, loopTriggerID);
		}

		// Create the trigger that does the heavy lifting
		var mainLoopTag = $"{strTrackingTag}{m_CurrentCampIndex}_TRIGGER_SPAWN";
		campSpawnTriggerID = CreateTrigger(mainLoopTag, true, false, true);
		// Fast spawn loops (5 seconds or less) get raised trigger priority.
		if (nSpawnInterval <= 5) {
			SetTriggerPriority(4);
		}
		TriggerCondition_Timer(nSpawnInterval);

		// Create conditions that prevent spawning until the previous group is out
		if (spawnArmyID > -1) {
			TriggerCondition_ArmyDistanceToPoint(playerID, spawnArmyID, strLastObjectLoc, "<", 10f);
		}

		// Create a condition that prevents spawning if we have too many spawned troops
		if (MaintainCount > 0) {
			TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
		}

		// Create a condition that prevents spawning while the required quest var is set
		if (!string.IsNullOrEmpty(strReqQuestVar)) {
			TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
		}

		// Create a condition that prevents spawning if we have too many active AI troops
		TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);

		// Create a condition that prevents expired triggers from firing
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

		// Deploy from unspawnable army - prevent the diplomacy lock while also spawning in the units
		TriggerEffect_ArmyDeploy(playerID, deploymentArmyID, strDeployUnit, strLastObjectLoc, 1, strSpawnFromConst);

		// Create the effect that starts the camp movement
		if (campMoveTriggerID > -1) {
			TriggerEffect_FireEvent(campMoveTriggerID);
		}

		// Create the headstart trigger
		if (nStartDelay > 0f) {
			SetTriggerActive(false);
			var headStartTag = $"{strTrackingTag}{m_CurrentCampIndex}_TRIGGER_START";
			CreateTrigger(headStartTag, true, false);
			TriggerCondition_Timer(nStartDelay);
			TriggerEffect_FireEvent(campSpawnTriggerID);
		}

		// Progress to the next subCamp iterator
		m_CurrentCampIndex++;
		return campSpawnTriggerID;
	}

	public override void Main()
	{
		UtilsGT_PreInit();
		SetStatusText("", 0.01f);
		m_ScenarioFile = VariableGet("scenarioFile", m_ScenarioFile);
		// An empty scenario name aborts before any terrain or objects are built.
		if (string.IsNullOrEmpty(m_ScenarioFile)) {
			SetStatusText("Failed to load. Invalid m_ScenarioFile.", 1f);
			return;
		}

		PreInitSetup();
		GetTerrain(m_DefaultTerrain);
		InitializeFromScenario(m_ScenarioFile);

		SetSkipBeautify(true);

		var questTargetTag = "questTargets";
		var questTargetClass = new Class(questTargetTag);

		var avoidBuffer = 30f;
		var questAvoidTag = "quest target constraint";
		var questAvoidConst = new ClassDistanceConstraint(questAvoidTag, questTargetClass, avoidBuffer);

		var clusterDistance = 0f;
		// Quest targets are placed before UtilsGT_Init and PostInitSetup, so later objects added
		// to questTargetClass can avoid them.
		PlaceExternalObjects(questTargetClass, clusterDistance);

		UtilsGT_Init();

		FinishMapVisuals();
		PostInitSetup(questTargetClass);

		SetStatusText("Done.", 1f);
	}

	private void PreInitSetup()
	{

	}

	private void FinishMapVisuals()
	{

	}

	private void PostInitSetup(Class questTargetClass)
	{
		// Lock the starting techs
		UtilsCH_ForbidAllUnits(m_HumanPlayerID);
		UtilsCH_DisableAllCivTech(m_HumanPlayerID);
		m_TransportUnitType = UtilsCH_GetPlayerCivUnitBySuffix(m_HumanPlayerID, "Civ_UtilityBoat");
		var playerStartingTransport = new ObjectDef("PlayerStartTransport");
		playerStartingTransport.SetQuestTargetIndicator("Effects\\GamePlay\\Highlight\\Highlight.xml");
		playerStartingTransport.AddItem(m_TransportUnitType, 1, 0f);
		playerStartingTransport.AddToClass(questTargetClass);

		var player1Area = FindArea("Player1");
		playerStartingTransport.PlaceInArea(m_HumanPlayerID, player1Area, 1);
		var transportArmyID = CreateArmy(m_HumanPlayerID, "TRANSPORT");
		AddUnitsToArmy(m_HumanPlayerID, transportArmyID, playerStartingTransport.mID);

		// Docks
		var nMaxDocks = 8;
		// The first dock is fixed to benefit 1, the speed boost, and the fifth rolls only 2
		// (fishing plus resources). Each roll also depends on the previous dock's result through
		// m_LastBenefit, so the call order matters.
		GiveBenefit(1, nMaxDocks, transportArmyID, "96,0,333", 1, 1);
		GiveBenefit(2, nMaxDocks, transportArmyID, "184,0,540", 1, 5);
		GiveBenefit(3, nMaxDocks, transportArmyID, "239,0,330", 1, 5);
		GiveBenefit(4, nMaxDocks, transportArmyID, "426,0,526", 1, 5);
		GiveBenefit(5, nMaxDocks, transportArmyID, "528,0,377", 2, 2);
		GiveBenefit(6, nMaxDocks, transportArmyID, "294,0,220", 1, 5);
		GiveBenefit(7, nMaxDocks, transportArmyID, "92,0,202", 1, 5);
		GiveBenefit(8, nMaxDocks, transportArmyID, "291,0,97", 1, 5);

		// Setup enemy ranged types
		m_Age2RangedUnitType = UtilsCH_GetCivUnitBuiltBy_ARC01(m_EnemyPlayerID, 2, 2);
		m_Age4RangedUnitType = UtilsCH_GetCivUnitBuiltBy_ARC01(m_EnemyPlayerID, 4, 4);
		m_GuardTowerUnitType = UtilsCH_GetPlayerCivUnitBySuffix(m_EnemyPlayerID, "Bldg_GuardTower");
		UtilsCT_ModifyUnitRange(m_EnemyPlayerID, m_Age2RangedUnitType, 8);
		UtilsCT_ModifyUnitRange(m_EnemyPlayerID, m_Age4RangedUnitType, 8);
		// The ballista speed is changed even though only the field value names its type; it is
		// never looked up per civ.
		UtilsCT_ModifyUnitSpeed(m_EnemyPlayerID, m_BallistaUnitType, -3);
		UtilsCT_ModifyUnitDPSVsShips(m_EnemyPlayerID, m_GuardTowerUnitType, -2, false);

		// Setup the first set of enemies
		CreateTrigger("OBSTACLE_MANAGER", true, true);
		// The 50% maze patrol and the wall branches set quest vars in the current trigger:
		// OBSTACLE_MANAGER, or the maze patrol's spawn trigger once that is made. Both run at the
		// start. The vars appear to signal which prebuilt obstacles to remove.
		if (RandInt(1, 100) <= 50) {
			TriggerEffect_QuestVarSet("DELETE_MAZE_PATROL", 1);
			SetupEnemySpawn("479,0,303", "446,0,283", "413,0,271", "465,0,351", "430,0,338", "398,0,315", false);
		}

		// Create the wall-blockers
		var nChance = RandInt(1, 5);
		// nChance is 1..5, so the branches fall out as: 1–2 (40%) wall blockers, 3 (20%) forced
		// ballistas with walls removed, and 4–5 split evenly between the ballista route and the
		// archer route.
		if (nChance < 3) {
			TriggerEffect_QuestVarSet("DELETE_MAZE_WALLS", 1);

			// Setup some blockers around the mine sites
			var player2Area = FindArea("Player2");
			var wallBlockerClass = new Class("spawnClass");
			var wallBlockerEdgeConst = new EdgeDistanceConstraint("CONSTRAIN_MAZE_EDGE", player2Area, 10f);
			var wallBlockerClassConst = new ClassDistanceConstraint("CONSTRAIN_MAZE_CLASS", wallBlockerClass, 20f);
			for(var i = 0; i <= 12; i++) {
				var randMaxAge = RandInt(1, 4);
				// The highest age asked for and the unit count always add up to 6. A roll of 1..4
				// therefore yields between 5 and 2 units per group, and the loop places 13 groups.
				var randUnitCount = 6 - randMaxAge;
				var randUnitType = UtilsCH_GetCivUnitBuiltBy_INF01(m_EnemyPlayerID, 1, randMaxAge);
				var randHordeObjTag = $"OBJ_{i}";
				var randHordeObj = new ObjectDef(randHordeObjTag);
				randHordeObj.AddItem(randUnitType, randUnitCount, 5);
				randHordeObj.AddToClass(wallBlockerClass);
				randHordeObj.AddConstraint(wallBlockerEdgeConst);
				randHordeObj.AddConstraint(wallBlockerClassConst);
				randHordeObj.PlaceInArea(m_EnemyPlayerID, player2Area, 1);
			}
		} else if (nChance == 3) {
			TriggerEffect_QuestVarSet("DELETE_MAZE_WALLS", 1);
			SetupEnemySpawn("215,0,153", "172,0,155", "160,0,154", "162,0,145", "199,0,126", null, true);
		} else if (RandInt(1, 100) > 50) {
			SetupEnemySpawn("215,0,153", "172,0,155", "160,0,154", "162,0,145", "199,0,126", null, true);
		} else {
			SetupEnemySpawn("235,0,225", "190,0,223", "160,0,154", "92,0,117", "114,0,77", "156,0,39", false);
		}

		// Setup the remaining enemy spawns
		SetupEnemySpawn("69,0,372", "60,0,439", "97,0,507", "98,0,424", "109,0,464", "129,0,483", false);
		SetupEnemySpawn("260,0,482", "267,0,445", "270,0,440", "212,0,444", "191,0,398", "195,0,392", false);
		SetupEnemySpawn("315,0,346", "331,0,363", "346,0,380", "360,0,399", null, null, true);
		// This location triple is passed twice, so every branch deploys at only three distinct
		// points, some of them twice.
		SetupEnemySpawn("390,0,114", "371,0,71", "419,0,75", "390,0,114", "371,0,71", "419,0,75", false);
	}

	private void SetupEnemySpawn(string strLOC01, string strLOC02, string strLOC03, string strLOC04, string strLOC05, string strLOC06, bool bForceSiege)
	{
		// Create the dummy army we use to deploy units
		var armyTag = $"_ARMY_{m_CurrentSpawnGroup}";
		var armyID = CreateArmy(m_EnemyPlayerID, armyTag);

		// Decide how many deploy locations we want
		var nTotalDeployPoints = 1;

		// What kind of unit are we deploying?
		string unitType = null;

		// Are we creating the units directly instead of deploying them?
		var bUseMulti = false;

		// Populate the list of deployment locations
		var lLocData = new List<string>();

		// What unit type to use, and how many deployment locations
		if (bForceSiege) {
			unitType = m_BallistaUnitType;
			// Null locations are still added to the list. Callers pass null for some slots, so
			// those tags reach the deploy effects as null.
			lLocData.Add(strLOC01);
			lLocData.Add(strLOC02);
			lLocData.Add(strLOC03);
			lLocData.Add(strLOC04);
			lLocData.Add(strLOC05);
			lLocData.Add(strLOC06);
		} else if (RandInt(1, 100) > 65 && m_CurrentSpawnGroup > 1003) {
			bUseMulti = true;
			unitType = m_GuardTowerUnitType;

			// Evenly-spread locations for GT
			if (RandInt(1, 100) > 50) {
				lLocData.Add(strLOC01);
				lLocData.Add(strLOC03);
				lLocData.Add(strLOC05);
			} else {
				lLocData.Add(strLOC02);
				lLocData.Add(strLOC04);
				lLocData.Add(strLOC06);
			}
		} else if (RandInt(1, 100) > 65) {
			unitType = m_BallistaUnitType;

			if(RandInt(1, 100) > 50) {
				lLocData.Add(strLOC01);
				lLocData.Add(strLOC02);
				lLocData.Add(strLOC03);
			} else {
				lLocData.Add(strLOC04);
				lLocData.Add(strLOC05);
				lLocData.Add(strLOC06);
			}
		} else if (RandInt(1, 100) > 65) {
			unitType = m_Age4RangedUnitType;
			lLocData.Add(strLOC01);
			lLocData.Add(strLOC02);
			lLocData.Add(strLOC03);
			lLocData.Add(strLOC04);
			lLocData.Add(strLOC05);
			lLocData.Add(strLOC06);
		} else {
			unitType = m_Age2RangedUnitType;

			if (RandInt(1, 100) > 50) {
				// The deploy count applies to each location listed. Two points across six
				// locations sends 12 archers, and three points across four locations sends 12 as
				// well.
				nTotalDeployPoints = 2;
				lLocData.Add(strLOC01);
				lLocData.Add(strLOC02);
				lLocData.Add(strLOC03);
				lLocData.Add(strLOC04);
				lLocData.Add(strLOC05);
				lLocData.Add(strLOC06);
			} else {
				nTotalDeployPoints = 3;
				if (RandInt(1, 100) > 50) {
					lLocData.Add(strLOC01);
					lLocData.Add(strLOC02);
					lLocData.Add(strLOC03);
					lLocData.Add(strLOC04);
				} else {
					lLocData.Add(strLOC03);
					lLocData.Add(strLOC04);
					lLocData.Add(strLOC05);
					lLocData.Add(strLOC06);
				}
			}
		}

		var triggerTag = $"ENEMY_SPAWN_{m_CurrentSpawnGroup}";
		CreateTrigger(triggerTag, true, true);
		foreach(var locTag in lLocData) {
			if (bUseMulti) {
				// Towers are created directly rather than deployed from the army, so they don't
				// depend on the deploy-army path.
				TriggerEffect_UnitCreateMulti(m_EnemyPlayerID, unitType, locTag, nTotalDeployPoints, 0);
			} else {
				TriggerEffect_ArmyDeploy(m_EnemyPlayerID, armyID, unitType, locTag, nTotalDeployPoints, "true");
			}
		}

		m_CurrentSpawnGroup++;
	}

	private void GiveBenefit(int nDockIndex, int nMaxDocks, int nTransportArmyID, string strSpawnLoc, int nMinBenefit, int nMaxBenefit) {
		var nBenefit = RandInt(nMinBenefit, nMaxBenefit);
		// If the roll repeats the previous dock's benefit it is bumped by one, wrapping to the
		// minimum past the maximum. For example, a range of 1..5 with a last benefit of 5 and a
		// roll of 5 gives 1. When the range is a single value the wrap lands on the same value, so
		// a repeat is still possible.
		if (m_LastBenefit > 0 && m_LastBenefit == nBenefit) {
			nBenefit++;
			if (nBenefit > nMaxBenefit) {
				nBenefit = nMinBenefit;
			}
		}
		Info($"GiveBenefit: m_LastBenefit[{m_LastBenefit}] nBenefit: [{nBenefit}]");

		string randShipType = null;
		string strShipAmount = null;
		// Benefit map: 5 gives three siege units, 4 gives warships, 3 gives two warships, 2 gives
		// 300 of the second resource plus three fishing boats, and 1 gives a transport speed
		// boost. Values outside 1..5 give nothing but are still stored as the last benefit.
		if (nBenefit > 4) {
			strShipAmount = "3";
			randShipType = UtilsCH_GetCivUnitBuiltBy_SIE01(m_HumanPlayerID, 3, 3);
			Setup_GiveUnit(randShipType, strShipAmount, nDockIndex, nMaxDocks, strSpawnLoc);
		} else if (nBenefit > 3) {
			// Send over warships
			strShipAmount = "1";
			randShipType = UtilsCH_GetCivUnitBuiltBy_NAV01(m_HumanPlayerID, 4, 4);

			// If we brought the Expedition
			if (UtilsCH_IsCivMatching(m_HumanPlayerID, 2)) {
				strShipAmount = "4";
			}

			Setup_GiveUnit(randShipType, strShipAmount, nDockIndex, nMaxDocks, strSpawnLoc);
		} else if (nBenefit > 2) {
			// Send over warships
			strShipAmount = "2";
			randShipType = UtilsCH_GetCivUnitBuiltBy_NAV01(m_HumanPlayerID, 2, 2);
			Setup_GiveUnit(randShipType, strShipAmount, nDockIndex, nMaxDocks, strSpawnLoc);
		} else if (nBenefit > 1) {
			// The resource grant lives in its own trigger, which is switched off here so it only
			// fires when the dock's deploy trigger fires it. Left active, it would pay out at game
			// start.
			var grantTriggerID = UtilsCT_GrantResources(m_HumanPlayerID, 0f, 300f, 0f, 0f, 0f);
			SwitchToTrigger(grantTriggerID);
			SetTriggerActive(false);

			strShipAmount = "3";
			randShipType = UtilsCH_GetPlayerCivUnitBySuffix(m_HumanPlayerID, "Civ_FishingBoat");
			// Setup_GiveUnit returns the deploy trigger's ID. Switching back to it makes the
			// following FireEvent an effect of that trigger, so resources arrive together with the
			// fishing boats.
			SwitchToTrigger(Setup_GiveUnit(randShipType, strShipAmount, nDockIndex, nMaxDocks, strSpawnLoc));
			TriggerEffect_FireEvent(grantTriggerID);
		} else if (nBenefit > 0) {
			Setup_SpeedBoost(m_TransportUnitType, nTransportArmyID, nDockIndex, nMaxDocks, 6);
		}

		// Store this benefit
		m_LastBenefit = nBenefit;
	}

	private void Setup_SpeedBoost(string strUnitType, int nTransportArmyID, int nDockIndex, int nMaxDocks, float nBoostValue)
	{
		var dockConversionTag = $"DOCK_{nDockIndex}_CONVERTED";
		var boatSpeedDownTriggerTag = $"DEBOOST_DOCK_{nDockIndex}";
		var boatSpeedDownTriggerID = CreateTrigger(boatSpeedDownTriggerTag, false, true, false, 4, false, false);
			// This runs once the dock's quest var reaches 2, which another dock's boost trigger
			// sets. Claiming a different dock therefore reverses this dock's speed gain.
			TriggerCondition_QuestVarCheck(dockConversionTag, "==", 2);

		TriggerEffect_ModifyProtounit(m_HumanPlayerID, strUnitType, ModifyProtoUnitFields.Speed, -nBoostValue);

		var boatSpeedUpTriggerTag = $"BOOST_DOCK_{nDockIndex}";
		CreateTrigger(boatSpeedUpTriggerTag, true, true, false, 4, false, false);
			TriggerEffect_ModifyProtounit(m_HumanPlayerID, strUnitType, ModifyProtoUnitFields.Speed, nBoostValue);
			TriggerEffect_ArmyFlash(m_HumanPlayerID, nTransportArmyID, 5f);
			// This arms the matching debuff trigger in advance, so it can react once another dock
			// later sets this dock's var to 2.
			TriggerEffect_FireEvent(boatSpeedDownTriggerID);

		// This condition and the loop below attach to the boost trigger, because CreateTrigger
		// makes the newest trigger current. Claiming this dock (var 1) marks every other dock as
		// 2, which disables their rewards and fires their debuff/convert triggers.
		TriggerCondition_QuestVarCheck(dockConversionTag, "==", 1);
		for(var i = 1; i <= nMaxDocks; i++) {
			if (i != nDockIndex) {
				var dockVarTag = $"DOCK_{i}_CONVERTED";
				TriggerEffect_QuestVarSet(dockVarTag, 2);
			}
		}
	}

	private int Setup_GiveUnit(string strUnitType, string strUnitCount, int nDockIndex, int nMaxDocks, string strSpawnLoc)
	{
		var dockConversionTag = $"DOCK_{nDockIndex}_CONVERTED";
		var deployArmyTag = $"ARMY_{nDockIndex}_{strUnitType}";
		var deployArmyID = CreateArmy(m_HumanPlayerID, deployArmyTag);

		// First trigger converts the deployed army
		var deboostTriggerID = CreateTrigger($"DEBOOST_DOCK_{nDockIndex}", false, true, false, 4, false, false);
			// When another dock is claimed, any units already deployed from this dock are handed
			// to the ally player. The tag is shared with Setup_SpeedBoost on purpose: each dock
			// uses only one of the two helpers.
			TriggerCondition_QuestVarCheck(dockConversionTag, "==", 2);
		   TriggerEffect_ArmyConvert(m_HumanPlayerID, deployArmyID, m_AllyPlayerID);

		// Second trigger actually deploys the units
		var boostTriggerID = CreateTrigger($"BOOST_DOCK_{nDockIndex}", true, true, false, 4, false, false);
		    // The count travels as a string and is parsed with the invariant culture, so only
		    // plain integer text such as "3" is valid. Anything else throws while the map is being
		    // built.
		    TriggerEffect_ArmyDeploy(m_HumanPlayerID, deployArmyID, strUnitType, strSpawnLoc, int.Parse(strUnitCount, CultureInfo.InvariantCulture), "true");
			TriggerEffect_FireEvent(deboostTriggerID);

		// This is the same exclusive-claim pattern as the speed boost. Only the first dock whose
		// var becomes 1 pays out, because all the others are switched to 2.
		TriggerCondition_QuestVarCheck(dockConversionTag, "==", 1);
		for(var i = 1; i <= nMaxDocks; i++) {
			if (i != nDockIndex) {
				var dockVarTag = $"DOCK_{i}_CONVERTED";
				TriggerEffect_QuestVarSet(dockVarTag, 2);
			}
		}
		return boostTriggerID;
	}

	public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
	public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();
	private Class playerGroupingClass = new Class("player Grouping");
	private string m_PopupTextResourceBonus = "{61954}";
	private int m_CurrentCTTriggerIndex = 1001;
	private int m_CurrentCHTriggerIndex = 1001;
	private int m_TechStatusActive = 2;
	private int m_TechStatusObtainable = 1;
	private int[] m_TechData_Start = new int[] { 74, 113, 780, 833, 1916, 1420, 1576, 2364 };
	private int[,] m_TechData_Age = new int[,] { { 0, 1, 2 }, { 110, 111, 112 }, { 773, 774, 775 }, { 830, 831, 832 }, { 1917, 1918, 1919 }, { 1483, 1418, 1419 }, { 1573, 1574, 1575 }, { 2365, 2366, 2367 } };
	private int[,] m_TechData_ChampionAge = new int[,] { { 0, 1498, 1179 }, { 110, 111, 112 }, { 1777, 1499, 1181 }, { 1757, 1500, 1180 }, { 1917, 1992, 1993 }, { 1483, 1501, 1505 }, { 1744, 1646, 1648 }, { 2365, 2467, 2468 } };
	private int[,] m_TechData_DummyAge = new int[,] { { -1, -1, -1 }, { 442, 443, 444 }, { -1, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 }, { 1484, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 } };
	private int _gtCurrentTrackingIndex = 1001;
	private readonly int _gtLevelsPerTier = 5;
	private readonly int _gtMaxPlayerLevel = 40;
	private readonly float[] _gtNuggetHp = new float[] { 150f, 180f, 225f, 450f, 700f };
	private readonly float[] _gtNuggetMeleeDps = new float[] { 0.18f, 0.18f, 0.27f, 0.55f, 0.7f };
	private readonly float[] _gtNuggetRangedDps = new float[] { 0.15f, 0.15f, 0.27f, 0.55f, 0.7f };
	private readonly string _gtPlayerTier = "GT_PlayerTier";
	private readonly int _gtStartingPlayerLevel = 20;
	private int m_CurrentCampIndex = 1001;
	private int m_CurrentGroupIndex = 1001;
	private int m_CurrentForceCompleteIndex = 1;
	private int m_CurrentObjectIndex = 1;
	private int m_CurrentAreaIndex = 1;
	private int m_MaxPopAllowed = 180;
	private int m_HumanPlayerID = 1;
	private int m_EnemyPlayerID = 2;
	private int m_AllyPlayerID = 3;
	private int m_LastBenefit = -1;
	private int m_CurrentSpawnGroup = 1001;
	private string m_DefaultTerrain = "Greek Coast";
	private string m_BallistaUnitType = "Gr_Sie_Ballista";
}
