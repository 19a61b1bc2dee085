// Stand-in for Unity Localization: string tables with their entries, and the database that turns a
// table's entry into the string shown on screen.
using System.Runtime.CompilerServices;

namespace UnityEngine.Localization.Tables
{
    public class StringTableEntry
    {
        public string Value { get; set; }
    }

    public class StringTable : Object
    {
        public Dictionary<long, StringTableEntry> m_TableEntries { get; } = new Dictionary<long, StringTableEntry>();
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalizedStringDatabase
    {
        /// <summary>The entry's current text, as the database gives it once the table has been found.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GenerateLocalizedString(Tables.StringTable table, Tables.StringTableEntry entry) => entry?.Value;
    }
}
