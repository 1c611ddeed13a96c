/// <summary>
/// Table record of one voice line, found by voice set and HERO_VOICE_ID (VoiceData.txt).
/// </summary>
public class VoiceData : PairIdRecord
{
	public string sound_name;	// cue played with SeManager.PlaySE
}
