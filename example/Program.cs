// Plays the hosts' part, which no machine here has. BepInEx's: find each plugin DLL below the game
// folder's BepInEx/plugins, create its [BepInPlugin] class and call Load, going on without a plugin
// whose Load throws. The game's: one pass over a main screen, printing what it shows.
// Usage: Example [game folder], by default ./game
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using BepInEx;
using BepInEx.Logging;
using BepInEx.Unity.IL2CPP;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

string gameFolder = args.Length > 0 ? args[0] : "game";
Paths.PluginPath = Path.GetFullPath(Path.Combine(gameFolder, "BepInEx", "plugins"));
var bepInEx = new ManualLogSource("BepInEx");
// Windows gives every process its kernel32; here the stand-in lies beside this program.
AssemblyLoadContext.Default.ResolvingUnmanagedDll += (_, name) =>
    name == "kernel32" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libkernel32.so")) : IntPtr.Zero;

foreach (string file in Directory.GetFiles(Paths.PluginPath, "*.dll", SearchOption.AllDirectories))
{
    Assembly assembly;
    try { assembly = Assembly.LoadFrom(file); }
    catch (BadImageFormatException) { continue; } // a native library, such as x64/TextReshaping.dll

    foreach (Type type in assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BasePlugin))))
    {
        var info = type.GetCustomAttribute<BepInPlugin>();
        if (info == null) continue;
        bepInEx.LogInfo($"Loading [{info.Name} {info.Version}]");
        try { ((BasePlugin)Activator.CreateInstance(type)).Load(); }
        catch (Exception e) { bepInEx.LogError($"Error loading [{info.Name} {info.Version}]: {e.Message}"); }
    }
}

// The game: the main screen, its string tables, texts, font and title image.
SceneManager.LoadScene("MAIN SCREEN");
var database = new LocalizedStringDatabase();
var caudex = new TMP_FontAsset { name = "Caudex-Regular SDF", material = new Material { name = "Caudex-Regular SDF Material" } };
caudex.material.SetTexture("_MainTex", new Texture2D(1024, 1024) { name = "Caudex-Regular SDF Atlas" });
var dialogue = Table("Dialogue", "Old Hermit", "Welcome back, traveller. The gate opens at 12 bells.", "Press E to continue");
var mainMenu = Table("Main Menu", "New Game", "Continue", "Quit");

const string dialogueView = "UI-PlayerStatus(Clone)/NewUI/All The Menus/Dialogue Menu/CANVAS Dialogue/Panel - Dialogue view/";
var texts = new List<(string Path, TMP_Text Text)>
{
    Text(dialogueView + "Speaker", dialogue, 1, TextAlignmentOptions.TopLeft),
    Text(dialogueView + "DialogueText", dialogue, 2, TextAlignmentOptions.TopLeft),
    Text(dialogueView + "Hint", dialogue, 3, TextAlignmentOptions.Left),
    Text("Menu/Main/Content/New Game", mainMenu, 1, TextAlignmentOptions.Center),
    Text("Menu/Main/Content/Continue", mainMenu, 2, TextAlignmentOptions.Center),
    Text("Menu/Main/Content/Quit", mainMenu, 3, TextAlignmentOptions.Center),
    Text("Menu/Main/Content/Copyright", null, 0, TextAlignmentOptions.Center),
    Text("Menu/center 2/Options", null, 0, TextAlignmentOptions.Center),
};

var title = Create("Menu/Main/Title").AddComponent<Image>();
title.enabled = false;
title.sprite = Sprite.Create(new Texture2D(1024, 256) { name = "Title Logo" }, new Rect(0, 0, 1024, 256), new Vector2(0.5f, 0.5f), 100);
title.sprite.name = "Title Logo";
string before = Describe(title.sprite);
title.enabled = true;

Console.WriteLine($"\nThe {SceneManager.GetActiveScene().name} shows:");
foreach (var (path, text) in texts)
    Console.WriteLine($"  {path}\n    \"{text.text}\" right-to-left: {text.isRightToLeftText}, alignment: {text.alignment}");
foreach (var fallback in caudex.fallbackFontAssetTable)
    Console.WriteLine($"  Font {caudex.name}: fallback {fallback.name}, its material samples {fallback.material.GetTexture("_MainTex")?.name}");
if (caudex.fallbackFontAssetTable.Count == 0) Console.WriteLine($"  Font {caudex.name}: no fallback");
Console.WriteLine($"  Image Menu/Main/Title: {before} -> {Describe(title.sprite)}");

StringTable Table(string name, params string[] strings)
{
    var table = new StringTable { name = name };
    for (int i = 0; i < strings.Length; i++) table.m_TableEntries[i + 1] = new StringTableEntry { Value = strings[i] };
    return table;
}

// Shows a string of a table on a new text at the path, as the game's localized texts do; the
// Copyright and Options texts get theirs when they are enabled.
(string, TMP_Text) Text(string path, StringTable table, long entry, TextAlignmentOptions alignment)
{
    var text = Create(path).AddComponent<TextMeshProUGUI>();
    text.font = caudex;
    text.alignment = alignment;
    if (table != null)
    {
        string shown = database.GenerateLocalizedString(table, table.m_TableEntries[entry]);
        Console.WriteLine($"[{table.name}] \"{shown}\"");
        text.text = shown;
    }
    return (path, text);
}

GameObject Create(string path)
{
    Transform parent = null;
    GameObject created = null;
    foreach (string name in path.Split('/'))
    {
        created = new GameObject(name);
        created.transform.SetParent(parent);
        parent = created.transform;
    }
    return created;
}

static string Describe(Sprite sprite) =>
    $"{sprite.texture.name} {sprite.rect.width}x{sprite.rect.height} at {sprite.pixelsPerUnit} pixels per unit";
