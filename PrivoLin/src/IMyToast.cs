namespace PrivoLin
{
    public interface IMyToast
    {
        /// <summary>
        /// Short picks between a brief and a longer display time.
        /// </summary>
        void MakeText(string Text, bool Short);
    }
}
