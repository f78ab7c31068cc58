/// <summary>
/// Values 0 to 3; their order doesn't follow icon size.
/// </summary>
public enum AN_PlusBtnSize
{
	SIZE_SMALL = 0, //	smaller icon with no text.
	SIZE_MEDIUM = 1, //	smaller icon with text.
	SIZE_TALL = 2, //	larger icon with text.
	SIZE_STANDARD = 3 //	standard icon with text.
}
