using System.Collections.Generic;

namespace PrivoLin
{
    /// <summary>
    /// Id is kept as a string; the same Id names the same country in both language lists.
    /// </summary>
    public class Nationality
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The countries offered for nationality and residence; both lists hold the same Ids.
    /// </summary>
    public class NationalityHolder
    {
        /// <summary>
        /// Public, static and not read-only, so any change to these lists is seen by every user of
        /// them.
        /// </summary>
        public static List<Nationality> EnglishNationalities = new List<Nationality>
        {
            new Nationality { Id = "1", Name = "Egypt" },
            new Nationality { Id = "2", Name = "Saudi Arabia" },
            new Nationality { Id = "3", Name = "United Arab Emirates" },
            new Nationality { Id = "4", Name = "Kuwait" },
            new Nationality { Id = "5", Name = "Qatar" },
            new Nationality { Id = "6", Name = "Bahrain" },
            new Nationality { Id = "7", Name = "Oman" },
            new Nationality { Id = "8", Name = "Jordan" },
            new Nationality { Id = "9", Name = "Lebanon" },
            new Nationality { Id = "10", Name = "Morocco" },
            new Nationality { Id = "11", Name = "United Kingdom" },
            new Nationality { Id = "12", Name = "United States" },
        };

        /// <summary>
        /// Same order and Ids as the English list, so index i names the same country in either
        /// language.
        /// </summary>
        public static List<Nationality> ArabicNationalities = new List<Nationality>
        {
            new Nationality { Id = "1", Name = "مصر" },
            new Nationality { Id = "2", Name = "السعودية" },
            new Nationality { Id = "3", Name = "الإمارات العربية المتحدة" },
            new Nationality { Id = "4", Name = "الكويت" },
            new Nationality { Id = "5", Name = "قطر" },
            new Nationality { Id = "6", Name = "البحرين" },
            new Nationality { Id = "7", Name = "عمان" },
            new Nationality { Id = "8", Name = "الأردن" },
            new Nationality { Id = "9", Name = "لبنان" },
            new Nationality { Id = "10", Name = "المغرب" },
            new Nationality { Id = "11", Name = "المملكة المتحدة" },
            new Nationality { Id = "12", Name = "الولايات المتحدة" },
        };
    }
}
