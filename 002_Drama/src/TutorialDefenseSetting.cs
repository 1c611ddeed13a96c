/*
 * Defense-setting phase for the sim_11 drama. Command "s106" starts the guided taps of
 * TutorialDefenseSetting_1, "s107" runs TutorialDefenseSetting_2, and any other command warns.
 * Update drives the active step each frame before the base update.
 */
using Downloader;

public class TutorialDefenseSetting : TutorialPhaseSequenceBase
{
	private TutorialDefenseSettingBase m_current;

    protected override string DramaFilePath
    {
        get { return "Tutorial/ingame/sim_11"; }
    }
    public override int PhaseNumber
    {
        get { return (int)TutorialIngameCommonPhaseDef.DEFENSE_SETTING; }
    }
    public override TutorialType TutorialType
    {
        get { return TutorialType.Ingame; }
    }

	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
			case	"s107":	m_current	= new TutorialDefenseSetting_2();	break;
			case	"s106":	m_current	= new TutorialDefenseSetting_1();	break;
			default:		TutorialCommandWarning(param);					break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// With no active step, for example after an unknown command, the command is never reported
		// done.
		if (m_current == null)
			return	false;

		var	result	= m_current.IsTutorialCommandDone();
		// Clearing the step after it finishes means a later command starts fresh.
		if (result)
			m_current	= null;
		return	result;
	}

	public override void Update()
	{
		if (m_current != null)
			m_current.Update();

		base.Update();
	}
}
