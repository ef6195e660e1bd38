/*
 * Plain all-string account record, including a token and the date that goes with it.
 */
namespace PrivoLin
{
    public class User
    {
        public string id { get; set; }

        public string email { get; set; }

        public string name { get; set; }

        public string status { get; set; }

        public string token_date { get; set; }

        public string token { get; set; }
    }
}
