// Stand-in for Mono.Android: the members the head calls. The device's storage lives in the
// folder of the running Phone.
using System;
using Android.Content;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Phone.Current.ExternalDir);
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>
        /// These metrics are fixed, whereas Android reports the real device's screen.
        /// </summary>
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3 };
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public Java.IO.File FilesDir => new Java.IO.File(Phone.Current.FilesDir);
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        internal void Create(Android.OS.Bundle bundle) => OnCreate(bundle);
        public void Finish() => Phone.Current.Close();
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags { CenterHorizontal = 1 }

    public class View : Java.Lang.Object
    {
        public View(Context context) => Context = context;
        public Context Context { get; }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public virtual void ChildDrawableStateChanged(View child) { }
    }

    public class Surface : Java.Lang.Object { }

    public interface ISurfaceHolder
    {
        Surface Surface { get; }
    }

    public class SurfaceView : View
    {
        class SurfaceHolder : ISurfaceHolder
        {
            public Surface Surface { get; } = new Surface();
        }

        public SurfaceView(Context context) : base(context) { }
        public ISurfaceHolder Holder { get; } = new SurfaceHolder();
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a) { R = r; G = g; B = b; A = a; }
        public int R, G, B, A;
    }

    public class PorterDuff
    {
        public enum Mode { SrcIn }
    }

    public class Matrix
    {
        public float Scale { get; private set; } = 1;
        public void PostScale(float sx, float sy) => Scale *= sx;
    }

    /// <summary>A bitmap that keeps the bytes it was decoded from.</summary>
    public class Bitmap : IDisposable
    {
        public enum CompressFormat { Jpeg }
        internal byte[] Data;
        /// <summary>
        /// The crop rectangle and matrix are ignored, so the source bytes come back unchanged,
        /// whereas Android crops and transforms.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) => new Bitmap { Data = source.Data };
        public static Bitmap CreateScaledBitmap(Bitmap source, int width, int height, bool filter) => new Bitmap { Data = source.Data };
        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream) { stream.Write(Data, 0, Data.Length); return true; }
        public void Dispose() { }
    }

    public static class BitmapFactory
    {
        public class Options
        {
            public int InSampleSize { get; set; }
        }

        /// <summary>
        /// InSampleSize is ignored, so nothing is downsampled as it is on Android.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options options = null) =>
            new Bitmap { Data = data[offset..(offset + length)] };
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public Android.Graphics.Color? ColorFilter { get; private set; }
        public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) => ColorFilter = color;
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast
    {
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() => Phone.Current.ShowToast(text);
    }

    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; }
        public Java.Lang.ICharSequence TextFormatted { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public Android.Views.GravityFlags Gravity { get; set; }
    }

    public class SeekBar : Android.Views.View
    {
        public SeekBar(Context context) : base(context) { }
        public Android.Graphics.Drawables.Drawable ProgressDrawable { get; } = new Android.Graphics.Drawables.Drawable();
        public Android.Graphics.Drawables.Drawable Thumb { get; } = new Android.Graphics.Drawables.Drawable();
    }
}

namespace Android.Hardware
{
    /// <summary>The emulator's camera: opening and unlocking it always works.</summary>
    public class Camera : Java.Lang.Object
    {
        public int Id { get; private set; }
        public static Camera Open(int cameraId) => new Camera { Id = cameraId };
        public void SetDisplayOrientation(int degrees) { }
        public void Unlock() { }
    }
}
