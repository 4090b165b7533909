/// <summary>
/// The ad SDK a build is made for. OPPO comes first: it is the value kept off Android.
/// </summary>
public enum AdSdkType {
    OPPO, ERSANSAN
}
