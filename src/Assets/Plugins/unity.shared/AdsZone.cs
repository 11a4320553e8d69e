/// <summary>
/// Value set for ads; none is the first member and the default.
/// </summary>
public enum AdsZone {
    none,
    video,
    rewardedVideo
}
