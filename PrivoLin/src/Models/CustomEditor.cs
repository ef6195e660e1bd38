using Xamarin.Forms;

namespace PrivoLin
{
    /// <summary>
    /// An Editor whose text alignment the screens set as TextAlignment.
    /// </summary>
    public class CustomEditor : Editor
    {
        public TextAlignment TextAlignment { get; set; }
    }
}
