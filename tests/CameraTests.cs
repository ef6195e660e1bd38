using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PrivoLin.Droid;
using Xunit;
using static PrivoLin.Tests.AccountTests;

namespace PrivoLin.Tests
{
    public class CameraTests : DeviceTest
    {
        public CameraTests(AppFixture server) : base(server) { }

        string OpenCamera(string subject = "Good morning everyone")
        {
            Phone.WaitFor(subject);
            Phone.Tap(subject);
            Phone.WaitFor("Skip Instructions");
            Phone.Tap("Skip Instructions");
            return Phone.WaitFor("Record Video");
        }

        /// <summary>
        /// A slider is numbered one after its label, as in "[7] Speed" followed by "[8] slider".
        /// </summary>
        void Slide(string screen, string label, double value) => Phone.Slide((NumberOf(screen, label) + 1).ToString(), value);

        double FontSize => Phone.Invoke(() => Settings.cameraScreen.LBNotes.FontSize);

        [Fact]
        public void ThePickedScriptScrollsOverTheCamera_SlidersAreKept_AndThePickerSwitchesScripts()
        {
            StartLoggedIn();
            var screen = OpenCamera();
            // Title, an empty line, then the full text, joined by " / ".
            Assert.Contains("Good morning everyone /  / Good morning everyone and thank you", screen);
            Slide(screen, "Text Size", 1);
            Slide(screen, "Speed", 0.6);
            Slide(screen, "Opacity", 0.3);
            Slide(screen, "Area", 0.5);
            Phone.WaitFor("(scrolled");

            Phone.Tap("Scripts");
            Phone.WaitFor("[Search: ]");
            Phone.Tap("Welcome back to");
            Phone.WaitFor("Welcome back to /  / Welcome back to the evening bulletin.");
            Phone.Back();
            Phone.WaitFor("Create your own script");

            // After a restart, each slider keeps its value, and Text Size 1 gives font size 25.
            Start();
            screen = OpenCamera();
            Assert.Contains("[6] slider 1.00\n[7] Speed\n[8] slider 0.60\n[9] Opacity\n[10] slider 0.30\n[11] Area\n[12] slider 0.50", screen);
            Assert.Equal(25, FontSize);
        }

        [Fact]
        public void TextSizeFollowsTheSliderUnlessStopped()
        {
            StartLoggedIn();
            var screen = OpenCamera();
            // Text Size maps 0 to 8 and 1 to 25; the starting 16.5 is the midpoint.
            Assert.Equal(16.5, FontSize);
            Slide(screen, "Text Size", 0);
            Assert.Equal(8, FontSize);
            Phone.Invoke(() =>
            {
                // While the flag is set, a Text Size change leaves the font alone. It is cleared
                // afterwards so later moves apply again.
                Settings.cameraScreen.StopTextSizeEvent = true;
                Settings.cameraScreen.STextSize.Value = 1;
                Settings.cameraScreen.StopTextSizeEvent = false;
            });
            Assert.Equal(8, FontSize);
        }

        [Fact]
        public void RecordingNeedsThePermissions()
        {
            StartLoggedIn();
            // Only the microphone is denied. The finally removes the entry so later tests see the
            // default status.
            CrossPermissions.Current.Statuses[Permission.Microphone] = PermissionStatus.Denied;
            try
            {
                Phone.Tap("Good morning everyone");
                WaitForToast("Please grant all required permissions to use camera recorder");
                Assert.DoesNotContain("Step One", Phone.Look());
            }
            finally
            {
                CrossPermissions.Current.Statuses.Remove(Permission.Microphone);
            }
        }

        static double Duration(string file)
        {
            // ffprobe must be on PATH. These options print the bare duration in seconds, parsed
            // with a '.' decimal point.
            var info = new ProcessStartInfo("ffprobe") { RedirectStandardOutput = true };
            foreach (var a in new[] { "-v", "error", "-show_entries", "format=duration", "-of", "csv=p=0", file })
                info.ArgumentList.Add(a);
            using var p = Process.Start(info);
            return double.Parse(p.StandardOutput.ReadToEnd().Trim(), CultureInfo.InvariantCulture);
        }

        void WaitUntilSaved()
        {
            // Waits up to about 30 s for saving to end, then requires the Record button back.
            for (var i = 0; i < 300 && Phone.Look().Contains("Saving your video.."); i++)
                Thread.Sleep(100);
            Assert.Contains("[14] Record", Phone.Look());
        }

        string RecordedVideo()
        {
            Phone.WaitFor("Saving your video..");
            WaitUntilSaved();
            var focus = Path.Combine(Storage, "sdcard", "Focus");
            // After merging, Temp is empty, the logo exists and exactly one mp4 remains.
            Assert.Empty(Directory.GetFiles(Path.Combine(focus, "Temp")));
            Assert.True(File.Exists(Path.Combine(focus, "Logo.png")));
            return Assert.Single(Directory.GetFiles(focus, "*.mp4"));
        }

        [Fact]
        public void ARecordingIsSavedAsOneVideo()
        {
            StartLoggedIn();
            OpenCamera();
            Phone.Tap("Record");
            Phone.WaitFor("[14] Stop");
            Thread.Sleep(3000);
            Phone.Tap("Stop");
            Phone.WaitFor("Saving your video..");
            // A tap outside must not dismiss the saving message.
            Phone.Outside();
            Assert.Contains("Saving your video..", Phone.Look());
            var video = RecordedVideo();
            // 3 s of recording, with 0.5 s below and 1.5 s above allowed for start and stop
            // delays.
            Assert.InRange(Duration(video), 2.5, 4.5);
            Assert.True(Settings.RecordParts.Single().MergeCompleted);
        }

        [Fact]
        public void StoppingBeforeAnyFrameIsWrittenSavesNothing()
        {
            StartLoggedIn();
            OpenCamera();
            Phone.Tap("Record");
            Phone.WaitFor("[14] Stop");
            Phone.Tap("Stop");
            WaitUntilSaved();
            // With no frame written, no part is kept and no mp4 exists anywhere under sdcard.
            Assert.Empty(Settings.RecordParts);
            Assert.Empty(Directory.GetFiles(Path.Combine(Storage, "sdcard"), "*.mp4", SearchOption.AllDirectories));
        }

        [Fact]
        public void AtTheMaximumDurationTheRecordingGoesOnInANewSegment_AndBothAreJoined()
        {
            StartLoggedIn();
            OpenCamera();
            Phone.Tap("Record");
            Phone.WaitFor("[14] Stop");
            Thread.Sleep(2000);
            // Calls the info listener as the recorder would at its time limit; a second part must
            // start at once.
            Phone.Invoke(() => new MyOnInfoListener().OnInfo(CameraPreviewRenderer.recorder, MediaRecorderInfo.MaxDurationReached, 0));
            Assert.Equal(2, Settings.RecordParts.Count);
            Thread.Sleep(2000);
            Phone.Tap("Stop");
            var video = RecordedVideo();
            // About 2 s plus 2 s across both parts, within 3.5 to 5.5 s.
            Assert.InRange(Duration(video), 3.5, 5.5);
            Assert.All(Settings.RecordParts, part => Assert.True(part.MergeCompleted));
        }
    }
}
