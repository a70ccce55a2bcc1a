/// <summary>
/// Cue quality by CueConfigure.Color, from the plain cues (0) up to the best (3).
/// </summary>
public static class CueQualityManager
{
	public enum CueQuality
	{
		QUALITY_GREEN = 1,
		QUALITY_BLUE = 2,
		QUALITY_PURPLE = 3,
	}
}
