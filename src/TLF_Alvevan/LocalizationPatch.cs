/*
 * Replaces the English text of game string tables with translations read from JSON files, and
 * writes a blank JSON template for each table it meets. Every .json file in a LocalizationTables
 * folder beside the plugin assembly is loaded once, from the static constructor, into
 * translationCache, keyed by file name. A Harmony prefix on
 * LocalizedStringDatabase.GenerateLocalizedString then handles each table instance once. It dumps
 * the table when no file for it exists yet, and it overwrites every entry whose current text has a
 * non-empty translation. LocalizationTable and LocalizationItem give the shape of the JSON that is
 * both read and written.
 */
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;
using System.Reflection;
using System;
using System.Linq;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;

namespace TLF_Alvevan
{
    // ─────────────────────────────────────────────
    // التابع الأول: حفظ وتطبيق الجداول
    // ─────────────────────────────────────────────
    [HarmonyPatch(typeof(LocalizedStringDatabase), nameof(LocalizedStringDatabase.GenerateLocalizedString))]
    class Patch_GenerateLocalizedString_SaveAll
    {
        /// <summary>
        /// Keyed by table instance. Each loaded table is translated once, the first time a string is
        /// generated from it, and again if it is released and loaded anew. Entries added to that
        /// table afterwards are not translated.
        /// </summary>
        private static HashSet<int> processedTables = new HashSet<int>();
        /// <summary>
        /// Maps a table name to a map from English entry text to its translation. Only
        /// LoadAllTranslations writes to it, and after that it is only read.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> translationCache =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Runs before the first Prefix call, so the cache is complete before any table is
        /// processed. Because this is the only caller of LoadAllTranslations, files created later
        /// in the session are not loaded.
        /// </summary>
        static Patch_GenerateLocalizedString_SaveAll()
        {
            LoadAllTranslations();
        }

        static void Prefix(StringTable table)
        {
            if (table == null) return;

            // The table name must equal a JSON file name without its extension, because that is
            // the key in translationCache. A reloaded table is a new instance with a new ID.
            int tableId = table.GetInstanceID();
            if (processedTables.Contains(tableId)) return;

            // The ID is recorded before dumping and applying, so later strings from the same
            // instance skip both steps even if this pass throws.
            processedTables.Add(tableId);
            // Dumping comes first, so a new template file holds the table's own untranslated text.
            // That file does not reach translationCache during this session.
            DumpTableToFile(table);
            ApplyTranslationsToWholeTable(table);
        }

        private static void ApplyTranslationsToWholeTable(StringTable table)
        {
            if (!translationCache.TryGetValue(table.name, out var translations))
            {
                return;
            }

            int changedCount = 0;
            int unchangedCount = 0;

            foreach (var kvp in table.m_TableEntries)
            {
                StringTableEntry entry = kvp.Value;
                if (entry == null || string.IsNullOrEmpty(entry.Value)) continue;

                string original = entry.Value;

                // The lookup uses the entry's current text, not its key, and compares
                // case-sensitively. Every entry with the same English text gets the same
                // translation, and an empty translation leaves the entry as it is.
                if (translations.TryGetValue(original, out string translation) &&
                    !string.IsNullOrEmpty(translation))
                {
                    // A JSON value written as "a\\nb" deserializes to a, backslash, n, b. This
                    // step turns that into a real line break, so both the JSON escape and the
                    // literal backslash-n give a newline.
                    string processed = translation.Replace("\\n", "\n");
                    if (original != processed)
                    {
                        entry.Value = processed;
                        changedCount++;
                    }
                    else
                    {
                        unchangedCount++;
                    }
                }
                else
                {
                    unchangedCount++;
                }
            }
        }

        private static void LoadAllTranslations()
        {
            try
            {
                // The folder sits next to the plugin DLL and is the same folder DumpTableToFile
                // writes to; it is created if missing.
                string folder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LocalizationTables");

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                var files = Directory.GetFiles(folder, "*.json");

                foreach (string file in files)
                {
                    try
                    {
                        string tableName = Path.GetFileNameWithoutExtension(file);

                        string json = File.ReadAllText(file, Encoding.UTF8);
                        // Property names match case-insensitively. A missing property stays null.
                        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                        LocalizationTable loaded = JsonSerializer.Deserialize<LocalizationTable>(json, options);

                        if (loaded?.Items != null)
                        {
                            var map = new Dictionary<string, string>();
                            foreach (var item in loaded.Items)
                            {
                                // Items with empty English text are dropped. When English text
                                // repeats, the last item wins, and a null Ar is stored as empty,
                                // which ApplyTranslationsToWholeTable treats as untranslated.
                                if (!string.IsNullOrEmpty(item.En))
                                {
                                    map[item.En] = item.Ar ?? "";
                                }
                            }
                            translationCache[tableName] = map;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file that fails to read or parse is logged and skipped, and the
                        // remaining files still load.
                        Plugin.Log.LogError($"Error loading file {file}: {ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"Error loading translations: {ex.Message}");
            }
        }

        private static void DumpTableToFile(StringTable table)
        {
            if (table == null) return;

            try
            {
                string folder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LocalizationTables");

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                string fileName = table.name + ".json";
                string filePath = Path.Combine(folder, fileName);

                // An existing file is never overwritten, so translations typed into it survive
                // later dumps of the same table.
                if (File.Exists(filePath)) return;

                var export = new LocalizationTable { Items = new List<LocalizationItem>() };

                foreach (var kvp in table.m_TableEntries)
                {
                    var entry = kvp.Value;
                    if (entry == null) continue;

                    // A null value becomes an empty En string; such rows are dropped again when
                    // the file is loaded.
                    export.Items.Add(new LocalizationItem { En = entry.Value ?? "", Ar = "" });
                }

                var options = new JsonSerializerOptions { WriteIndented = true };
                string newJson = JsonSerializer.Serialize(export, options);

                File.WriteAllText(filePath, newJson, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError($"Error dumping table {table.name}: {ex.Message}");
            }
        }
    }

    // ─────────────────────────────────────────────
    // كلاس JSON
    // ─────────────────────────────────────────────
    public class LocalizationTable
    {
        /// <summary>
        /// If Items is missing or null in a file, no cache entry is made for its table.
        /// </summary>
        [JsonPropertyName("Items")]
        public List<LocalizationItem> Items { get; set; }
    }

    /// <summary>
    /// One row of a table file. En must equal an entry's text exactly, and Ar is its replacement;
    /// dumped rows start with Ar empty.
    /// </summary>
    public class LocalizationItem
    {
        [JsonPropertyName("En")]
        public string En { get; set; }

        [JsonPropertyName("Ar")]
        public string Ar { get; set; }
    }
}
