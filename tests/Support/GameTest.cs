/*
 * Starts a game server on its own loopback address for each test, points the static Engine at a
 * resources folder and at fresh prefs and data paths, and opens a Player on the Login scene. The
 * helpers poll the running player through Player.RunUntil, and a failed wait reports the current
 * screen dump. LogIn must come before EnterWorld, which calls it. Test parallelization is turned
 * off for the assembly, so the static Engine settings are never shared by two running tests.
 */
extern alias server;
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.SceneManagement;
using UnityPlayer;
using Xunit;
using GameServerHost = server::GameServer.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test gets its own server stand-in on a fresh loopback address (the user socket's port is fixed)
    // and a fresh engine, as a player starting the game would.
    public abstract class GameTest : IDisposable
    {
        private static int _nextHost;

        protected readonly GameServerHost Server;
        protected readonly Player Player;

        protected GameTest()
        {
            string host = "127." + (20 + Environment.ProcessId % 200) + "." + (1 + Interlocked.Increment(ref _nextHost) % 250) + ".1";
            Server = GameServerHost.Start(host, 0);
            // SecondPlayer copies config.txt from this working directory, so the server must be
            // started before any SecondPlayer.
            Server.WriteConfig(Directory.GetCurrentDirectory());
            Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            // New GUID-named paths keep prefs and saved data from leaking into the next test.
            Engine.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
            Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N"));
            Player = new Player("Login");
        }

        protected string Screen => Player.Screen();

        protected bool Shows(string text) => Screen.Contains(text);

        protected static bool IsLoaded(string scene)
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                if (SceneManager.GetSceneAt(i).name == scene)
                {
                    return true;
                }
            }
            return false;
        }

        protected void WaitFor(Func<bool> condition, float seconds = 10, string what = "condition")
        {
            Assert.True(Player.RunUntil(condition, seconds), "timed out waiting for " + what + "\n" + Screen);
        }

        protected void WaitForText(string text, float seconds = 10) => WaitFor(() => Shows(text), seconds, text);

        // User name and password, then the map selection shows.
        protected void LogIn(string userName = "nam", string password = "123456")
        {
            Player.Type("ipfUserName", userName);
            Player.Type("ipfPassword", password);
            Player.Click("btnLogin");
            WaitFor(() => Player.Find("Login/mapSelection").activeInHierarchy, 15, "map selection");
            Player.Wait(0.2f);
        }

        // A map is chosen and the world with its HUD is entered.
        protected void EnterWorld(string userName = "nam", string map = "map0")
        {
            LogIn(userName);
            Player.Click(map + "/btnJoinGame");
            WaitFor(() => IsLoaded("MainGame") && IsLoaded("UIGlobal"), 20, "MainGame and UIGlobal");
        }

        public virtual void Dispose()
        {
            // The engine is quit and reset before the server goes away, then the temporary prefs
            // file is removed.
            Engine.Quit();
            Engine.Reset();
            Server.Dispose();
            File.Delete(Engine.PlayerPrefsPath);
        }
    }
}
