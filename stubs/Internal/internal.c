/* Stand-in for the BU ad SDK's native iOS bridge (the __Internal symbols AdBUManager imports): requests load, shows print and leave the next ad ready, a played rewarded video calls back through UnitySendMessage. */
#include <stdio.h>

typedef void (*SendMessageFn)(const char *obj, const char *method, const char *msg);

static SendMessageFn sendMessage;
static int banner, interstitial, fullscreenVideo, rewardedVideo;

static void say(const char *what, const char *id)
{
    printf("BU %s%s%s\n", what, id ? ": " : "", id ? id : "");
    fflush(stdout);
}

static int load(const char *what, const char *id)
{
    int ok = id && *id;
    say(ok ? what : "request failed, no id", ok ? id : NULL);
    return ok;
}

/* The SDK has the next ad ready after a show, so a loaded ad stays loaded. */
static void show(int *loaded, const char *what)
{
    say(*loaded ? what : "nothing loaded to show", NULL);
}

void SetUnitySendMessage(SendMessageFn cb) { sendMessage = cb; }

void _initAD(const char *appID) { say("init", appID); }
void _requestBanner(const char *bannerID) { banner = load("banner loaded", bannerID); }
void _requesInterstitial(const char *interstitialID) { interstitial = load("interstitial loaded", interstitialID); }
void _showSplash(const char *splashID) { say("splash shown", splashID); }
void _requesFullScreenVideoAD(const char *fullscreenVideoID) { fullscreenVideo = load("fullscreen video loaded", fullscreenVideoID); }
void _requesRewardedVideoAd(const char *rewardedVideoID) { rewardedVideo = load("rewarded video loaded", rewardedVideoID); }

void _showBanner(void) { say(banner ? "banner shown" : "no banner loaded", NULL); }
void _hideBanner(void) { say("banner hidden", NULL); }
void _showInterstitial(void) { show(&interstitial, "interstitial shown"); }
void _showFullscreenVideoAd(void) { show(&fullscreenVideo, "fullscreen video shown"); }

void _showRewardedVideoAd(void)
{
    int played = rewardedVideo;
    show(&rewardedVideo, "rewarded video played");
    if (played && sendMessage)
        sendMessage("AdBUManager", "InterstitialFinish", "");
}

int _isRewardVideoLoaded(void) { return rewardedVideo; }

void _buildNativeAD(const char *nativeID) { say("native ad built", nativeID); }

void _showNativeAD(float centerXOfScreenScale, float centerYOfScreenScale, float widthOfScreenScale, float heightOfScreenScale)
{
    printf("BU native ad shown: center (%g, %g) size (%g, %g)\n", centerXOfScreenScale, centerYOfScreenScale, widthOfScreenScale, heightOfScreenScale);
    fflush(stdout);
}

void _hideNativeAD(void) { say("native ad hidden", NULL); }
