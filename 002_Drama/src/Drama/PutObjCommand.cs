/*
 * Parses an object row whose column 2 holds a texture name; LoadRequierment reads TexName through
 * ITextureObjectRequier and queues OBJ_PATH + name + ".png", skipping the null that "-1" produces.
 */
namespace Drama
{
	/// <summary>
	/// オブジェクト表示用コマンド
	/// </summary>
	public class PutObjCommand : ITextureObjectRequier
	{
		#region ICommand プロパティ
		public COMMAND CmdType
		{
			get
			{
				return COMMAND.PUT_OBJ;
			}
		}
		
		public ASSET AssetRequierment
		{
			get
			{
				return ASSET.TEX_OBJ;
			}
		}
		#endregion
		#region ICommand メソッド
		/// <summary>
		/// データスプレッドをパース 
		/// </summary>
		/// <param name="datas">データスプレッド</param>
		public void Parse(string[] datas)
		{
			Branch = datas[0];
			int i = 1;
			TexName = datas[++i];
			// -1 だったら TexName を nullにしておく
			if (TexName == "-1")
			{
				TexName = null;
			}
		}
		#endregion
		

		public string Branch
		{
			get;
			private set;
		}
		public string TexName
		{
			get;
			private set;
		}
	}
}
