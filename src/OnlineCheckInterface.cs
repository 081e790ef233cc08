/// <summary>
/// Plain data holder pairing a result count with results that each carry a version string.
/// </summary>
public class OnlineCheckInterface {
    public int resultCount;
    public OnlineResult [] results;
}

public class OnlineResult {
    public string version;
}
