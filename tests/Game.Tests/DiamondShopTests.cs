using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The diamond shop: opened from the station's top bar, packs from the store's catalogue, purchases through Store and MSDK.</summary>
    public class DiamondShopTests
    {
        /// <summary>Boots with the tutorial off, flies to the station and opens the shop with the top bar's diamond button.</summary>
        static string OpenShop()
        {
            Play.ToStation();
            Assert.Equal("SpaceStation", Application.loadedLevelName);
            return Play.Do("click DiamondPlusButton", "wait 1", "show");
        }

        static int Diamonds => ResourceManager.Instance.GetHardCurrency();

        [Fact]
        public void TheShopShowsTheCataloguePacksAndAnUnpaidPurchaseGrantsNothing()
        {
            Sandbox.Run(() =>
            {
                var screen = OpenShop();
                Assert.Contains("DiamondTitle_1  text=\"Pouch of Diamonds\"", screen);
                Assert.Contains("DiamondPrice_1  text=\"$1.99\"", screen);
                Assert.Contains("DiamondAmount_1  text=\"350\"", screen);
                Assert.DoesNotContain("DiamondRebate_1", screen);
                // Pack 2's running promo (15 %) adds its bonus; the rebate text shows the base amount.
                Assert.Contains("DiamondTitle_2  text=\"Bag of Diamonds\"", screen);
                Assert.Contains("DiamondAmount_2  text=\"1150\"", screen);
                Assert.Contains("DiamondRebate_2  text=\"1000\"", screen);
                Assert.Contains("DiamondPrice_5  text=\"$39.99\"", screen);
                Assert.Contains("DiamondAmount_5  text=\"11000\"", screen);

                int before = Diamonds;
                screen = Play.Do("click BuyDiamonds_2", "wait 1", "show");
                var purchase = Assert.Single(MSDK.StandIn.Purchases);
                Assert.Equal(3102u, purchase.itemId);
                Assert.Equal(MSDK.msdk_TransactionStatus.TRANSACTION_FAILED, purchase.transactionStatus);
                Assert.Equal(before, Diamonds);
                Assert.Contains("DiamondsText  text=\"" + before + "\"", screen);
                Assert.Empty(Store.Instance.m_listeners);

                Assert.DoesNotContain("DiamondShop", Play.Do("click DiamondShopCloseButton", "wait 1", "show"));
                Assert.Equal(0, Play.Exceptions);
            });
        }

        [Fact]
        public void APaidPurchaseAndAnUnacknowledgedOneAreGrantedOnce()
        {
            Sandbox.Run(() =>
            {
                // A pack bought earlier but not acknowledged is granted and consumed when the store starts.
                MSDK.StandIn.SetPurchasedNotAcknowledged(3101);
                int start = Diamonds;
                OpenShop();
                Assert.Equal(start + 350, Diamonds);
                var consumed = Assert.Single(MSDK.StandIn.Consumed);
                Assert.Equal((3100u, 350u), (consumed.itemId, consumed.amount));

                MSDK.StandIn.SetNextPurchasePaid(3102);
                var screen = Play.Do("click BuyDiamonds_2", "wait 1", "show");
                Assert.Equal(start + 350 + 1150, Diamonds);
                Assert.Contains("DiamondsText  text=\"" + (start + 1500).ToUINumber() + "\"", screen);
                // The next purchase is unpaid again, and nothing is granted twice.
                Play.Do("click BuyDiamonds_2", "wait 1", "click DiamondShopCloseButton", "wait 1");
                Assert.Equal(start + 1500, Diamonds);
                Assert.Equal(new[] { MSDK.msdk_TransactionStatus.TRANSACTION_COMPLETED, MSDK.msdk_TransactionStatus.TRANSACTION_FAILED },
                    MSDK.StandIn.Purchases.Select(p => p.transactionStatus));
                Assert.Single(MSDK.StandIn.Consumed);
                Assert.Equal(0, Play.Exceptions);
            });
        }
    }
}
