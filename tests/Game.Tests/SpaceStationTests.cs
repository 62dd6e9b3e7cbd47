/*
 * Space station UI tests: each run seeds unlocks and currencies through the manager singletons
 * inside Sandbox.Run, enters the station with Play.ToStation, then has Play.Do run click, drag,
 * key, tap and wait commands in order. A trailing "show" makes Play.Do return a text dump of the
 * scene, which the asserts search for object names with their text or sprite values. Manager state
 * is read directly alongside, and most runs end by checking that Play.Exceptions stayed at zero.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SpaceStationTests
    {
        [Fact]
        public void ResearchPaysRaisesTheLevelAndAppliesItsEffect()
        {
            Sandbox.Run(() =>
            {
                // Unlocking both Energy and Comet gives the detail window a second research to
                // page to; the 600 credits pay the 500-credit Energy upgrade and leave the 100
                // checked after it.
                UnlockManager.Instance.TryUnlockResearch(EResearchType.Energy);
                UnlockManager.Instance.TryUnlockResearch(EResearchType.Comet);
                ResourceManager.Instance.IncreaseCredits(600);
                Play.ToStation();
                // A locked research's "+" does nothing.
                Play.Do("click ResearchCenterIcon", "wait 2", "click ResearchUnlock_4", "wait 1");
                Assert.Equal(0, ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Diamond).Level);
                // Displayed levels run one above the config Level: Energy at Level 0 shows "level
                // 2 next", and after the upgrade Level 1 shows as "2" in ResearchLevel_1.
                var screen = Play.Do("click Research_icon 1", "wait 1", "show");
                Assert.Contains("text=\"Energy: level 2 next\"", screen);
                Assert.Contains("ResearchCostCredits  text=\"500\"", screen);
                Assert.Contains("ResearchPropertyLabel  text=\"+8%\"", screen);
                // The detail window pages with a swipe to the next unlocked research and back.
                Assert.Contains("text=\"Comet: level 2 next\"", Play.Do("drag 900 1000 300 1000", "wait 1", "show"));
                // The reverse drag, x 300 to 900, must land back on Energy, otherwise the upgrade
                // click below would act on Comet.
                Assert.Contains("text=\"Energy: level 2 next\"", Play.Do("drag 300 1000 900 1000", "wait 1", "show"));

                screen = Play.Do("click ResearchUpgradeButton", "wait 2", "show");
                Assert.Equal(1, ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Energy).Level);
                // The event carries the config Level, 1, not the displayed 2; FindLast makes only
                // the newest RESEARCH_UPGRADED entry count.
                Assert.Equal(1, MSDK.StandIn.Events.FindLast(e => e.Name == "RESEARCH_UPGRADED").Parameters["level"]);
                Assert.Contains("CreditsText  text=\"100\"", screen);
                Assert.Contains("ResearchLevel_1  text=\"2\"", screen);
                Assert.Contains("EnergyText  text=\"22/23\"", screen);

                // Back with no window open leaves for the map.
                Play.Do("key Escape", "wait 2");
                Assert.Equal("galaxy_map", Application.loadedLevelName);
                Assert.Equal(0, Play.Exceptions);
            });
        }

        [Fact]
        public void TheLastResearchLevelIsMaxed()
        {
            Sandbox.Run(() =>
            {
                UnlockManager.Instance.TryUnlockResearch(EResearchType.Energy);
                // Activating the level-11 Energy config directly means a single upgrade click
                // reaches the last level; the 14000 credits and 18 Iridium are granted so that
                // this upgrade can be paid.
                ResearchConfigManager.Instance.SetAsActivatedConfig(ResearchConfigManager.Instance.GetConfigByLevel(EResearchType.Energy, 11));
                ResourceManager.Instance.IncreaseCredits(14000);
                ResourceManager.Instance.IncreaseResources(EBlockType.Iridium, 18);
                Play.ToStation();
                Play.Do("click ResearchCenterIcon", "wait 2", "click Research_icon 1", "wait 1", "click ResearchUpgradeButton", "wait 1");
                Assert.True(ResearchConfigManager.Instance.IsMaxed(EResearchType.Energy));
                Assert.Equal(34, EnergyManager.Instance.MaxValue);

                // Once maxed, the cost row shows the full-skill sprite and has no credit cost
                // element left.
                var screen = Play.Do("click ResearchUnlock_1", "wait 1", "show");
                Assert.Contains("Research_icon 1  sprite=ResearchSkillFull_1", screen);
                Assert.DoesNotContain("ResearchCostCredits_1", screen);
                screen = Play.Do("click Research_icon 1", "wait 1", "show");
                Assert.Contains("text=\"Maximum level reached\"", screen);
                Assert.DoesNotContain("ResearchUpgradeButton", screen);
                Assert.Equal(0, Play.Exceptions);
            });
        }

        [Fact]
        public void MissingResourcesAreBoughtWithDiamonds()
        {
            Sandbox.Run(() =>
            {
                UnlockManager.Instance.TryUnlockResearch(EResearchType.Energy);
                ResourceManager.Instance.IncreaseCredits(100);
                ResourceManager.Instance.SetHardCurrency(5);
                Play.ToStation();
                // From the cost row: 400 credits are missing; too few diamonds opens the shop.
                var screen = Play.Do("click ResearchCenterIcon", "wait 2", "click ResearchUnlock_1", "wait 1", "show");
                // The Energy upgrade costs 500 and only 100 credits are held, so the buy dialog
                // asks for 500 - 100 = 400.
                Assert.Contains("BuyResourcesCreditsAmount  text=\"400\"", screen);
                // With 5 diamonds the buy button cannot pay, so it opens the diamond shop instead
                // of buying.
                Assert.Contains("DiamondShop(Clone)", Play.Do("click BuyResourcesBuyButton", "wait 1", "show"));
                Play.Do("click DiamondShopCloseButton", "wait 1");
                // Cancel returns to the panel and changes nothing.
                screen = Play.Do("click BuyResourcesCloseButton", "wait 1", "show");
                Assert.Contains("ResearchUnlock_1", screen);
                // InputActive being true means the station takes input again after the dialog
                // closes, and Level 0 shows that the cancel spent nothing.
                Assert.True(Object.FindObjectOfType<SpaceStation>().InputActive);
                Assert.Equal(0, ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Energy).Level);

                ResourceManager.Instance.SetHardCurrency(150);
                Play.Do("click ResearchUnlock_1", "wait 1");
                // The diamond price is read from the dialog rather than fixed here; the test fails
                // if the element is missing or its text is not a number.
                int diamonds = int.Parse(GameObject.Find("BuyResourcesDiamonds").GetComponent<UnityEngine.UI.Text>().text);
                Assert.True(diamonds > 5);
                screen = Play.Do("click BuyResourcesBuyButton", "wait 1", "show");
                Assert.Equal(1, ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Energy).Level);
                // Credits drop to 0 because the 100 held plus the 400 bought are all spent on the
                // 500-credit level.
                Assert.Equal(0, ResourceManager.Instance.GetCredits());
                Assert.Equal(150 - diamonds, ResourceManager.Instance.GetHardCurrency());
                Assert.Contains("ResearchLevel_1  text=\"2\"", screen);
                Assert.Equal(0, Play.Exceptions);
            });
        }

        [Fact]
        public void AnItemUpgradeRaisesTheLevelTheGridUses()
        {
            // Both runs share this data directory, so the upgrade saved by the first run, which
            // ends with Engine.Execute("quit"), is what the second run loads.
            var dir = Sandbox.NewDataDir();
            Sandbox.Run(dir, () =>
            {
                UnlockManager.Instance.TryUnlockItem(EBlockType.VerticalItem);
                ResourceManager.Instance.IncreaseCredits(600);
                Play.ToStation();
                var screen = Play.Do("click Laboratory_icon 1", "wait 1", "show");
                Assert.Contains("UpgradeValue_3  text=\"2 > 3\"", screen);
                Assert.Contains("UpgradeCostCreditsText  text=\"200\"", screen);
                screen = Play.Do("click button_upgrade", "wait 1", "show");
                Assert.DoesNotContain("UpgradeDetailWindow", screen);
                Assert.Contains("ItemLevel_1  text=\"2\"", screen);
                Assert.Equal(400, ResourceManager.Instance.GetCredits());
                Assert.Equal(0, Play.Exceptions);
                Engine.Execute("quit");
            });
            Sandbox.Run(dir, () =>
            {
                // A new start reads back the active Water item config at Level 1 with BonusDamage
                // 3, the 3 after ">" in the upgrade row.
                var config = ItemConfigManager.Instance.GetActiveConfig(EBlockType.Water);
                Assert.Equal(1, config.Level);
                Assert.Equal(3, config.BonusDamage);
            });
        }

        [Fact]
        public void TheTransferScreenFillsItsBarThenReturnsToTheHub()
        {
            Sandbox.Run(() =>
            {
                Play.ToStation();
                // A drag turns the station two compartments on, to the communication hub.
                Assert.Contains("CommunicationHubPanelTitle", Play.Do("drag 900 1300 700 1300", "wait 3", "show"));
                // The two waits add up to 2.4 seconds after Connect, a time at which the next
                // assert accepts a fill of 30% to 70%.
                Play.Do("click ConnectButton", "wait 1.4", "wait 1");
                float fill = Object.FindObjectOfType<TransferProgressBar>().Fill.fillAmount;
                Assert.InRange(fill, 0.3f, 0.7f);
                // The label shows the fill truncated to a whole percent; adding 0.001 keeps float
                // error from dropping a point, e.g. a fill of 0.49999997 gives 49.999997 + 0.001 =
                // 50.000997, read as 50.
                Assert.Contains("Transferring... " + (int)(fill * 100 + 0.001f) + "%", Play.Do("show"));
                Assert.Contains("Transferring... 100%", Play.Do("wait 1.5", "show"));
                var screen = Play.Do("wait 2", "show");
                Assert.DoesNotContain("ConnectionPanel", screen);
                Assert.Contains("CommunicationHubPanelTitle", screen);
                // A tap at screen point (110, 1650) leaves the station for the galaxy map.
                Play.Do("tap 110 1650", "wait 2");
                Assert.Equal("galaxy_map", Application.loadedLevelName);
                Assert.Equal(0, Play.Exceptions);
            });
        }
    }
}
