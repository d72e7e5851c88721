/// <summary>
/// Sound is 0 and Music is 1. Reordering these changes any value stored as an integer.
/// </summary>
public enum SoundType
{
	Sound,
	Music
}
