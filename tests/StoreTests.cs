/*
 * Opens the limited-time gift panel straight after a fresh boot and taps its buy area. Without a
 * store answer, energy and the panel stay as they were. With the success answer, energy rises by
 * the gift's first count and the panel closes.
 */
using Xunit;

public class StoreTests
{
    [Fact]
    public void AGiftPurchaseIsRefusedByTheStoreAndGrantsNothing()
    {
        TestGame.Boot();
        int energy = PlayerData.Instance.GetPropNum(PropType.Energy);
        UIManager.Instance.ShowPanel(PanelType.LimitTimeGiftPanel);
        GameScene.RunFrames(30);

        TestGame.Click("LimitTimeGiftBuyAreaBtn");
        GameScene.RunFrames(30);

        Assert.Equal(energy, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.True(LimitTimeGiftPanel.Instance.IsActiveInScene);
    }

    [Fact]
    public void APaidGiftPurchaseGrantsItsPropsOnce()
    {
        TestGame.Boot();
        int energy = PlayerData.Instance.GetPropNum(PropType.Energy);
        UIManager.Instance.ShowPanel(PanelType.LimitTimeGiftPanel);
        GameScene.RunFrames(30);
        GiftBase gift = LimitTimeGiftPanel.Instance;
        // The first prop is pinned to Energy so the energy delta below measures that prop.
        Assert.Equal(PropType.Energy, PropTypeData.Instance.GetPropType(gift.propTypeArray[0]));
        Store.BillingStore.SetAnswerForTest("Success");

        TestGame.Click("LimitTimeGiftBuyAreaBtn");
        GameScene.RunFrames(60);

        Assert.Equal(energy + gift.propCountArray[0], PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.False(gift.IsActiveInScene);
    }
}
