using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace newDiary.Tests
{
    /// <summary>
    /// Starts the app as the launcher does (MainActivity on the stand-in of Android) on a fresh
    /// data folder, and drives it with the text screen's commands.
    /// </summary>
    sealed class Phone : IDisposable
    {
        public readonly string Data = Directory.CreateTempSubdirectory("newDiary-").FullName;
        BlockingCollection<string> lines;
        readonly StringBuilder log = new StringBuilder();
        Process process;

        /// <summary>
        /// The last screen printed, with what was printed before it (toasts, shares, calls).
        /// </summary>
        public string Screen { get; private set; }

        public Phone(params string[] albumPictures)
        {
            Directory.CreateDirectory(Path.Combine(Data, "Pictures"));
            foreach (var picture in albumPictures)
                File.WriteAllText(Path.Combine(Data, "Pictures", picture), "");
        }

        public string Start()
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Launcher.dll"));
            start.ArgumentList.Add(Data);
            var output = lines = new BlockingCollection<string>();
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data == null)
                    output.CompleteAdding();
                else
                    output.Add(e.Data);
            };
            process.BeginOutputReadLine();
            return Screen = ReadScreen();
        }

        public string Send(string command)
        {
            process.StandardInput.WriteLine(command);
            while (Next() != "> " + command)
            {
            }
            return Screen = ReadScreen();
        }

        public string Captcha(string entry, string label)
        {
            var numbers = Regex.Match(Screen, label + @": (\d+) X (\d+) = \?");
            return Send("type " + entry + " " + int.Parse(numbers.Groups[1].Value) * int.Parse(numbers.Groups[2].Value));
        }

        /// <summary>
        /// Lets the splash run out, then fills in the sign-up page and submits it.
        /// </summary>
        public string Register(string name = "John", string passcode = "1234", string photo = null)
        {
            Send("wait 4");
            Send("type txtName " + name);
            if (photo != null)
            {
                Send("tap contactPhoto");
                Send("answer Album");
                Send("answer " + photo);
            }
            Send("pick pkSelectQn Who was your childhood hero?");
            Send("type txtAnswer Batman");
            Send("type txtPassword " + passcode);
            Send("type txtConfirmPassword " + passcode);
            Captcha("txtVerification", "lblVerification");
            return Send("click Submit");
        }

        /// <summary>
        /// A started app with a user registered, on the menu's first page.
        /// </summary>
        public static Phone Registered(params string[] albumPictures)
        {
            var phone = new Phone(albumPictures);
            phone.Start();
            phone.Register();
            return phone;
        }

        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            using (var db = new SQLite.SQLiteConnection(Path.Combine(Data, "myDiary.db3")))
                return db.Query<T>(sql, args);
        }

        /// <summary>
        /// Ends the app the way the user does, by closing the input.
        /// </summary>
        public void Quit()
        {
            process.StandardInput.Close();
            process.WaitForExit(10000);
        }

        string Next()
        {
            if (!lines.TryTake(out string line, TimeSpan.FromSeconds(60)))
                throw new Exception("the app printed nothing more:\n" + log);
            log.AppendLine(line);
            return line;
        }

        string ReadScreen()
        {
            var screen = new StringBuilder();
            for (string line = Next(); line != ""; line = Next())
                screen.AppendLine(line);
            return screen.ToString();
        }

        public void Dispose()
        {
            if (process != null && !process.HasExited)
                process.Kill();
            Directory.Delete(Data, true);
        }
    }
}
