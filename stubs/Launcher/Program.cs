// Plays the phone's part (no Android here): creates the app's MainActivity, runs its lifecycle
// and hands standard input to the text screen. The one optional argument is the folder that
// stands for the app's private storage (default newDiary-data): HOME and the documents folder,
// where the app keeps its database, point at it.
using System;
using System.IO;
using Xamarin.Forms.Platform.Android;

string data = Path.GetFullPath(args.Length > 0 ? args[0] : "newDiary-data");
Directory.CreateDirectory(data);
Environment.SetEnvironmentVariable("HOME", data);
Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", data);

new newDiary.Droid.MainActivity().Launch();
TextScreen.Run(Console.In);
