/// <summary>
/// Camera image formats, coded 0 for JPG and 1 for PNG.
/// </summary>
public enum AndroidCameraImageFormat
{
	JPG    =  0,
	PNG    =  1 

}
