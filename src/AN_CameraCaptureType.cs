/// <summary>
/// Selects a camera capture result: thumbnail as 0, full-size photo as 1.
/// </summary>
public enum AN_CameraCaptureType
{
	Thumbnail   =  0,
	FullSizePhoto = 1
}
