/*
 * Kinds of term content: Text, Font, Child, or a Unity asset type.
 */
namespace I2.Loc;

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
