/*
 * Holds one displayed note entry: formatted subject and body text, a tag, an index and a NotesView
 * item.
 */
using System;

namespace PrivoLin
{
 public   class NotesViewItem
    {
        public Xamarin.Forms.FormattedString Subject { get; set; }
        public Xamarin.Forms.FormattedString Words { get; set; }
        public string Tag { get; set; }
        public int Index { get; set; }
        public NotesView Item { get; set; }

    }
}
