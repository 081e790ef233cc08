/// <summary>
/// Shape of the verification JSON: errcode 0 means success, and data carries status and pi.
/// </summary>
public class ResponseInfo
{
    public int errcode { set; get; }
    public string errmsg { set; get; }
    public Data data { get; set; }
}

public class Data
{
    public int status { set; get; }
    public string pi { set; get; }
}
