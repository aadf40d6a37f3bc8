using Xunit;

public class LocalizationAndAnalyticsTests
{
    [Fact]
    public void TextsAndTitleFollowTheSystemLanguage()
    {
        // Play sets CurrentUICulture, so ru-RU picks the Russian text and logo.
        using (new Play("ru-RU"))
        {
            Assert.Equal("Старт!", Localizator.GetTextValue("start"));
            Assert.Equal("logo_rus", Localizator.GetSpriteValue("title").name);
        }
        using (new Play())
        {
            Assert.Equal("Start!", Localizator.GetTextValue("start"));
            Assert.Equal("logo_eng", Localizator.GetSpriteValue("title").name);
            // An unknown key gives an empty text but a null sprite.
            Assert.Equal(string.Empty, Localizator.GetTextValue("no such key"));
            Assert.Null(Localizator.GetSpriteValue("no such key"));
        }
    }

    [Fact]
    public void EventNamesAreBuiltFromTheirParts()
    {
        using var play = new Play();
        // Discards what start-up printed, so the next Do returns only these events.
        play.Do();
        AnalHelper.SendButtonEvent("STARTSCREEN", AnalHelper.StandartButton.MORE_GAMES);
        AnalHelper.SendContentEvent("CAT", 0);
        Assert.Equal("analytics: BUTTON_STARTSCREEN_MORE_GAMES\nanalytics: CONTENT_CAT_0\n", play.Do());

        AnalHelper.SendAdsEvent(AnalHelper.AdsType.BANNER);
        AnalHelper.SendAdsEvent(AnalHelper.AdsType.INTERSTITIAL_UNITY);
        AnalHelper.SendAdsEvent(AnalHelper.AdsType.INTERSTITIAL_ADMOB);
        // Each interstitial sends its own event, then the shared AD_INTERSITIAL one.
        Assert.Equal("analytics: AD_BANNER\nanalytics: AD_INTERSITIAL_UNITY\nanalytics: AD_INTERSITIAL\n"
            + "analytics: AD_INTERSITIAL_ADMOB\nanalytics: AD_INTERSITIAL\n", play.Do());

        AnalHelper.SendAdsEvent(AnalHelper.AdsType.REWARDED_UNITY, "X", true);
        AnalHelper.SendAdsEvent(AnalHelper.AdsType.REWARDED_UNITY, "X", false);
        AnalHelper.SendAdsEvent(AnalHelper.AdsType.REWARDED_ADMOB, "Y", true);
        AnalHelper.SendAdsEvent(AnalHelper.AdsType.REWARDED_ADMOB, "Y", false);
        // With a placement, true sends only START; false sends FINISH, then the network's event
        // and the shared AD_REWARDED.
        Assert.Equal("analytics: AD_REWARDED_X_START\nanalytics: AD_REWARDED_X_FINISH\nanalytics: AD_REWARDED_UNITY\nanalytics: AD_REWARDED\n"
            + "analytics: AD_REWARDED_Y_START\nanalytics: AD_REWARDED_Y_FINISH\nanalytics: AD_REWARDED_ADMOB\nanalytics: AD_REWARDED\n", play.Do());
    }
}
