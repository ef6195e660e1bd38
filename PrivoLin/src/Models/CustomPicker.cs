using Xamarin.Forms;

namespace PrivoLin
{
    /// <summary>
    /// Adds nothing to Picker in shared code.
    /// </summary>
    public class CustomPicker : Picker
    {
    }
}
