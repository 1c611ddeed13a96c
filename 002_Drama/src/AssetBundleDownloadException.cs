/// <summary>
/// A failed content download. FILEIO means the device could not store the file; the others may be
/// retried.
/// </summary>
public class AssetBundleDownloadException : System.Exception
{
	public enum ERRORCODE
	{
		NETWORK,
		TIMEOUT,
		FILEIO,
	}

	public ERRORCODE errorCode;
	public bool retry = false;

	public AssetBundleDownloadException(string message, ERRORCODE code)
		: base(message)
	{
		errorCode = code;
	}
}
