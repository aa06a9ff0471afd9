using System;

public partial class RMScript : RandomMap {
	private int _gtHumanPlayerTier;

	// The human player's tier: the level held within the tracked range, _gtLevelsPerTier levels a
	// tier, one tier for each entry of the _gtNugget arrays.
	private void UtilsGT_PreInit()
	{
		if (_gtPreInitComplete) {
			return;
		}
		var level = Math.Clamp(GetPlayerLevel(m_HumanPlayerID), _gtStartingPlayerLevel, _gtMaxPlayerLevel);
		_gtHumanPlayerTier = (level - _gtStartingPlayerLevel) / _gtLevelsPerTier;
		_gtPreInitComplete = true;
	}

	private void UtilsGT_Init()
	{
		if (_gtInitComplete) {
			return;
		}
		CreateTrigger($"UtilsGT_TRIGGER_{_gtCurrentTrackingIndex}", true, true);
		_gtCurrentTrackingIndex++;
		TriggerEffect_QuestVarSet(_gtPlayerTier, _gtHumanPlayerTier);
		_gtInitComplete = true;
	}
}
