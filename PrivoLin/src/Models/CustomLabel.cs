using Xamarin.Forms;

namespace PrivoLin
{
    /// <summary>
    /// Label with a string Tag and an underline flag that is off by default.
    /// </summary>
    public class CustomLabel : Label
    {
        public static readonly BindableProperty TagProperty =
            BindableProperty.Create("Tag",
                typeof(string),
                typeof(CustomLabel),
                "",
                BindingMode.OneWay);

        /// <summary>
        /// NotesView parses Tag as an int when its arrow is tapped, so Tag must hold a whole number
        /// by then.
        /// </summary>
        public string Tag
        {
            get { return (string)GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }

        public static readonly BindableProperty IsUnderlinedProperty =
            BindableProperty.Create("IsUnderlined",
                typeof(bool),
                typeof(CustomLabel),
                false,
                BindingMode.OneWay);

        public bool IsUnderlined
        {
            get { return (bool)GetValue(IsUnderlinedProperty); }
            set { SetValue(IsUnderlinedProperty, value); }
        }
    }
}
