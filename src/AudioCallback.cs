/// <summary>
/// Delegate called with the SoundType, either Sound or Music, that an event concerns.
/// </summary>
public delegate void AudioCallBack(SoundType soundType);
