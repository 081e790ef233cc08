/// <summary>
/// The channel the build is for: overseas, or the domestic one (false) unless set.
/// </summary>
public static class ServiceConfig
{
    public static bool IsOverSea = false;
}
