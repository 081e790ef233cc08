/// <summary>
/// The backend's switches, as InterfaceManager reads them: levels order the networks, a switch
/// is on at 1, the *_time cool-downs are seconds, and market_reviwed_status 0 means the build is
/// under review.
/// </summary>
public class EvlanixInterface
{
    /// <summary>
    /// Every int defaults to 0 when never set. A switch left out is therefore off, and the levels
    /// all tie at 0, so they do not order anything until they are set.
    /// </summary>
    public int admob_pop_level;
    public int bu_pop_level;
    public int bu_splash_level;
    public int bu_videoad_level;
    public int button_left_pop_switch;
    public int button_unityad_pop_switch;
    public int button_vungle_pop_switch;
    public int comment_ctrl_switch;
    public int ctrl_admob_banner_switch;
    public int ctrl_admob_pop_switch;
    public int ctrl_banner_switch;
    public int ctrl_bu_banner_switch;
    public int ctrl_bu_nativead_switch;
    public int ctrl_bu_pop_switch;
    public int ctrl_bu_splash_switch;
    public int ctrl_bu_videoad_switch;
    public int ctrl_fb_banner_switch;
    public int ctrl_fb_pop_switch;
    public int ctrl_left_pop_switch;
    public int ctrl_pop_switch;
    public int ctrl_unityad_pop_switch;
    public int ctrl_unsafe_admob_pop_switch;
    public int ctrl_unsafe_fb_pop_switch;
    public int ctrl_unsafe_left_pop_switch;
    public int ctrl_unsafe_unityad_pop_switch;
    public int ctrl_unsafe_vungle_pop_switch;
    public int ctrl_vungle_pop_switch;
    public int encouraged_ad_strategy_buad_switch;
    public int encouraged_ad_strategy_unityad_switch;
    public int fb_pop_level;
    public int left_pop_level;
    public int loading_admob_pop_switch;
    public int loading_bu_pop_switch;
    public int loading_fb_pop_switch;
    public int loading_tencent_pop_switch;
    /// <summary>
    /// This also defaults to 0, so a status that is never set reads as under review rather than
    /// reviewed.
    /// </summary>
    public int market_reviwed_status;
    public int unityad_pop_level;
    public int vungle_pop_level;

    /// <summary>
    /// The cool-downs default to 0 seconds when never set.
    /// </summary>
    public float ctrl_admob_pop_time;
    public float ctrl_bu_pop_time;
    public float ctrl_bu_splash_time;
    public float ctrl_bu_videoad_time;
    public float ctrl_fb_pop_time;
    public float ctrl_unityad_pop_time;
    public float ctrl_vungle_pop_time;

    /// <summary>
    /// Every string defaults to null, not to an empty string, so a missing id or link arrives as
    /// null.
    /// </summary>
    public string comment_download_link;
    public string ctrl_admob_banner_id;
    public string ctrl_admob_pop_id;
    public string ctrl_bu_appid;
    public string ctrl_bu_banner_id;
    public string ctrl_bu_nativead_id;
    public string ctrl_bu_pop_id;
    public string ctrl_bu_rewardad_id;
    public string ctrl_bu_splash_id;
    public string ctrl_bu_videoad_id;
    public string ctrl_fb_banner_id;
    public string ctrl_fb_pop_id;
    public string ctrl_fixed_pop_id;
    public string ctrl_left_banner_id;
    public string ctrl_left_pop_id;
    public string ctrl_tencent_banner_id;
    public string ctrl_tencent_pop_id;
    public string tencent_app_key;
    public string unityad_code;
    public string vungle_code;
}
