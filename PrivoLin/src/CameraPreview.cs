using Xamarin.Forms;

namespace PrivoLin
{
    /// <summary>
    /// The camera picture, drawn by the platform's renderer. Changing Record starts or stops a
    /// recording there.
    /// </summary>
    public class CameraPreview : View
    {
        public static readonly BindableProperty CameraProperty =
            BindableProperty.Create("Camera", typeof(CameraOptions), typeof(CameraPreview), CameraOptions.Rear);

        public CameraOptions Camera
        {
            get { return (CameraOptions)GetValue(CameraProperty); }
            set { SetValue(CameraProperty, value); }
        }

        public static readonly BindableProperty RecordProperty =
            BindableProperty.Create("Record", typeof(bool), typeof(CameraPreview), false);

        public bool Record
        {
            get { return (bool)GetValue(RecordProperty); }
            set { SetValue(RecordProperty, value); }
        }
    }
}
