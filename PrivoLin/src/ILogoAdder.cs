using System.Threading.Tasks;

namespace PrivoLin
{
    public interface ILogoAdder
    {
        Task AddLogo(RecordPart recordPart, int index);
        void MergeAll();
        void DeleteFile();
        void SaveText(string filename, string text);
        string LoadText(string filename);
        void Record(RecordOptions options);
    }

    public enum RecordOptions
    {
        Start,
        Stop
    }

    public enum CameraOptions
    {
        /// <summary>
        /// Values are fixed at 0 and 1, so casts to and from int stay stable.
        /// </summary>
        Rear = 0, Front = 1,
    }
}
