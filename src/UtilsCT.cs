// Each helper makes one active, run-immediately trigger that holds its effect, and returns its ID.
public partial class RMScript : RandomMap {
	private int UtilsCT_ModifyUnitRange(int playerID, string strUnitType, float nValue)
	{
		return UtilsCT_ModifyProtounit(playerID, strUnitType, ModifyProtoUnitFields.Range, nValue);
	}

	private int UtilsCT_ModifyUnitSpeed(int playerID, string strUnitType, float nValue)
	{
		return UtilsCT_ModifyProtounit(playerID, strUnitType, ModifyProtoUnitFields.Speed, nValue);
	}

	// bMelee picks the melee attack, otherwise the ranged one.
	private int UtilsCT_ModifyUnitDPSVsShips(int playerID, string strUnitType, float nValue, bool bMelee)
	{
		return UtilsCT_ModifyProtounit(playerID, strUnitType, bMelee ? ModifyProtoUnitFields.MeleeDPSVsShips : ModifyProtoUnitFields.RangedDPSVsShips, nValue);
	}

	private int UtilsCT_ModifyProtounit(int playerID, string strUnitType, ModifyProtoUnitFields field, float nValue)
	{
		// The trigger is created before the effect so the effect lands on it; returning its ID
		// lets callers switch to or fire that trigger later.
		var triggerID = UtilsCT_CreateTrigger();
		TriggerEffect_ModifyProtounit(playerID, strUnitType, field, nValue);
		return triggerID;
	}

	private int UtilsCT_GrantResources(int playerID, float nAmount1, float nAmount2, float nAmount3, float nAmount4, float nAmount5)
	{
		var triggerID = UtilsCT_CreateTrigger();
		TriggerEffect_GrantResources(playerID, nAmount1, nAmount2, nAmount3, nAmount4, nAmount5);
		return triggerID;
	}

	private int UtilsCT_CreateTrigger()
	{
		// Uses its own counter, separate from UtilsCH's, and the different name prefix keeps the
		// two helpers' trigger names apart.
		var triggerID = CreateTrigger($"UtilsCT_TRIGGER_{m_CurrentCTTriggerIndex}", true, true);
		m_CurrentCTTriggerIndex++;
		return triggerID;
	}
}
