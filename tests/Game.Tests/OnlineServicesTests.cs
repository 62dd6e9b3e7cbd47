/*
 * Exercises the game's online layer against Gateway. It covers the boot order of the MSDK trackers
 * and the store, sign-in and logout through the station's communication hub, a second Playground
 * initializer after the first is destroyed, and four gateway services. The service tests share
 * SignedIn, which boots, logs in through PlaygroundHandler and hands its SessionInfo to each
 * service. Callbacks and error logs are collected in the static Results list, and Gateway's owned
 * applications, entities, notifications, sessions and requests are read back to check what each
 * call sent.
 */
using System.Collections.Generic;
using System.Linq;
using Playground;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class OnlineServicesTests
    {
        /// <summary>
        /// Static, so one list serves every test in the class. The exact counts asserted assume it
        /// holds only what the running test added.
        /// </summary>
        static readonly List<string> Results = new List<string>();

        /// <summary>Starts the program and signs in the local profile the way the game does.</summary>
        static SessionInfo SignedIn()
        {
            Program.Boot();
            Play.Do("wait 1");
            PlaygroundHandler.Instance.Login();
            Play.Do("wait 1");
            // Stops a test early if the login did not take, before any service is handed the
            // session.
            Assert.True(PlaygroundHandler.Instance.LoggedIn);
            return PlaygroundHandler.Instance.GetSessionInfo();
        }

        [Fact]
        public void BootReachesAReadyStoreAndTrackers()
        {
            Sandbox.Run(() =>
            {
                Program.Boot();
                Assert.True(MSDK.StandIn.Initialized);
                // Right after Boot, MSDK is initialized but Store does not exist yet.
                Assert.Null(Store.Instance);
                Play.Do("frames 1");
                Assert.Contains(MSDK.StandIn.Events, e => e.Name == "01_START_SESSION");
                Play.Do("frames 1");
                // The first frame logs 01_START_SESSION, and only the second has the store ready
                // with its diamond packs.
                Assert.True(Store.Instance.isStoreReady);
                Assert.NotEmpty(Store.Instance.DiamondPacks);
                Play.Do("wait 2", "pause");
                // Pausing the application ends the session and logs SESSION_COMPLETED.
                Assert.Contains(MSDK.StandIn.Events, e => e.Name == "SESSION_COMPLETED");
                // The session ended at the pause has its time counted once, not again at the quit.
                var played = PlayerPrefs.GetFloat("GloabalPlayTime_StoredValue");
                Play.Do("wait 5", "quit");
                // More than one second was counted, so the pause stored the session's time.
                Assert.True(played > 1);
                Assert.Equal(played, PlayerPrefs.GetFloat("GloabalPlayTime_StoredValue"));
            });
        }

        [Fact]
        public void SignInShowsTheProfileAndLogoutClearsIt()
        {
            Sandbox.Run(() =>
            {
                TutorialData.Instance.CurrentStep = ETutorialStep.EndOfTutorial;
                TutorialData.Save(TutorialData.Instance);
                // The name sign-in will return. Before sign-in the hub shows another, non-empty
                // name, kept to compare after logout.
                SignIn.ProfileName = "Vega";
                Play.ToMap();
                Play.Do("tap 188 1440", "wait 3", "click CommunicationHubIcon", "wait 2");
                var name = GameObject.Find("PlayerName").GetComponent<Text>().text;
                Assert.NotEqual("Vega", name);
                Assert.NotEmpty(name);
                Play.Do("click SignInButton", "wait 1");
                Assert.True(PlaygroundHandler.Instance.LoggedIn);
                Assert.Equal("Vega", GameObject.Find("PlayerName").GetComponent<Text>().text);
                // a new station after the map still shows the open session
                Play.Do("key Escape", "wait 3", "tap 188 1440", "wait 3", "click CommunicationHubIcon", "wait 2");
                Assert.Equal("Vega", GameObject.Find("PlayerName").GetComponent<Text>().text);
                Play.Do("click LogoutButton", "wait 1");
                Assert.False(SignIn.IsSignedIn);
                Assert.Null(GameObject.Find("LogoutButton"));
                // Logout clears sign-in, removes its own button and restores the name shown before
                // sign-in.
                Assert.Equal(name, GameObject.Find("PlayerName").GetComponent<Text>().text);
            });
        }

        [Fact]
        public void ADestroyedInitializerNoLongerAnswersTheNextStartsFlows()
        {
            Sandbox.Run(() =>
            {
                // Built on an inactive object, so PlaygroundValueInitializer is attached before
                // PlaygroundInitializer's Awake runs on activation.
                static PlaygroundInitializer Initializer(string name)
                {
                    var go = new GameObject(name);
                    go.SetActive(false);
                    go.AddComponent<PlaygroundValueInitializer>();
                    var pg = go.AddComponent<PlaygroundInitializer>();
                    go.SetActive(true);                 // Awake starts Playground
                    return pg;
                }
                Play.TutorialOff();
                Program.Boot();
                Play.Do("wait 1");
                Object.Destroy(Initializer("Old").gameObject);
                // Destroy takes effect at the end of the frame, so one frame passes before the new
                // initializer is made.
                Play.Do("frames 1");
                var pg = Initializer("New");
                pg.blurMethod = PlaygroundInitializer.BlurMethod.None;
                // The new initializer's authentication must end signed in with no exceptions from
                // the old one.
                pg.LaunchAuthentication();
                Play.Do("wait 1");
                Assert.True(SignIn.IsSignedIn);
                Assert.Equal(0, Play.Exceptions);       // the destroyed one's flow handler finds no BlackFade
            });
        }

        [Fact]
        public void HasHDGameReportsWhetherTheProfileOwnsTheCompanion()
        {
            Sandbox.Run(() =>
            {
                var games = new GetGamesService(SignedIn());
                games.OnServiceComplete += owns => Results.Add(owns.ToString());
                games.HasHDGame();
                // The first call ran with no owned applications and reported False; after this the
                // profile owns the app and the second call reports True. The order in Results
                // shows each callback fires before the next line.
                Gateway.OwnedApplications[SignIn.ProfileId] = new List<string> { MSDKConfig.ANNO6_APP_ID };
                games.HasHDGame();
                Assert.Equal(new[] { "False", "True" }, Results);
            });
        }

        [Fact]
        public void SendResourcesCreatesTheEntityThenAddsToIt()
        {
            Sandbox.Run(() =>
            {
                var transfer = new ResourceTransferService(SignedIn());
                transfer.OnServiceComplete += () => Results.Add("done");
                transfer.SendResources(1, 2, 3, 4);
                transfer.SendResources(10, 20, 30, 40);
                // The first send creates the profile's entity and the second adds to it, so a
                // single entity exists.
                var entity = Assert.Single(Gateway.Entities.Values);
                Assert.Equal(SignIn.ProfileId, entity["profileId"].ToString());
                Assert.Equal(2, (int)entity["revision"]);
                var resources = entity["obj"]["resources"];
                // Each value is the sum of both sends, for example 1 + 10 = 11, and the revision
                // is 2.
                Assert.Equal(new[] { 11, 22, 33, 44 }, new[] { "2001399", "6000480", "6000482", "6000484" }.Select(k => (int)resources[k]));
                // Each send completed once.
                Assert.Equal(2, Results.Count);
            });
        }

        [Fact]
        public void LogoutServiceEndsTheSessionAndNotificationIsSent()
        {
            Sandbox.Run(() =>
            {
                var session = SignedIn();
                new NotificationService(session).SendCompanionLinked();
                var sent = Assert.Single(Gateway.Notifications);
                Assert.Equal("COMPANION_LINKED", sent.Type);
                Assert.Equal(SignIn.ProfileId, sent.ProfileId);
                // The session is open before logout and gone after it, on both the gateway and the
                // handler side.
                Assert.True(Gateway.HasSession(session.GetSessionId()));
                new LogoutService(session).Logout();
                Assert.False(Gateway.HasSession(session.GetSessionId()));
                Assert.False(PlaygroundHandler.Instance.IsSessionValid());
            });
        }

        [Fact]
        public void UnreachableGatewayIsLoggedAndThrowsNothing()
        {
            Sandbox.Run(() =>
            {
                var session = SignedIn();
                // Errors logged through Unity are collected, so the failed calls can be counted.
                Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error) Results.Add(text); };
                // Every following call finds the gateway stopped.
                Gateway.Stop();
                var games = new GetGamesService(session);
                games.OnServiceComplete += owns => Results.Add("owns " + owns);
                games.HasHDGame();
                new ResourceTransferService(session).SendResources(1, 1, 1, 1);
                new LogoutService(session).Logout();
                new NotificationService(session).SendResourcesUpdated();
                // Each of the four calls logs one Critical error. HasHDGame still completes, with
                // false, and no request was recorded.
                Assert.Equal(4, Results.Count(r => r.StartsWith("Critical error")));
                Assert.Equal(1, Results.Count(r => r == "owns False"));
                Assert.Empty(Gateway.Requests);
            });
        }
    }
}
