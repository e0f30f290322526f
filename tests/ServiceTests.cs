/*
 * Tests of the Play Games and AdMob wrappers: sign-in arriving some frames after initialising,
 * scores and UI calls dropped when signed out or switched off, the Loginout toggle, the banner and
 * interstitial cycle, and rewarded video callbacks. The platform flags refuseSignIn and failLoads
 * force failures and are put back after each use.
 */
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Helpers;

public class ServiceTests
{
    [Fact]
    public void InitialisingPlayGamesSignsInASecondLater()
    {
        Scene scene = Started();
        GooglePlayGame play = GooglePlayGame.instance;
        bool? signedIn = null;

        play.InitializeGPGS(r => signedIn = r);
        // The callback does not run inside InitializeGPGS; the result only arrives on later
        // frames.
        Assert.Null(signedIn);
        scene.RunUntil(() => signedIn != null, "the sign-in");

        Assert.True(signedIn);
        Assert.True(play.bLogin);
        Assert.Equal("Player", play.GetNameGPGS());
        Assert.NotNull(play.GetImageGPGS());
    }

    [Fact]
    public void LeaderboardAchievementsScoresAndSignInToggle()
    {
        Scene scene = Started();
        GooglePlayGame play = GooglePlayGame.instance;
        play.SendBoardScore(10);
        // Before sign-in the score of 10 is dropped and there is no player name.
        Assert.Null(play.GetNameGPGS());

        play.ShowLeaderBoard();
        PlayGamesPlatform platform = PlayGamesPlatform.Instance;
        scene.RunUntil(() => platform.leaderboardShown == 1, "the leaderboard");
        play.ShowAchievementUI();
        play.SendBoardScore(50);
        play.useGooglePlayGame = false;
        play.SendBoardScore(60);
        play.ShowAchievementUI();
        Assert.Equal(1, platform.achievementsShown);
        play.useGooglePlayGame = true;

        play.Loginout();
        Assert.False(play.bLogin);
        play.SendBoardScore(70);
        // Of 10, 50, 60 and 70 only 50 reaches the leaderboard: the others came before sign-in,
        // with the service switched off, or after Loginout signed out.
        Assert.Equal(new long[] { 50 }, platform.scores["LEADERBOARD_ID"]);
        play.Loginout();
        scene.Frame();
        Assert.True(play.bLogin);

        PlayGamesPlatform.refuseSignIn = true;
        play.LogoutGPGS();
        // With sign-in refused, Loginout from the signed-out state leaves the player signed out.
        play.Loginout();
        scene.Frame();
        PlayGamesPlatform.refuseSignIn = false;
        Assert.False(play.bLogin);
    }

    [Fact]
    public void BeforeInitialisingLoginoutStaysSignedInAndARefusedLeaderboardAsksOnceMore()
    {
        Scene scene = Started();
        // Before InitializeGPGS, Loginout leaves bLogin true even 70 frames later.
        GooglePlayGame.instance.Loginout();
        Frames(scene, 70);
        Assert.True(GooglePlayGame.instance.bLogin);

        scene = Started();
        PlayGamesPlatform.refuseSignIn = true;
        GooglePlayGame.instance.ShowLeaderBoard();
        Frames(scene, 70);
        PlayGamesPlatform.refuseSignIn = false;
        GooglePlayGame.instance.Loginout();
        Frames(scene, 2);
        Assert.True(GooglePlayGame.instance.bLogin);
        // Once sign-in works again, Loginout signs in, but the leaderboard asked for while sign-in
        // was refused is never shown.
        Assert.Equal(0, PlayGamesPlatform.Instance.leaderboardShown);
    }

    [Fact]
    public void TheBannerShowsOnceLoadedAndInterstitialsAreRequestedAgain()
    {
        Scene scene = Started();
        GoogleAdmob admob = GoogleAdmob.instance;
        BannerView banner = Get<BannerView>(admob, "bannerView");
        Assert.False(banner.visible);
        // The banner only shows from the frame after creation; with the banner switched off,
        // ShowBanner(true) keeps it hidden.
        scene.Frame();
        Assert.True(banner.visible);
        admob.SetUseBanner(false);
        admob.ShowBanner(true);
        Assert.False(banner.visible);

        InterstitialAd first = Get<InterstitialAd>(admob, "interstitial");
        admob.ShowInterstitial();
        Assert.True(first.showing);
        // Closing a shown interstitial puts a new one in the field; asking to show that second one
        // replaces it again without showing it.
        first.Close();
        InterstitialAd second = Get<InterstitialAd>(admob, "interstitial");
        Assert.NotSame(first, second);
        admob.ShowInterstitial();
        Assert.NotSame(second, Get<InterstitialAd>(admob, "interstitial"));
        Assert.False(second.showing);
    }

    [Fact]
    public void RewardedVideoReportsReadyAndWhetherTheRewardCame()
    {
        Scene scene = Started();
        GoogleAdmob admob = GoogleAdmob.instance;
        int ready = -1;
        int result = -1;
        scene.RunUntil(() => admob.IsVideoReady(), "the first video");

        admob.ShowRewardBasedVideo(r => ready = r, r => result = r);
        Assert.Equal(1, ready);
        scene.Frame();
        // A finished video reports ready 1 at once and reward 1 on the next frame; closed early,
        // it reports 0.
        Assert.Equal(1, result);

        scene.RunUntil(() => admob.IsVideoReady(), "the next video");
        admob.ShowRewardBasedVideo(r => ready = r, r => result = r);
        RewardBasedVideoAd.Instance.Close();
        Assert.Equal(0, result);

        MobileAds.failLoads = true;
        Frames(scene, 10);
        admob.ShowRewardBasedVideo(r => ready = r, r => result = r);
        scene.Frame();
        // While loads fail, a show request reports ready 0 after a frame.
        Assert.Equal(0, ready);

        MobileAds.failLoads = false;
        ready = -1;
        admob.ShowRewardBasedVideo(r => ready = r, r => result = r);
        admob.CancelShowRewardBasedVideo();
        scene.Frame();
        // Cancelling before the next frame means the ready callback never runs, and the loaded
        // video stays ready.
        Assert.Equal(-1, ready);
        Assert.True(admob.IsVideoReady());
    }
}
