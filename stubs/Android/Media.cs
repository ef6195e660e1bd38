// Stand-in for Android.Media: the recorder writes a real MP4 with Debian's ffmpeg from a test
// pattern and a tone, in real time, as an emulator's camera does.
using System;
using System.Diagnostics;
using System.Threading;
using Android.Runtime;

namespace Android.Media
{
    public enum VideoSource { Camera = 1 }

    public enum AudioSource { Mic = 1 }

    public enum CamcorderQuality { Q480p = 4 }

    public enum MediaRecorderInfo { MaxDurationReached = 800 }

    public class CamcorderProfile
    {
        public CamcorderQuality Quality { get; private set; }
        public static CamcorderProfile Get(CamcorderQuality quality) => new CamcorderProfile { Quality = quality };
    }

    public class MediaRecorder : Java.Lang.Object
    {
        public interface IOnInfoListener
        {
            void OnInfo(MediaRecorder mr, [GeneratedEnum] MediaRecorderInfo what, int extra);
        }

        string output;
        int maxDuration;
        IOnInfoListener listener;
        Process ffmpeg;
        Timer timer;

        public void SetCamera(Android.Hardware.Camera camera) { }
        public void SetVideoSource(VideoSource source) { }
        public void SetAudioSource(AudioSource source) { }
        public void SetPreviewDisplay(Android.Views.Surface surface) { }
        public void SetOrientationHint(int degrees) { }
        /// <summary>
        /// The profile is ignored here, whereas Android sets format and size from it. Output is
        /// always 640x480.
        /// </summary>
        public void SetProfile(CamcorderProfile profile) { }
        public void SetOutputFile(string path) => output = path;
        public void SetMaxDuration(int milliseconds) => maxDuration = milliseconds;
        public void SetOnInfoListener(IOnInfoListener listener) => this.listener = listener;

        public void Prepare()
        {
            if (output == null)
                throw new InvalidOperationException("No output file set");
        }

        public void Start()
        {
            var info = new ProcessStartInfo("ffmpeg") { RedirectStandardInput = true, RedirectStandardError = true, UseShellExecute = false };
            foreach (var a in new[] { "-hide_banner", "-loglevel", "error", "-re", "-f", "lavfi", "-i", "testsrc=size=640x480:rate=30", "-re", "-f", "lavfi", "-i", "sine=frequency=440:sample_rate=44100",
                                      "-c:v", "libx264", "-preset", "ultrafast", "-pix_fmt", "yuv420p", "-c:a", "aac", "-y", output })
                info.ArgumentList.Add(a);
            ffmpeg = Process.Start(info);
            ffmpeg.ErrorDataReceived += (s, e) => { };
            ffmpeg.BeginErrorReadLine();
            if (maxDuration > 0)
                timer = new Timer(_ => Phone.Current.Post(() => listener?.OnInfo(this, MediaRecorderInfo.MaxDurationReached, 0)), null, maxDuration, Timeout.Infinite);
        }

        /// <summary>Ends the file: ffmpeg finishes the MP4 when it reads q. As on Android, a stop before any frame was written fails.</summary>
        public void Stop()
        {
            timer?.Dispose();
            if (ffmpeg == null)
                throw new InvalidOperationException("Recorder not started");
            ffmpeg.StandardInput.Write("q");
            ffmpeg.StandardInput.Close();
            ffmpeg.WaitForExit();
            ffmpeg = null;
            var probe = new ProcessStartInfo("ffprobe") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var a in new[] { "-v", "error", "-select_streams", "v", "-show_entries", "stream=codec_type", "-of", "csv=p=0", output })
                probe.ArgumentList.Add(a);
            using (var p = Process.Start(probe))
                if (!p.StandardOutput.ReadToEnd().Contains("video"))
                    throw new InvalidOperationException("stop failed: no video data");
        }

        /// <summary>
        /// Release only stops the timer; Android frees the recorder entirely.
        /// </summary>
        public void Release() => timer?.Dispose();
    }
}
