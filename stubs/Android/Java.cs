// Stand-in for the Java types of Mono.Android that the head calls.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public void Dispose() => Dispose(true);
        /// <summary>
        /// Nothing is released here, unlike Mono.Android, which frees the Java handle.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
    }

    public interface ICharSequence
    {
        int Length();
    }

    public class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) => this.value = value ?? "";
        public int Length() => value.Length;
        public override string ToString() => value;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) => AbsolutePath = System.IO.Path.GetFullPath(path);
        public string AbsolutePath { get; }
        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);
        public bool Mkdirs() => System.IO.Directory.CreateDirectory(AbsolutePath).Exists;
    }
}
