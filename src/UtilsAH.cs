public partial class RMScript : RandomMap {
	// Places the grouping for the player at x, z in meters.
	private void UtilsAH_AddGrouping(int playerID, string strGrouping, float x, float z, string strTrackingTag, int nIndex, bool bRotate)
	{
		var grouping = new Grouping($"{strTrackingTag}{nIndex}_GROUPING", strGrouping);
		grouping.SetRotateUnitOrientations(bRotate);
		grouping.PlaceAtLoc(playerID, XMetersToFraction(x), ZMetersToFraction(z), 1);
	}
}
