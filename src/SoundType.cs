/// <summary>
/// Two audio channels, Sound and Music, that are passed to AudioCallBack.
/// </summary>
public enum SoundType
{
	Sound,
	Music
}
