/// <summary>
/// Plain data holder with three public fields and no logic of its own.
/// </summary>
public class WXUserInfo
{
    public string nickname;
    public string headimgurl;
    public int sex;
}
