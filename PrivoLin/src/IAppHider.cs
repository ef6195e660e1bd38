namespace PrivoLin
{
    /// <summary>
    /// Platform service. Shared code only requests hiding and gets nothing back.
    /// </summary>
    public interface IAppHider
    {
        void HideApp();
    }
}
