using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using HarmonyLib;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the plugin as BepInEx makes it: a game folder of its own holding the built plugin
/// (and x64/TextReshaping.dll unless left out), the plugin loaded afresh so its statics are new, and
/// the console captured. Dispose takes the plugin's patches off again.
/// </summary>
sealed class PluginRun : IDisposable
{
    static readonly string BuiltPlugin = typeof(PluginRun).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
        .Single(a => a.Key == "PluginDir").Value;

    readonly string root = Directory.CreateTempSubdirectory("tortato").FullName;
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    public PluginRun(bool withLibrary = true)
    {
        Folder = Path.Combine(root, "BepInEx", "plugins", "TortaTo");
        Directory.CreateDirectory(Path.Combine(Folder, "x64"));
        File.Copy(Path.Combine(BuiltPlugin, "TLF_Alvevan.dll"), Path.Combine(Folder, "TLF_Alvevan.dll"));
        if (withLibrary)
            File.Copy(Path.Combine(BuiltPlugin, "x64", "TextReshaping.dll"), Path.Combine(Folder, "x64", "TextReshaping.dll"));
        Paths.PluginPath = Path.Combine(root, "BepInEx", "plugins");
        SceneManager.LoadScene("MAIN SCREEN");
        Console.SetOut(output);
    }

    /// <summary>The plugin's folder, BepInEx/plugins/TortaTo.</summary>
    public string Folder { get; }

    public string Output => output.ToString();

    public PluginRun Load()
    {
        var assembly = new PluginContext().LoadFromAssemblyPath(Path.Combine(Folder, "TLF_Alvevan.dll"));
        var plugin = (BasePlugin)Activator.CreateInstance(assembly.GetType("TLF_Alvevan.Plugin"));
        plugin.Load();
        return this;
    }

    public void Write(string relativePath, string text) => Write(relativePath, System.Text.Encoding.UTF8.GetBytes(text));

    public void Write(string relativePath, byte[] data)
    {
        string path = Path.Combine(Folder, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    /// <summary>A new enabled text at the end of a hierarchy path such as "Root/Info/Text".</summary>
    public static TextMeshProUGUI Text(string path)
    {
        GameObject created = null;
        foreach (string name in path.Split('/'))
        {
            var parent = created?.transform;
            created = new GameObject(name);
            created.transform.SetParent(parent);
        }
        return created.AddComponent<TextMeshProUGUI>();
    }

    public void Dispose()
    {
        // By owner: the copies of the plugin share one module id, so Harmony can't tell their patch methods apart.
        var harmony = new Harmony("ALVEVAN");
        foreach (var original in Harmony.GetAllPatchedMethods().ToList())
            harmony.Unpatch(original, HarmonyPatchType.All, "ALVEVAN");
        Console.SetOut(console);
        Directory.Delete(root, true);
    }

    /// <summary>Windows gives every process its kernel32; here the stand-in lies beside the tests.</summary>
    class PluginContext : AssemblyLoadContext
    {
        protected override IntPtr LoadUnmanagedDll(string name) =>
            name == "kernel32" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libkernel32.so")) : IntPtr.Zero;
    }
}
