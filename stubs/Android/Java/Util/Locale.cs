// Stand-in for java.util.Locale (Mono.Android): the default locale comes from the phone's locale
// setting (StandIn.Phone.LocaleCountry).
namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        private Locale(string language, string country)
        {
            Language = language;
            Country = country;
        }

        public static Locale Default
        {
            get
            {
                string country = StandIn.Phone.LocaleCountry ?? "";
                return new Locale(LanguageOf(country.ToUpperInvariant()), country);
            }
        }

        public string Country { get; }

        public string Language { get; }

        // The main language of the countries the phone is set to; English elsewhere.
        private static string LanguageOf(string country) => country switch
        {
            "TW" or "CN" or "HK" or "MO" => "zh",
            "JP" => "ja",
            "KR" => "ko",
            "DE" or "AT" => "de",
            "FR" => "fr",
            "RU" => "ru",
            "TR" => "tr",
            _ => "en",
        };
    }
}
