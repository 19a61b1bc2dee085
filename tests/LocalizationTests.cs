/*
 * Tests how the loaded plugin rewrites string tables from JSON files in LocalizationTables, each
 * file named after a table and holding Items of En and Ar pairs. A lookup through
 * GenerateLocalizedString is expected to rewrite the whole table the first time that table object
 * is seen. Each entry whose English matches a non-empty Arabic string takes the Arabic. A table
 * with no file gets a blank template written, and an existing file is left exactly as it was.
 */
using System.Text.Json;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

public class LocalizationTests
{
    static readonly LocalizedStringDatabase Database = new LocalizedStringDatabase();

    /// <summary>
    /// Unlike the example's tables, the keys here start at 0, so entry i holds strings[i].
    /// </summary>
    static StringTable Table(string name, params string[] strings)
    {
        var table = new StringTable { name = name };
        for (int i = 0; i < strings.Length; i++) table.m_TableEntries[i] = new StringTableEntry { Value = strings[i] };
        return table;
    }

    /// <summary>
    /// In this raw string, \\n stays two backslashes and an n, which JSON reads as a backslash and
    /// an n. The Continue entry is still expected to hold a real line break. The Quit item's empty
    /// Ar serves the empty-translation test.
    /// </summary>
    const string MenuFile = """
        { "Items": [
          { "En": "New Game", "Ar": "لعبة جديدة" },
          { "En": "Continue", "Ar": "متابعة\\nالرحلة" },
          { "En": "Quit", "Ar": "" }
        ] }
        """;

    [Fact]
    public void A_tables_strings_come_back_from_its_file_in_arabic()
    {
        using var run = new PluginRun();
        run.Write("LocalizationTables/Menu.json", MenuFile);
        run.Load();
        var menu = Table("Menu", "New Game", "Continue");

        Assert.Equal("لعبة جديدة", Database.GenerateLocalizedString(menu, menu.m_TableEntries[0]));
        // The second entry's Value is read directly after the first lookup, which shows the whole
        // table was rewritten and not only the entry asked for.
        Assert.Equal("متابعة\nالرحلة", menu.m_TableEntries[1].Value);
    }

    [Fact]
    public void An_empty_translation_keeps_the_original()
    {
        using var run = new PluginRun();
        run.Write("LocalizationTables/Menu.json", MenuFile);
        run.Load();
        var menu = Table("Menu", "Quit");

        Assert.Equal("Quit", Database.GenerateLocalizedString(menu, menu.m_TableEntries[0]));
    }

    [Fact]
    public void A_table_is_translated_once_a_load_so_a_later_entry_stays_as_it_is()
    {
        using var run = new PluginRun();
        run.Write("LocalizationTables/Menu.json", MenuFile);
        run.Load();
        var menu = Table("Menu", "Continue");
        Database.GenerateLocalizedString(menu, menu.m_TableEntries[0]);

        // The entry is added after the table's first lookup, so it stays English even though the
        // file has a translation for it.
        var added = menu.m_TableEntries[1] = new StringTableEntry { Value = "New Game" };

        Assert.Equal("New Game", Database.GenerateLocalizedString(menu, added));

        // A new table object with the same name is translated again, so the once-only rule is per
        // table object, not per name.
        var reloaded = Table("Menu", "New Game");
        Assert.Equal("لعبة جديدة", Database.GenerateLocalizedString(reloaded, reloaded.m_TableEntries[0]));
    }

    [Fact]
    public void A_malformed_file_is_logged_and_the_others_still_load()
    {
        using var run = new PluginRun();
        // Broken.json ends after its opening bracket, so it cannot be parsed. Menu.json must still
        // apply, and the logged error must name the broken file.
        run.Write("LocalizationTables/Broken.json", "{ \"Items\": [");
        run.Write("LocalizationTables/Menu.json", MenuFile);
        run.Load();
        var menu = Table("Menu", "New Game");

        Assert.Equal("لعبة جديدة", Database.GenerateLocalizedString(menu, menu.m_TableEntries[0]));
        Assert.Contains("Error loading file", run.Output);
        Assert.Contains("Broken.json", run.Output);
    }

    [Fact]
    public void A_table_with_no_file_gets_a_blank_template()
    {
        using var run = new PluginRun().Load();
        var dialogue = Table("Dialogue", "Hello", "Farewell");

        Assert.Equal("Hello", Database.GenerateLocalizedString(dialogue, dialogue.m_TableEntries[0]));

        // Dialogue has no file, so its first lookup writes Dialogue.json, which lists each English
        // string in order with an empty Ar.
        var template = JsonSerializer.Deserialize<JsonElement>(File.ReadAllText(Path.Combine(run.Folder, "LocalizationTables", "Dialogue.json")));
        var items = template.GetProperty("Items").EnumerateArray()
            .Select(item => (item.GetProperty("En").GetString(), item.GetProperty("Ar").GetString()));
        Assert.Equal(new[] { ("Hello", ""), ("Farewell", "") }, items);
    }

    [Fact]
    public void An_existing_file_is_never_overwritten()
    {
        using var run = new PluginRun();
        run.Write("LocalizationTables/Menu.json", MenuFile);
        run.Load();
        // Options is in the table but not in the file.
        var menu = Table("Menu", "New Game", "Options");

        Database.GenerateLocalizedString(menu, menu.m_TableEntries[0]);

        // The file must still equal MenuFile exactly, so no template or missing item is written
        // into it.
        Assert.Equal(MenuFile, File.ReadAllText(Path.Combine(run.Folder, "LocalizationTables", "Menu.json")));
    }
}
