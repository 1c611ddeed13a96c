/**
 *  BtlCamカメラモーション名
 */
public class CBtlCamMotionName
{
	//共有btlカメラモーション名
	public static string[] s_btl_cam_motion_name_tbl = new string[] {
		"camera_explode_shake",		//0爆発カメラ震動
		"camera_full_broken",		//1被弾カメラ震動大
		"camera_half_broken",		//2被弾カメラ震動小
		"camera_shake",				//3フルオート時の震動
	};
}
