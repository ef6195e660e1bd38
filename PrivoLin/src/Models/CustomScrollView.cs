using Xamarin.Forms;

namespace PrivoLin.Models
{
    public class CustomScrollView : ScrollView
    {
        /// <summary>
        /// Adds nothing to ScrollView in shared code.
        /// </summary>
        public CustomScrollView()
        {
        }
    }
}
