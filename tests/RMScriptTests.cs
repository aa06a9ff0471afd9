/*
 * Runs the script through Program.Run with fixed seeds and checks what it recorded: status text,
 * placements and their ToString lines, and triggers with their effect strings. Most tests use the
 * example scenario unchanged. The level theory writes a changed copy to a temporary file first.
 * The unit-pick test runs thirty seeds to cover the random choices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// Each test runs the script through the host's part, as `dotnet run` does. The tests stay in one
// class, so they run one at a time: the stand-in's objects report to the map being built.
public class RMScriptTests
{
	/// <summary>
	/// example.xml is read from the test output folder, so the build must copy it there.
	/// </summary>
	private static readonly string ExampleScenario = Path.Combine(AppContext.BaseDirectory, "example.xml");

	private static Trigger TriggerNamed(RMScript script, string name)
	{
		// Single throws when the name is missing or appears more than once, so a bare call is
		// itself an assertion.
		return script.Triggers.Single(trigger => trigger.Name == name);
	}

	[Fact]
	public void ExampleScenarioIsDoneWithTheTransportAndEightDocks()
	{
		var script = Program.Run(ExampleScenario, 1);

		Assert.Equal("Done.", script.StatusText);
		var transport = script.Placements.Single(placement => placement.Name == "PlayerStartTransport");
		Assert.Equal(("Gr_Civ_UtilityBoat x1 with quest indicator", 1, "Player1"), (transport.Contents, transport.Player, transport.Area));
		for (var dock = 1; dock <= 8; dock++) {
			// The result is unused; the check is that exactly one trigger carries each dock's
			// name.
			TriggerNamed(script, $"BOOST_DOCK_{dock}");
		}
	}

	[Fact]
	public void EmptyScenarioNameFailsBeforeAnythingIsBuilt()
	{
		// An empty name seats no players and still calls Main, which must stop at its status
		// message.
		var script = Program.Run("", 1);

		Assert.Equal("Failed to load. Invalid m_ScenarioFile.", script.StatusText);
		Assert.Empty(script.Placements);
		Assert.Empty(script.Triggers);
	}

	[Fact]
	public void ExternalObjectsArePlacedWithTheirTeamAreaCountAndCentring()
	{
		var placed = Program.Run(ExampleScenario, 1).Placements.Select(placement => placement.ToString()).ToList();

		Assert.Contains("Relics: Gr_Misc_Relic x1 with quest indicator for player 0 in Island x3", placed);
		Assert.Contains(@"Ruins: grouping Groupings\Ruins.xml, rotation Random, units rotated for player 2 in Player2 x1", placed);
		Assert.Contains("Shrine: Gr_Misc_Shrine x1 for player 1 at the centre of Player1 x1", placed);
		Assert.DoesNotContain(placed, placement => placement.StartsWith("Lost"));
	}

	[Fact]
	public void EnemyGetsItsSpawnTriggersAndUnitChanges()
	{
		var script = Program.Run(ExampleScenario, 1);

		var effects = script.Triggers.SelectMany(trigger => trigger.Effects).ToList();
		Assert.Contains("ModifyProtounit(2, Gr_Sie_Ballista, Speed, -3)", effects);
		Assert.Contains("ModifyProtounit(2, Gr_Bldg_GuardTower, RangedDPSVsShips, -2)", effects);
		var spawns = script.Triggers.Where(trigger => trigger.Name.StartsWith("ENEMY_SPAWN_")).ToList();
		Assert.True(spawns.Count >= 4);
		// The anchored pattern requires every spawn effect to be a deploy or create call for
		// player 2.
		Assert.All(spawns.SelectMany(trigger => trigger.Effects), effect => Assert.Matches(@"^(ArmyDeploy|UnitCreateMulti)\(2, ", effect));
	}

	[Fact]
	public void DocksExcludeEachOther()
	{
		// Seed 1 rolls every benefit from 1 to 5.
		var script = Program.Run(ExampleScenario, 1);

		Assert.Equal("ModifyProtounit(1, Gr_Civ_UtilityBoat, Speed, 6)", TriggerNamed(script, "BOOST_DOCK_1").Effects[0]);
		// The debuff trigger must hold exactly this one effect.
		Assert.Equal(["ModifyProtounit(1, Gr_Civ_UtilityBoat, Speed, -6)"], TriggerNamed(script, "DEBOOST_DOCK_1").Effects);
		for (var dock = 1; dock <= 8; dock++) {
			var others = Enumerable.Range(1, 8).Where(other => other != dock).Select(other => $"QuestVarSet(DOCK_{other}_CONVERTED, 2)");
			Assert.Equal(others, TriggerNamed(script, $"BOOST_DOCK_{dock}").Effects.Where(effect => effect.StartsWith("QuestVarSet")));
		}
		// Dock 5 only fishes: its grant waits, inactive, until the dock's own trigger fires it.
		var fireGrant = TriggerNamed(script, "BOOST_DOCK_5").Effects.Last();
		// Cuts the number out of "FireEvent(n)", for example "FireEvent(42)" gives "42". It can
		// index Triggers directly because CreateTrigger uses Triggers.Count as the ID.
		var grant = script.Triggers[int.Parse(fireGrant["FireEvent(".Length..^1])];
		Assert.False(grant.Active);
		Assert.Equal(["GrantResources(1, 0, 300, 0, 0, 0)"], grant.Effects);
	}

	[Theory]
	[InlineData(25, 1)]
	[InlineData(99, 4)]
	public void PlayerTierComesFromTheLevelHeldWithinItsRange(int level, int tier)
	{
		var scenario = XDocument.Load(ExampleScenario);
		scenario.Root.Element("player").SetAttributeValue("level", level);
		var file = Path.GetTempFileName();
		// Writing a copy leaves the shared example.xml untouched for the other tests; the file is
		// deleted once Run has loaded it.
		scenario.Save(file);

		var script = Program.Run(file, 1);
		File.Delete(file);

		// The name's 1001 is the tracking counter's value when UtilsGT_Init created the trigger,
		// so changing that counter's start changes the name.
		Assert.Equal([$"QuestVarSet(GT_PlayerTier, {tier})"], TriggerNamed(script, "UtilsGT_TRIGGER_1001").Effects);
	}

	[Fact]
	public void UnitsPickedByBuildingStayWithinTheBuildingAndAgesAsked()
	{
		var infantryAges = new Dictionary<string, int> { ["Gr_Inf_Spearman"] = 1, ["Gr_Inf_Swordsman"] = 2, ["Gr_Inf_Pikeman"] = 3, ["Gr_Inf_Guardsman"] = 4 };
		// Thirty seeds collect many random picks; OBJ_ placements are the wall blockers.
		var wallBlockers = Enumerable.Range(1, 30).SelectMany(seed => Program.Run(ExampleScenario, seed).Placements).Where(placement => placement.Name.StartsWith("OBJ_")).ToList();

		Assert.NotEmpty(wallBlockers);
		foreach (var blocker in wallBlockers) {
			// A group's unit count and the highest age asked for its unit add up to 6.
			var item = blocker.Contents.Split(" x");
			// For example, a count of 2 allows infantry up to age 4.
			Assert.InRange(infantryAges[item[0]], 1, 6 - int.Parse(item[1]));
		}
		var rangeChanges = Program.Run(ExampleScenario, 1).Triggers.SelectMany(trigger => trigger.Effects).Where(effect => effect.Contains(", Range, "));
		// Equal compares sequences in order, so the Archer change must come before the Marksman's.
		Assert.Equal(["ModifyProtounit(2, Gr_Arc_Archer, Range, 8)", "ModifyProtounit(2, Gr_Arc_Marksman, Range, 8)"], rangeChanges);
	}
}
