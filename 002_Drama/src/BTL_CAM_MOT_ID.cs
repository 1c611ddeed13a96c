/// <summary>
/// Camera motion; the value indexes CBtlCamMotionName.s_btl_cam_motion_name_tbl, NONE is -1.
/// </summary>
public enum BTL_CAM_MOT_ID
{
	NONE = -1,
	CAMERA_EXPLODE_SHAKE = 0,
	CAMERA_FULL_BROKEN = 1,
	CAMERA_HALF_BROKEN = 2,
	CAMERA_SHAKE = 3,
}
