// The launcher of the stand-in device: starts the app's main activity and reads touches from
// standard input until quit or the app closes. PRIVOLIN_DEVICE_DIR names the device's storage.
using System;
using System.IO;

var storage = Environment.GetEnvironmentVariable("PRIVOLIN_DEVICE_DIR") ?? Path.Combine(Path.GetTempPath(), "privolin-device");
using var phone = new Android.Phone(storage, Console.Out);
phone.Launch(typeof(BraveLio.FocusDroid.MainActivity).Assembly);
phone.Run(Console.In);
