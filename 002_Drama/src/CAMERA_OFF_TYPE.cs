/// <summary>
/// Which player camera offsets a camera mode drops (BtlCameraData.off_type).
/// </summary>
public enum CAMERA_OFF_TYPE
{
	NONE,
	XZ_OFF,
	SIZE_OFF,
	XZ_SIZE_OFF,
}
