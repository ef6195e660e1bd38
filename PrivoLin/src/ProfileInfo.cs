/*
 * Describes a member profile as the service returns it. Every field is a string, and each property
 * name is written exactly as its JSON key so Json.NET can fill it. ProfileInfoResult is the
 * envelope that Settings.GetProfileInfoAsync deserializes after GetJson unwraps the reply, and its
 * data becomes the cached profile.
 */
namespace PrivoLin
{
    public class ProfileInfo
    {
        public string id { get; set; }
        public string status { get; set; }
        public string updated { get; set; }
        public string reg_date { get; set; }
        public string last_login { get; set; }
        public string name { get; set; }
        public string short_desc { get; set; }
        public string lang { get; set; }
        public string email { get; set; }
        public string gender { get; set; }
        public string nationality { get; set; }
        public string qualifications { get; set; }
        public string residence { get; set; }
        public string position { get; set; }
        public string foundation { get; set; }
        public string description { get; set; }
        public string family { get; set; }
        public string image { get; set; }
        public string dob { get; set; }
        public string phone { get; set; }
        public string pwd { get; set; }
        public string address { get; set; }
        public string pobox { get; set; }
        public string facebook { get; set; }
        public string twitter { get; set; }
        public string instagram { get; set; }
        public string linkedin { get; set; }
        public string allow_autocue { get; set; }
        public string hear_about { get; set; }
    }
    /// <summary>
    /// Envelope around the profile. error and msg are the same status pair that CheckError reads,
    /// where an error of "0" signals success.
    /// </summary>
    public class ProfileInfoResult
    {
        public ProfileInfo data { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
    }
}
