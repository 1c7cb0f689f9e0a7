// Stand-in for Android's launcher: it starts the installed app (mFAP.Droid) as a tap on its icon
// does, and Ctrl+C ends it as removing its task does. ActivityThread (stubs/Mono.Android) does the rest.
using System;
using System.Reflection;
using Android.App;

Console.CancelKeyPress += (sender, e) =>
{
    e.Cancel = true;
    ActivityThread.Quit();
};
ActivityThread.Main(Assembly.Load("mFAP.Droid"));
