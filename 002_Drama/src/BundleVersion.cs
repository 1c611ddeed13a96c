  /*
   * Declares BundleVersion as a singleton type with no members of its own.
   */
  using JsonData = Valletor.Misc.SimpleJson.JsonObject;


  public class BundleVersion : SingletonBase<BundleVersion>
  {

  }
