/*
 * Classifies articles, with Undef as the zero default.
 */
namespace mFAP.Models
{
    public enum ArticleType
    {
        Undef = 0,
        Normal = 1,
        /// <summary>
        /// The numbering skips 2 and 4.
        /// </summary>
        Container = 3,
        Fahrzeug = 5,
        Haus = 6
    }
}
