using System;

namespace PrivoLin
{
    /// <summary>
    /// One script. A script the user writes is editable; the samples from the server are not.
    /// </summary>
    public class NotesDetails
    {
        public string Subject { get; set; }
        public string Notes { get; set; }
        public DateTime Date { get; set; }
        public bool Editable { get; set; } = true;
    }
}
