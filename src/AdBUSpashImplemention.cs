/*
 * Adapts the splash ad to AdInterface. Init only stores the ID, and any assignment to
 * showInterstitial, true or false, shows the splash with that ID. Banner calls are ignored and
 * loading always reports true.
 */
using UnityEngine;
public class AdBUSpashImplemention : AdInterface {

    public string _splashID;
    
    public void Init( string splashID )
    {
        _splashID = splashID;
    }

    public bool showBanner
    {
        set
        {
        }
        get
        {
            return false;
        }
    }

    public bool showInterstitial
    {
        set
        {
            AdBUManager.showSplash( _splashID );
        }
        get
        {
            return false;
        }
    }

    public bool isInterstitialLoaded
    {
        get
        {
            return true;
        }
    }
}
