using Android.Content;
using Android.Views;

namespace PrivoLin.Droid
{
    /// <summary>
    /// The native preview: the renderer records onto its surface with the camera in Preview.
    /// </summary>
    public class CameraPreview : SurfaceView
    {
        public static Android.Hardware.Camera Preview;
        public ISurfaceHolder holder;

        public CameraPreview(Context context) : base(context)
        {
            holder = Holder;
        }
    }
}
