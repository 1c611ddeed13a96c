/// <summary>
/// Phase numbers the intro phase classes report; each equals its TutorialIntroDef value, so the
/// manager's "number + 1" lands on the next intro phase.
/// </summary>
public enum TutorialPhaseNumber
{
	DataTransfer		= (int)TutorialIntroDef.DataTransferConfirmation,
	TutorialDownload	= (int)TutorialIntroDef.TutorialDownload,
	Drama_1_1a			= (int)TutorialIntroDef.Drama_1_1a,
	Drama_1_1b			= (int)TutorialIntroDef.Drama_1_1b,
	Map1				= (int)TutorialIntroDef.MAP_1,
	Drama_1_2a			= (int)TutorialIntroDef.Drama_1_2a,
	Drama_1_2b			= (int)TutorialIntroDef.Drama_1_2b,
	Map2				= (int)TutorialIntroDef.MAP_2,
	Opening				= (int)TutorialIntroDef.OpMovie,
	InputName			= (int)TutorialIntroDef.InputName,
	FirstDownload		= (int)TutorialIntroDef.WaitDownload,
	GameSummary			= (int)TutorialIntroDef.GameSummary,
}
