using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BraveLio.FocusDroid;
using FFMpegCore;
using PrivoLin;

namespace BraveLio.LogoAdder
{
    /// <summary>
    /// The head's ILogoAdder: saved text files in the app's files directory, and the recorded
    /// segments stamped with the logo and joined into one video in the Focus folder.
    /// </summary>
    public class LogoAdder : ILogoAdder
    {
        internal static string FocusDir => Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Focus");

        public void SaveText(string filename, string text)
        {
            File.WriteAllText(Path.Combine(MainActivity.Main.FilesDir.AbsolutePath, filename), text);
        }

        public string LoadText(string filename)
        {
            return File.ReadAllText(Path.Combine(MainActivity.Main.FilesDir.AbsolutePath, filename));
        }

        /// <summary>
        /// Stamps the logo in the top corner of the finished segment, off the UI thread.
        /// MergeCompleted is set even when stamping fails, so the merge never waits forever.
        /// </summary>
        public Task AddLogo(RecordPart recordPart, int index)
        {
            return Task.Run(() =>
            {
                try
                {
                    var stamped = Path.Combine(Path.GetDirectoryName(recordPart.RecordPath), "logo_" + index + ".mp4");
                    FFMpegArguments.FromFileInput(recordPart.RecordPath)
                        .AddFileInput(Path.Combine(FocusDir, "Logo.png"))
                        .OutputToFile(stamped, true, options => options.WithCustomArgument("-filter_complex overlay=10:10 -c:a copy"))
                        .ProcessSynchronously();
                    File.Delete(recordPart.RecordPath);
                    File.Move(stamped, recordPart.RecordPath);
                }
                finally
                {
                    recordPart.MergeCompleted = true;
                }
            });
        }

        /// <summary>
        /// Waits until every part is stamped, then joins them in order into one video.
        /// </summary>
        public void MergeAll()
        {
            while (Settings.RecordParts.Any(part => !part.MergeCompleted))
            {
                Thread.Sleep(100);
            }
            if (Settings.RecordParts.Count == 0)
                return;
            var output = Path.Combine(FocusDir, "Focus_" + DateTime.Now.ToString("dd MM yyyy HH mm ss") + ".mp4");
            FFMpeg.Join(output, Settings.RecordParts.Select(part => part.RecordPath).ToArray()).ProcessSynchronously();
            Settings.SharedFilePath = output;
        }

        public void DeleteFile()
        {
            foreach (var part in Settings.RecordParts)
            {
                File.Delete(part.RecordPath);
            }
        }

        public void Record(RecordOptions options)
        {
            Settings.cameraScreen.Preview.Record = options == RecordOptions.Start;
        }
    }
}
