/// <summary>
/// バージョン情報を含んだクラス
/// </summary>
public class BuildTime
{
  public const string ANDROID_ID = "com.dorbetor.valletor.android";
  public const string AF_IOS_ID = "YOUR_APPSFLYER_IOS_APP_ID";
  public const string AF_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

  public const string DDNA_APP_KEY = "UNKNOWN_DDNA_APP_KEY";

  /// <summary>
  /// Build metadata are static readonly rather than const, so code in other assemblies reads them
  /// at run time. BundleInfo returns BUILD_REVISION and BUILD_BRANCH from here.
  /// </summary>
  public static readonly string BUILD_TIME = @"04/02/16 14:29:29";
  public static readonly string BUILD_VERSION = @"1.0.204";
  public static readonly string BUILD_REVISION = @"91";
  public static readonly string BUILD_BRANCH = @"origin/release-1.0.204";

  public const string DDNA_ENGAGE_URL = "http://engage.analytics.example";
  public const string DDNA_COLLECT_URL = "http://collect.analytics.example/collect/api";
}
