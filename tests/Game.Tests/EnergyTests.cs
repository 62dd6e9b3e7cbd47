using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnergyTests
    {
        /// <summary>Tutorial off, energy and diamonds as the game stores them.</summary>
        static void Prepare(float energy, int diamonds)
        {
            Play.TutorialOff();
            PlayerPrefs.SetFloat("Energy", energy);
            PlayerPrefs.SetInt("HardCurrency_StoredValue", diamonds);
        }

        /// <summary>The text that show prints for the UI object of that name.</summary>
        static string Text(string screen, string name)
        {
            int i = screen.IndexOf("/" + name + " "), j = i < 0 ? -1 : screen.IndexOf("text=\"", i) + 6;
            return j < 0 ? null : screen.Substring(j, screen.IndexOf('"', j) - j);
        }

        [Fact]
        public void StartingSpendsEnergyAndTooLittleSellsARefillForDiamonds()
        {
            Sandbox.Run(() =>
            {
                Prepare(1f, 100);
                Play.ToMap();
                var s = Play.Do("tap 540 960", "wait 4", "click Start_button", "wait 1", "show");
                // 19 of 20 missing: 285 minutes to full.
                int price = ResourceConverter.EnergyInSecondsToHardCurrency(285 * 60);
                Assert.Equal("1/20", Text(s, "BuyEnergyEnergy"));
                Assert.Equal(price.ToString(), Text(s, "BuyEnergyCosts"));
                Assert.True(price > 100 && price <= 200, "price " + price);

                s = Play.Do("click BuyEnergyBuyButton", "wait 1", "show");
                Assert.Contains("/DiamondShopTitle", s);
                Assert.Equal(1, EnergyManager.Instance.Energy);
                Assert.Equal(100, ResourceManager.Instance.HardCurrency);

                ResourceManager.Instance.IncreaseHardCurrency(100);
                Assert.Contains("/BuyEnergyBuyButton", Play.Do("click DiamondShopCloseButton", "wait 1", "show"));
                s = Play.Do("click BuyEnergyBuyButton", "wait 1", "show");
                Assert.Equal(20, EnergyManager.Instance.Energy);
                Assert.Equal(200 - price, ResourceManager.Instance.HardCurrency);
                Assert.DoesNotContain("/BuyEnergyBuyButton", s);

                Assert.Contains("Play  2", Play.Do("show"));
                Play.Do("click Start_button", "wait 4");
                Assert.Equal(18, EnergyManager.Instance.Energy);
                Assert.NotNull(BaseGrid.Instance.Asteroid);
            });
        }

        /// <summary>
        /// Energy earned while the game was closed (LastPlayed in the past) is credited once at the
        /// start, also when the first scene holds the EnergyManager and gets the launch's
        /// OnApplicationPause(false), and never passes the max (20 plus the energy research bonus).
        /// </summary>
        [Fact]
        public void TimeAwayIsCreditedOnceUpToTheMax()
        {
            Sandbox.Run(() => Assert.Equal("6/20", AfterTimeAway(60, false, "splash")));
            Sandbox.Run(() => Assert.Equal("6/20", AfterTimeAway(60, false, "galaxy_map")));
            Sandbox.Run(() => Assert.Equal("22/22", AfterTimeAway(600, true, "splash")));
        }

        /// <summary>Starts with 2 energy, last played that many minutes ago; the station's top bar energy.</summary>
        static string AfterTimeAway(int minutesAway, bool research, string firstScene)
        {
            Prepare(2f, 150);
            if (research) UnlockManager.Instance.TryUnlockResearch(EResearchType.Energy);
            var minutes = (DateTime.UtcNow - new DateTime().ToUniversalTime()).TotalMinutes - minutesAway;
            PlayerPrefs.SetString("LastPlayed", minutes.ToString());
            if (firstScene == "splash") Play.ToMap();
            else { Program.Boot(firstScene); Play.Do("wait 1"); }
            return Text(Play.Do("tap 188 1440", "wait 3", "show"), "EnergyText");
        }
    }
}
