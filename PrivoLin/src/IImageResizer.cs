using Xamarin.Forms;

namespace PrivoLin
{
    /// <summary>
    /// Platform service that takes image bytes and returns new bytes.
    /// </summary>
    public interface IImageResizer
    {
        byte[] ResizeImage(byte[] imageData, float width, float height);
        byte[] CropImage(byte[] photoToCropBytes, Rectangle rectangleToCrop, double outputWidth, double outputHeight);
    }
}
