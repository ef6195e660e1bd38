namespace PrivoLin
{
    /// <summary>
    /// One recorded segment; MergeCompleted is set once the logo is stamped on it.
    /// </summary>
    public class RecordPart
    {
        public string RecordPath { get; set; }
        public bool MergeCompleted { get; set; }
    }
}
