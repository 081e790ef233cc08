/// <summary>
/// What AdManager asks of every ad network.
/// </summary>
public interface AdInterface
{
    bool showBanner { get; set; }
    bool showInterstitial { get; set; }
    bool isInterstitialLoaded { get; }
}
