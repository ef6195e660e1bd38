using System.Collections.Generic;

namespace PrivoLin
{
    /// <summary>
    /// The state saved between runs as Cash.txt. FirstTime stays true until a language is chosen
    /// on a fresh install.
    /// </summary>
    public class Cash
    {
        public string Language { get; set; }
        public bool LogedIn { get; set; }
        public bool FirstTime { get; set; } = true;
        public List<NotesDetails> NotesDetailsList { get; set; }
        public ScriptSettings ScriptSettings { get; set; }
        public ProfileInfo ProfileInfo { get; set; }
        public User User { get; set; }
    }

    public class ScriptSettings
    {
        public double AreaSize { get; set; }
        public double Opacity { get; set; }
        public double Speed { get; set; }
        public double TextSize { get; set; }
    }
}
