using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace Game.Tests
{
    // A second game client for jobs between two players: the player program in its own process (the engine is
    // one per process), in its own working directory with the same config.txt, driven by its commands.
    public sealed class SecondPlayer : IDisposable
    {
        private readonly Process _process;
        private readonly string _dir;
        private int _mark;

        public SecondPlayer()
        {
            _dir = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "config.txt"), Path.Combine(_dir, "config.txt"));
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "UnityPlayer.dll"))
            {
                WorkingDirectory = _dir,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardInputEncoding = new UTF8Encoding(false),
            };
            _process = Process.Start(start);
            _process.ErrorDataReceived += (_, _) => { };
            _process.BeginErrorReadLine();
        }

        // Runs one command and returns what it printed; an unknown command marks the end of the output.
        public string Run(string command)
        {
            string mark = "mark-" + ++_mark;
            _process.StandardInput.WriteLine(command);
            _process.StandardInput.WriteLine(mark);
            _process.StandardInput.Flush();
            var output = new StringBuilder();
            string line;
            while ((line = _process.StandardOutput.ReadLine()) != null && !line.Contains(mark))
            {
                output.AppendLine(line);
            }
            return output.ToString();
        }

        public string Screen() => Run("screen");

        public void WaitForText(string text, float seconds = 15)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            string screen;
            while (!(screen = Screen()).Contains(text))
            {
                Assert.True(DateTime.UtcNow < end, "second player: timed out waiting for " + text + "\n" + screen);
                Run("wait 0.3");
            }
        }

        // As in GameTest: log in and enter the world on the first map.
        public void EnterWorld(string userName, string map = "map0")
        {
            Run("type ipfUserName " + userName);
            Run("type ipfPassword 123456");
            Run("click btnLogin");
            WaitForText(map + "/btnJoinGame");
            Run("wait 0.2");
            Run("click " + map + "/btnJoinGame");
            WaitForText("scenes: MainGame (active), UIGlobal");
        }

        public void Dispose()
        {
            try
            {
                _process.StandardInput.WriteLine("quit");
                _process.StandardInput.Close();
                if (!_process.WaitForExit(5000))
                {
                    _process.Kill(true);
                }
            }
            catch (InvalidOperationException)
            {
            }
            _process.Dispose();
            Directory.Delete(_dir, true);
        }
    }
}
