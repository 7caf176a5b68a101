using System.Globalization;

// gives the program's strings by their keys.
internal static class StringLookup {
    /// <summary>
    /// The strings stay hidden: each key gives its own text, so Get(-2067585455) is "-2067585455".
    /// </summary>
    public static string Get(int stringKey) {
        // the key's own text.
        return stringKey.ToString(CultureInfo.InvariantCulture);
    }
}
