/// <summary>
/// Table record of one battle camera mode (BtlCameraData.txt, id = BTL_CAMERA); BtlCamera also
/// keeps working copies.
/// </summary>
[System.Serializable]
public class BtlCameraData : BinaryData
{
	public float angle_x;
	public float angle_y;
	public float angle_z;
	public float dist;	// distance behind the looked-at point
	public float size;	// orthographic size
	public float max_size;
	public float min_size;
	public int update_min_max_size;	// 1: the mode replaces the zoom limits
	public float width;	// offset across the screen
	public float height;	// offset up the screen
	public float depth;
	public float rate;	// share of the gap closed per frame
	public int time;	// frames before next_id follows, 0 = stays
	public BTL_CAMERA next_id;
	public BTL_CAM_MOT_ID[] cam_mot_id = new BTL_CAM_MOT_ID[0];	// camera motions played in turn; BtlDef.CAM_MOT_COUNT_MAX long
	public CAMERA_OFF_TYPE off_type;	// player offsets the mode drops
	public CAMERA_TARGET_TYPE target_type;	// point followed
	public float offset_width;
	public float offset_height;
	public int lock_flag;	// 1: the player cannot drag the camera

	/// <summary>
	/// Copies every value of src; the motion list is copied, not shared.
	/// </summary>
	public void Copy(BtlCameraData src)
	{
		key = src.key;
		angle_x = src.angle_x; angle_y = src.angle_y; angle_z = src.angle_z;
		dist = src.dist; size = src.size; max_size = src.max_size; min_size = src.min_size;
		update_min_max_size = src.update_min_max_size;
		width = src.width; height = src.height; depth = src.depth;
		rate = src.rate; time = src.time; next_id = src.next_id;
		cam_mot_id = new BTL_CAM_MOT_ID[BtlDef.CAM_MOT_COUNT_MAX];
		for (int i = 0; i < cam_mot_id.Length; ++i)
		{
			cam_mot_id[i] = (src.cam_mot_id != null && i < src.cam_mot_id.Length) ? src.cam_mot_id[i] : BTL_CAM_MOT_ID.NONE;
		}
		off_type = src.off_type; target_type = src.target_type;
		offset_width = src.offset_width; offset_height = src.offset_height;
		lock_flag = src.lock_flag;
	}
}
