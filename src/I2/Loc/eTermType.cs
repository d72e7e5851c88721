namespace I2.Loc;

/// <summary>
/// Text is 0 and is the default. Append new kinds at the end to keep stored values valid.
/// </summary>
public enum eTermType
{
	Text,
	Font,
	Texture,
	AudioClip,
	GameObject,
	Sprite,
	Material,
	Child,
	Mesh,
	Object,
	VideoClip
}
