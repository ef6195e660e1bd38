using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Hardware;
using Android.Media;
using Android.Runtime;
using BraveLio.FocusDroid;
using BraveLio.LogoAdder;
using PrivoLin;
using PrivoLin.Droid;


using Java.IO;
using Java.Lang;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using File = System.IO.File;

[assembly: ExportRenderer(typeof(PrivoLin.CameraPreview), typeof(CameraPreviewRenderer))]
namespace PrivoLin.Droid
{
    public class CameraPreviewRenderer : ViewRenderer<PrivoLin.CameraPreview, CameraPreview>
    {
        private CameraPreview cameraPreview;
        public static MediaRecorder recorder;
        /// <summary>
        /// A per-instance toggle. Each "Record" property change flips it. The listener never
        /// changes it, so it stays true across every 30-second rollover until the next toggle stops
        /// recording.
        /// </summary>
        private bool IsRecording = false;
        /// <summary>
        /// This surface is captured from the native view's holder when recording first starts.
        /// MyOnInfoListener reuses it as the preview display for every later segment recorder.
        /// </summary>
        public static Android.Views.Surface Surface;

		public CameraPreviewRenderer(Context context) : base(context)
        {
            
        }
        

        /// <summary>
        /// The native view is created only while Control is null, so it is built once per renderer.
        /// Each time a new element is attached, the camera is opened again. Its handle goes into
        /// the static CameraPreview.Preview, which both the start path and the rollover path record
        /// from.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<PrivoLin.CameraPreview> e)
        {
            base.OnElementChanged(e);

            if(Control == null)
            {
                cameraPreview = new CameraPreview(Context);
                SetNativeControl(cameraPreview);
            }

            if(e.NewElement != null)
            {
                // The element's Camera enum value is cast and used directly as the hardware camera
                // id passed to Camera.Open.
                CameraPreview.Preview = Android.Hardware.Camera.Open((int)e.NewElement.Camera);
            }
        }


		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            // Any property whose name contains "Record" triggers this block. The property's new
            // value is never read; IsRecording alone decides whether to start or stop.
            if (e.PropertyName.Contains("Record"))
            {
                    if (!IsRecording)
                    {
                        // The part list is replaced at every start, so entries from an earlier
                        // session are dropped. Its single entry is the file this recorder is about
                        // to write.
                        Settings.RecordParts = new List<RecordPart>();
                        var path = GetPath();
                        Settings.RecordParts.Add(new RecordPart()
                        {
                            MergeCompleted = false,
                            RecordPath = path
                        });
                        Surface = Control.holder.Surface;

                        //Start RecordVideo
                        recorder = new MediaRecorder();
                        // The preview is rotated 90 degrees for portrait, while the output is
                        // hinted at 270 degrees for the front-facing sensor and 90 for the back
                        // one.
                        CameraPreview.Preview.SetDisplayOrientation(90);
                        // Unlock releases the camera so another process can use it. It has to come
                        // before SetCamera so the recorder can take control of the device.
                        CameraPreview.Preview.Unlock();
                        recorder.SetCamera(CameraPreview.Preview);
                        // The video and audio sources must be set before SetProfile, which applies
                        // the output format and encoders from the profile. All of these and the
                        // output file must be set before Prepare.
                        recorder.SetVideoSource(VideoSource.Camera);
                        recorder.SetAudioSource(AudioSource.Mic);
                        recorder.SetOutputFile(path);
                        recorder.SetPreviewDisplay(Surface);
                        recorder.SetOrientationHint(Element.Camera == CameraOptions.Front ? 270 : 90);

                        CamcorderProfile profile = CamcorderProfile.Get(CamcorderQuality.Q480p);
                        recorder.SetProfile(profile);
                        // 30005 ms gives segments of about 30 seconds; reaching it raises
                        // MaxDurationReached in MyOnInfoListener, which starts the next segment.
                        recorder.SetMaxDuration(30005);

                        // Each recorder gets its own listener instance.
                        recorder.SetOnInfoListener(new MyOnInfoListener());
                        recorder.Prepare();
                        recorder.Start();
                        IsRecording = true;
                        MainActivity.CreateFiles();

                    }
                    else
                    {
                        // The recorder is null only if no recording has started since the static
                        // field was loaded.
                        if (recorder != null)
                        {
                            try
                            {
                                // Stop finalizes the current segment. The last entry, which is the
                                // file this recorder wrote, is then given to LogoAdder together
                                // with its position in the list. For example, after two rollovers
                                // the list holds three parts and index 2 is passed.
                                recorder.Stop();
                                recorder.Release();

                                var logoAdder = new LogoAdder();
                                logoAdder.AddLogo(Settings.RecordParts[Settings.RecordParts.Count - 1], Settings.RecordParts.Count - 1);
                            }
                            catch(System.Exception ex)
                            {
                                // If stopping, releasing or stamping throws, the recorder is
                                // released and the last part is discarded: its file is deleted if
                                // it exists and its entry is removed.
                                recorder.Release();
                                var number = Settings.RecordParts.Count - 1;
                                if (File.Exists(Settings.RecordParts[number].RecordPath))
                                {
                                    File.Delete(Settings.RecordParts[number].RecordPath);
                                }
                                Settings.RecordParts.RemoveAt(number);
                            }

                            // The flag is reset on both the success and failure paths, so the next
                            // "Record" change always starts a new session.
                            IsRecording = false;
                        }
                    }
                
            }
			
			base.OnElementPropertyChanged(sender, e);
		}

		/// <summary>
		/// The Focus/Temp folder on external storage is created if it is missing. The returned file
		/// name carries a timestamp to the second with space separators, so two calls within the
		/// same second give the same path.
		/// </summary>
		public static string GetPath()
        {
            var saveDir = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Focus/Temp");
            if (!saveDir.Exists())
            {
                saveDir.Mkdirs();
            }


            // Segments are about 30 seconds apart, so successive rollover paths differ at second
            // precision.
            return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Focus/Temp/Focus_" + System.DateTime.Now.ToString("dd MM yyyy HH mm ss") + ".mp4";
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Handles the recorder's duration limit by rolling over to a new segment. It stops the full
    /// recorder and hands that segment on, then builds a new recorder with the same settings that
    /// writes to a fresh path and repeats this when its own limit is hit.
    /// </summary>
    public class MyOnInfoListener : Java.Lang.Object, MediaRecorder.IOnInfoListener
    {
        /// <summary>
        /// Starts at 1 and goes up by one at each rollover. Because it is static, it counts across
        /// all listener instances and is not reset here when a new session starts.
        /// </summary>
        public static int Index = 1;
        public void OnInfo(MediaRecorder mr, [GeneratedEnum] MediaRecorderInfo what, int extra)
        {
            // Fired when the 30005 ms limit set on the recorder is hit; any other info code is
            // ignored and recording stays as it is.
            if (what == MediaRecorderInfo.MaxDurationReached)
            {
                Index++;

                // The path for the next segment is taken before the old recorder is stopped.
                var path = CameraPreviewRenderer.GetPath();

                // Stop, Release and the logo stamp share one try. If any of them throws, the
                // recorder is released and the finished part is dropped, as a failed stop does.
                try
                {
                    CameraPreviewRenderer.recorder.Stop();
                    CameraPreviewRenderer.recorder.Release();

                    var logoAdder = new LogoAdder();
                    logoAdder.AddLogo(Settings.RecordParts[Settings.RecordParts.Count - 1], Settings.RecordParts.Count - 1);
                }
                catch
                {
                    CameraPreviewRenderer.recorder.Release();
                    var number = Settings.RecordParts.Count - 1;
                    if (File.Exists(Settings.RecordParts[number].RecordPath))
                    {
                        File.Delete(Settings.RecordParts[number].RecordPath);
                    }
                    Settings.RecordParts.RemoveAt(number);
                }

                // The next part is appended after the finished one is handed on, so the last
                // entry in RecordParts is always the file currently being written.
                Settings.RecordParts.Add(new RecordPart()
                {
                    MergeCompleted = false,
                    RecordPath = path
                });

                // Creating the recorder and reattaching the camera share a try block whose
                // exceptions are swallowed. The configuration below then runs on whatever recorder
                // the static field holds.
                try
                {
                    CameraPreviewRenderer.recorder = new MediaRecorder();
                    CameraPreview.Preview.SetDisplayOrientation(90);
                    CameraPreview.Preview.Unlock();
                    CameraPreviewRenderer.recorder.SetCamera(CameraPreview.Preview);
                }
                catch
                {
                }
                CameraPreviewRenderer.recorder.SetVideoSource(VideoSource.Camera);
                CameraPreviewRenderer.recorder.SetAudioSource(AudioSource.Mic);

                CameraPreviewRenderer.recorder.SetOutputFile(path);
                // This reuses the surface captured when the session started, because the listener
                // holds no reference to the renderer.
                CameraPreviewRenderer.recorder.SetPreviewDisplay(CameraPreviewRenderer.Surface);
                // Front or back is read from Settings.cameraScreen.Preview rather than from a
                // renderer element, since this static context has no Element.
                CameraPreviewRenderer.recorder.SetOrientationHint(Settings.cameraScreen.Preview.Camera == CameraOptions.Front ? 270 : 90);

                CamcorderProfile profile = CamcorderProfile.Get(CamcorderQuality.Q480p);
                
                CameraPreviewRenderer.recorder.SetProfile(profile);
                // Setting the same limit makes this recorder raise MaxDurationReached again, which
                // keeps the chain of segments going until the user stops recording.
                CameraPreviewRenderer.recorder.SetMaxDuration(30005);

                CameraPreviewRenderer.recorder.SetOnInfoListener(new MyOnInfoListener());

                CameraPreviewRenderer.recorder.Prepare();
                CameraPreviewRenderer.recorder.Start();
            }
        }
    }

    /// <summary>
    /// Centres the picker's displayed text horizontally once the base renderer has created the
    /// control.
    /// </summary>
    public class CustomPickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        public CustomPickerRenderer() : base()
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            // Original control/element is set within base.OnElementChanged - No need for asigning any control or even get one.
            if (Control != null)
            {
                this.Control.Gravity = Android.Views.GravityFlags.CenterHorizontal;
            }
        }
    }

    /// <summary>
    /// Tints the slider's track and thumb white. SrcIn keeps each drawable's alpha shape and
    /// replaces its colour.
    /// </summary>
    public class CustomSliderRenderer : SliderRenderer
    {
        public CustomSliderRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);

            // Original control/element is set within base.OnElementChanged - No need for asigning any control or even get one.
            if (e.NewElement != null)
            {
                // The colour is parsed from hex twice, once for the track and once for the thumb.
                var Colour = "#ffffff";

                Control.ProgressDrawable.SetColorFilter(
                    Color.FromHex(Colour).ToAndroid(),
                    Android.Graphics.PorterDuff.Mode.SrcIn);

                Control.Thumb.SetColorFilter(
                    Color.FromHex(Colour).ToAndroid(),
                    Android.Graphics.PorterDuff.Mode.SrcIn);
            }
        }
    }

    public class CustomLabelRenderer : LabelRenderer
    {
        public CustomLabelRenderer() : base()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
        }

        /// <summary>
        /// On each drawable state change of a child, the label's text is reassigned to itself.
        /// Formatted text is used when it is non-empty, and plain text otherwise. Any exception is
        /// swallowed, so a state change never propagates an error from here.
        /// </summary>
        public override void ChildDrawableStateChanged(Android.Views.View child)
        {
            try
            {
                base.ChildDrawableStateChanged(child);

                if (Control != null && Control.Text != null)
                {
                    if (Control.TextFormatted.Length() > 0)
                    {
                        Control.TextFormatted = Control.TextFormatted;
                    }
                    else
                    {
                        Control.Text = Control.Text;
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }
    }
    /// <summary>
    /// Image helpers behind IImageResizer. Both methods decode a byte array and return JPEG bytes.
    /// </summary>
    class ImageResizer : IImageResizer
    {

        #region IImageResizer implementation methods

        /// <summary>
        /// The image is decoded at a reduced resolution chosen by CalculateInSampleSize from the
        /// crop size against the output size. The rectangle is then cut out in decoded coordinates
        /// and scaled by one factor on both axes. Output height therefore follows the width ratio,
        /// and the result is compressed at JPEG quality 50.
        /// </summary>
        public byte[] CropImage(byte[] photoToCropBytes, Xamarin.Forms.Rectangle rectangleToCrop, double outputWidth, double outputHeight)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                int sampleSize = CalculateInSampleSize((int)rectangleToCrop.Width, (int)rectangleToCrop.Height, (int)outputWidth, (int)outputHeight);
                var options = new Android.Graphics.BitmapFactory.Options { InSampleSize = sampleSize };
                using (var bitmap = Android.Graphics.BitmapFactory.DecodeByteArray(photoToCropBytes, 0, photoToCropBytes.Length, options))
                {
                    var matrix = new Android.Graphics.Matrix();
                    // The scale undoes the sample size: with width 2000, output 500 and sample size
                    // 2, the 1000-pixel decoded crop is scaled by 0.5 to reach 500.
                    double scale = outputWidth / rectangleToCrop.Width * sampleSize;
                    matrix.PostScale((float)scale, (float)scale);
                    // Crop coordinates are divided by the sample size because the decoded bitmap
                    // is that many times smaller. For example, X 400 with sample size 2 becomes
                    // 200.
                    using (var resizedBitmap = Android.Graphics.Bitmap.CreateBitmap(bitmap, (int)(rectangleToCrop.X / sampleSize), (int)(rectangleToCrop.Y / sampleSize), (int)(rectangleToCrop.Width / sampleSize), (int)(rectangleToCrop.Height / sampleSize), matrix, true))
                    {
                        resizedBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 50, ms);
                        return ms.ToArray();
                    }
                }
            }
        }

        #endregion

        #region Helper methods
        /// <summary>
        /// Doubles the sample size while both half dimensions divided by it stay above the output.
        /// Trace: input 2000x1500 with output 500x500 gives halves of 1000x750; 1000/1 &gt; 500 and
        /// 750/1 &gt; 500, so the size becomes 2; then 1000/2 = 500 is not greater than 500, so 2
        /// is returned. Input that already fits returns 1.
        /// </summary>
        public static int CalculateInSampleSize(int inputWidth, int inputHeight, int outputWidth, int outputHeight)
        {
            int inSampleSize = 1;
            if (inputHeight > outputHeight || inputWidth > outputWidth)
            {
                int halfHeight = inputHeight / 2;
                int halfWidth = inputWidth / 2;
                while (((halfHeight / inSampleSize) > outputHeight) && ((halfWidth / inSampleSize) > outputWidth))
                {
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }

        /// <summary>
        /// Scales to the exact width and height after truncating them to int, so the aspect ratio
        /// is not preserved. Filtering is off, and the output is encoded as JPEG at quality 100.
        /// </summary>
        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            using (var decoded = Android.Graphics.BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length))
            using (var bitmap = Android.Graphics.Bitmap.CreateScaledBitmap(decoded, (int)width, (int)height, false))
            using (var ms = new System.IO.MemoryStream())
            {
                bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, ms);
                return ms.ToArray();
            }
        }
        #endregion
    }

    /// <summary>
    /// Shows a short or long toast, using MainActivity.Main as the context.
    /// </summary>
    public class MyToast : IMyToast
    {
        public void MakeText(string Text, bool Short)
        {
            Android.Widget.Toast.MakeText(MainActivity.Main, Text, Short ? Android.Widget.ToastLength.Short : Android.Widget.ToastLength.Long).Show();
        }
    }
}
