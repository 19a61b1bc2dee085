/*
 * The plugin loads a native text-shaping library for the running architecture, then applies the
 * Harmony patches in this assembly. One patch runs after every TMP_Text font assignment. It loads
 * a font asset from an asset bundle on first need and adds it as a fallback to one specific
 * default font. Another patch runs when a UI Image is enabled in the main-screen scene and
 * replaces its sprite with a PNG whose file name comes from the cleaned sprite name. TextReshaper
 * wraps two native exports: text goes in as UTF-16, and the returned native buffer is copied and
 * then released. Native loading has to succeed first, because a loader failure escapes Load before
 * any patch is applied.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text.Json;
using BepInEx;
using BepInEx.Logging;
using BepInEx.Unity.IL2CPP;
using BepInEx.Unity.IL2CPP.Utils;
using UnityEngine;
using HarmonyLib;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using Il2CppInterop.Runtime.Injection;
using Il2CppInterop.Runtime;
using BepInEx.Core.Logging.Interpolation;
using UnityEngine.Bindings;
using Il2CppInterop.Runtime.Runtime;
using Object = UnityEngine.Object;

namespace TLF_Alvevan
{
    [BepInPlugin("com.alvevan.tlf", "Alvevan The Last Faith", "1.1.0")]
    public class Plugin : BasePlugin
    {
        /// <summary>
        /// Hides the instance logger with a static one, so the static patch and loader classes can
        /// log without a plugin instance; it is assigned first in Load, before anything else uses
        /// it.
        /// </summary>
        internal static new ManualLogSource Log;
        private static readonly Harmony Harmony = new Harmony("ALVEVAN");

        /// <summary>
        /// An absolute path under the BepInEx plugins directory that holds the Fonts and Images
        /// subfolders used by the replacers.
        /// </summary>
        public static string ModFolder => Path.Combine(Paths.PluginPath, "TortaTo");
        public override void Load()
        {
            Log = base.Log;
            Log.LogWarning(@"
 
 ███████╗████████╗██████╗ ██████╗ ██████╗ ███████╗ █████╗ ███╗   ███╗
 ██╔════╝╚══██╔══╝██╔══██╗██╔══██╗██╔══██╗██╔════╝██╔══██╗████╗ ████║
 █████╗     ██║   ██████╔╝██║  ██║██████╔╝█████╗  ███████║██╔████╔██║
 ██╔══╝     ██║   ██╔══██╗██║  ██║██╔══██╗██╔══╝  ██╔══██║██║╚██╔╝██║
 ███████╗   ██║   ██║  ██║██████╔╝██║  ██║███████╗██║  ██║██║ ╚═╝ ██║
 ╚══════╝   ╚═╝   ╚═╝  ╚═╝╚═════╝ ╚═╝  ╚═╝╚══════╝╚═╝  ╚═╝╚═╝     ╚═╝
 ╔══════════════════════════════════════════════════════════════╗
 ║ This game has been localized into Arabic by the AlveVan     ║
 ║ Team. All rights are reserved to them.                       ║
 ║ More information: https://team.example/                      ║
 ╚══════════════════════════════════════════════════════════════╝
 ");

            // NativeLoader rethrows on any failure, so an exception here leaves Load and PatchAll
            // below never runs.
            NativeLoader.Load();


            string currentArch = Environment.Is64BitProcess ? "x64" : "x86";


            // ModFolder is already rooted, so Path.Combine discards Paths.PluginPath and checks
            // ModFolder/x64 or ModFolder/x86. NativeLoader instead looks beside the plugin
            // assembly, so the two checks can refer to different places.
            if (!File.Exists(Path.Combine(Paths.PluginPath,ModFolder, currentArch, "TextReshaping.dll")))
            {
                Log.LogError($"[Error] TextReshaping.dll is missing for {currentArch}!");
                // Terminates the whole game process with exit code 1, not just this plugin.
                Environment.Exit(1);
            }

            // Registers every [HarmonyPatch] class in this assembly, here the font setter patch
            // and the Image.OnEnable patch.
            Harmony.PatchAll();
        }
    }

    internal class FontReplacer
    {
        private static readonly string bundleFile = "questv1";
        private static readonly string fontAssetName = "Questv1-Regular SDF";
        /// <summary>
        /// Stays null until the bundle loads and contains an asset with this exact name.
        /// </summary>
        public static TMP_FontAsset customFont;


        [HarmonyPatch(typeof(TMP_Text), "font", MethodType.Setter)]
        public static class FontSetterPatch
        {
            /// <summary>
            /// Retries loading on each font assignment while customFont is null. Once the bundle
            /// itself has loaded, LoadCustomFonts returns early, so a bundle lacking the named
            /// asset leaves customFont null for the rest of the session.
            /// </summary>
            static void Postfix(TMP_Text __instance)
            {
                if (customFont == null)
                {
                    LoadCustomFonts();
                }

                if (customFont == null || __instance.font == null)
                {
                    return;
                }


                if (__instance.font == customFont)
                {
                    return;
                }


                // Only text using this exact font asset name gains the fallback; texts using any
                // other font are left alone.
                if (__instance.font.name == "Caudex-Regular SDF")
                {
                    var defaultFont = __instance.font;
                    // The fallback table belongs to the shared font asset, not to the text
                    // component. This check therefore makes the material work below run once for
                    // that font, not for every text using it.
                    if (!defaultFont.fallbackFontAssetTable.Contains(customFont))
                    {
                        defaultFont.fallbackFontAssetTable.Add(customFont);


                        // Copies the calling text's material so the fallback keeps the default
                        // font's shader and settings, then swaps in the custom font's own glyph
                        // atlas so its characters sample the correct texture.
                        Material newMaterial = new Material(__instance.fontMaterial);


                        Texture customFontAtlas = customFont.material.GetTexture("_MainTex");


                        newMaterial.SetTexture("_MainTex", customFontAtlas);


                        customFont.material = newMaterial;
                    }
                }
            }
        }
        /// <summary>
        /// Kept for the session as the "already loaded" marker; the bundle is never unloaded.
        /// </summary>
        private static AssetBundle loadedBundle;
        public static void LoadCustomFonts()
        {
            if (loadedBundle != null)
                return;


            string bundlePath = Path.Combine(Paths.PluginPath, Plugin.ModFolder, "Fonts", bundleFile);
            if (!File.Exists(bundlePath))
            {
                return;
            }


            // Returns null when the file is not a readable bundle, leaving loadedBundle null so a
            // later call tries again.
            loadedBundle = AssetBundle.LoadFromFile(bundlePath);
            if (loadedBundle == null)
            {
                return;
            }


            customFont = loadedBundle.LoadAsset<TMP_FontAsset>(fontAssetName);
        }
    }

    class NativeLoader
    {
        /// <summary>
        /// A Windows-only API; SetLastError lets Marshal.GetLastWin32Error read the failure code
        /// after the call.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Loads the DLL by full path so it is resident before any P/Invoke call. TextReshaper's
        /// DllImport then finds the already loaded module by its file name. The returned handle is
        /// never freed, so the library stays loaded for the process lifetime.
        /// </summary>
        public static void Load()
        {
            Plugin.Log.LogInfo("=== Starting NativeLoader.Load() ===");

            try
            {
                // Get base directory
                string path = Path.GetDirectoryName(typeof(NativeLoader).Assembly.Location);
                Plugin.Log.LogInfo($"Base directory: {path}");

                // Determine architecture
                string currentArch = Environment.Is64BitProcess ? "x64" : "x86";
                Plugin.Log.LogInfo($"Architecture: {currentArch}");

                // Build full path
                string archPath = Path.Combine(path, currentArch, "TextReshaping.dll");
                Plugin.Log.LogInfo($"DLL path: {archPath}");

                // Check process architecture
                Plugin.Log.LogInfo($"Process is 64-bit: {Environment.Is64BitProcess}");

                // Check if architecture directory exists
                string archDirectory = Path.Combine(path, currentArch);
                if (!Directory.Exists(archDirectory))
                {
                    Plugin.Log.LogError($"Architecture directory not found: {archDirectory}");
                    throw new Exception($"Directory not found: {archDirectory}");
                }
                Plugin.Log.LogInfo($"Architecture directory exists: {archDirectory}");

                // Check if DLL exists
                if (!File.Exists(archPath))
                {
                    Plugin.Log.LogError($"TextReshaping.dll not found at: {archPath}");

                    // Additional diagnostics
                    Plugin.Log.LogWarning("Searching in alternative paths:");
                    // These locations are only probed and logged for diagnosis; none of them is
                    // loaded.
                    string[] alternativePaths = {
                        Path.Combine(path, "TextReshaping.dll"),
                        Path.Combine(path, "..", currentArch, "TextReshaping.dll"),
                        Path.Combine(Paths.PluginPath, "AILIMIT", currentArch, "TextReshaping.dll")
                    };

                    foreach (var altPath in alternativePaths)
                    {
                        bool exists = File.Exists(altPath);
                        Plugin.Log.LogInfo($"  - {altPath}: {(exists ? "FOUND" : "NOT FOUND")}");
                    }

                    throw new Exception($"TextReshaping.dll not found at: {archPath}");
                }

                // Check file details
                FileInfo fileInfo = new FileInfo(archPath);
                Plugin.Log.LogInfo($"DLL file size: {fileInfo.Length} bytes");
                Plugin.Log.LogInfo($"DLL last modified: {fileInfo.LastWriteTime}");

                // Try to load the DLL
                Plugin.Log.LogInfo("Attempting to load DLL...");
                IntPtr handle = LoadLibrary(archPath);

                // LoadLibrary signals failure with a zero handle. The Win32 code must be read
                // right away, before another API call overwrites it.
                if (handle == IntPtr.Zero)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    Plugin.Log.LogError($"LoadLibrary failed with error code: {errorCode}");
                    Plugin.Log.LogError($"Error description: {GetErrorMessage(errorCode)}");

                    // Common error codes
                    Plugin.Log.LogError("Common error codes:");
                    Plugin.Log.LogError("  126 - Module not found (missing dependencies)");
                    Plugin.Log.LogError("  193 - Not a valid Win32 application (architecture mismatch)");
                    Plugin.Log.LogError("  998 - Invalid access to memory location");

                    throw new Exception($"Failed to load TextReshaping.dll. Error code: {errorCode} - {GetErrorMessage(errorCode)}");
                }

                Plugin.Log.LogInfo($"✓ DLL loaded successfully! Handle: 0x{handle.ToString("X")}");
                Plugin.Log.LogInfo("=== NativeLoader.Load() completed successfully ===");
            }
            catch (Exception ex)
            {
                Plugin.Log.LogError("=== NativeLoader.Load() FAILED ===");
                Plugin.Log.LogError($"Exception type: {ex.GetType().Name}");
                Plugin.Log.LogError($"Exception message: {ex.Message}");
                Plugin.Log.LogError($"Stack trace: {ex.StackTrace}");

                if (ex.InnerException != null)
                {
                    Plugin.Log.LogError($"Inner exception: {ex.InnerException.Message}");
                }

                // A bare throw keeps the original stack trace for the caller, which is
                // Plugin.Load.
                throw; // Re-throw to maintain original behavior
            }
        }

        /// <summary>
        /// Maps four Win32 codes to text; any other code, for example 5, yields "Unknown error
        /// (5)".
        /// </summary>
        private static string GetErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case 126: return "The specified module could not be found (missing dependencies like MSVCR/UCRT)";
                case 193: return "Not a valid Win32 application (x86/x64 mismatch)";
                case 998: return "Invalid access to memory location";
                case 127: return "The specified procedure could not be found";
                default: return $"Unknown error ({errorCode})";
            }
        }
    }

    class TextReshaper
    {
        // استيراد الدالة بناءً على معلومات dumpbin
        [DllImport("TextReshaping.dll", 
            CallingConvention = CallingConvention.Cdecl,
            EntryPoint = "ProcessMixedText", 
            CharSet = CharSet.Unicode)]
        private static extern IntPtr ProcessMixedText(string input);

        // استيراد الدالة المساعدة لتحرير الذاكرة
        [DllImport("TextReshaping.dll", 
            CallingConvention = CallingConvention.Cdecl,
            EntryPoint = "FreeNativeString")]
        private static extern void FreeNativeString(IntPtr ptr);

        /// <summary>
        /// CharSet.Unicode passes input as UTF-16. The result is read as a null-terminated UTF-16
        /// string into a managed copy, so releasing the native buffer afterwards does not affect
        /// the returned string. The buffer must be released through FreeNativeString, the library's
        /// own function.
        /// </summary>
        public static string Process(string input)
        {
            IntPtr nativePtr = ProcessMixedText(input);

            string result = Marshal.PtrToStringUni(nativePtr);

            FreeNativeString(nativePtr);

            return result;
        }
    }

    
    class ImageReplacer
    {
        /// <summary>
        /// Built from the absolute ModFolder, so replacements are looked up independently of the
        /// working directory.
        /// </summary>
        static string basePath = Path.Combine(Plugin.ModFolder, "Images");
        [HarmonyPatch(typeof(Image), "OnEnable")]
        private class ImageOnEnablePatch
        {
            static void Postfix(Image __instance)
            {
                if (__instance.sprite != null)
                {
                    string currentScene = SceneManager.GetActiveScene().name;
                    // Scene names are compared exactly, so Images enabled in any other scene keep
                    // their sprites.
                    if (currentScene != "MAIN SCREEN")
                    {
                        return;
                    }
                    
                    // Nothing is cached, so each enable reads the file from disk again and creates
                    // a new texture and sprite.
                    Texture2D replacementTexture = TryGetReplacement(__instance.sprite);
                    if (replacementTexture != null)
                    {
                        // The rect covers the whole texture, the pivot is centered and the
                        // original pixels-per-unit is kept. A 512x256 image at 100 ppu therefore
                        // measures 5.12 by 2.56 units.
                        __instance.sprite = Sprite.Create(
                            replacementTexture,
                            new Rect(0, 0, replacementTexture.width, replacementTexture.height),
                            new Vector2(0.5f, 0.5f),
                            __instance.sprite.pixelsPerUnit
                        );
                    }
                }
            }
        }
        static Texture2D TryGetReplacement(Sprite sprite)
        {
            if (sprite == null) return null;


            string cleanedName = CleanName(sprite.name);


            // "Unnamed" is what CleanName returns for an empty name. In that case the lookup uses
            // Sprite_<instance id>.png instead.
            if (string.IsNullOrEmpty(cleanedName) || cleanedName == "Unnamed")
            {
                cleanedName = $"Sprite_{sprite.GetInstanceID()}";
            }




            string fileName = $"{cleanedName}.png";


            string fullPath = Path.Combine(basePath, fileName);
            if (File.Exists(fullPath))
            {
                try
                {


                    byte[] pngData = File.ReadAllBytes(fullPath);


                    // The 2x2 size is only a starting point; LoadImage resizes the texture to the
                    // PNG's real dimensions.
                    Texture2D replacementTexture = new Texture2D(2, 2);
                    if (!ImageConversion.LoadImage(replacementTexture, pngData))
                        throw new InvalidDataException("not a valid PNG image");
                    replacementTexture.Apply();


                    // Gives the texture the sprite's original name, not the cleaned file name.
                    replacementTexture.name = sprite.name;


                    return replacementTexture;
                }
                catch (Exception ex)
                {
                    // The error is only printed. The method then returns null, so the caller keeps
                    // the existing sprite.
                    Console.WriteLine("[TextureExtractor] Error loading replacement " + fileName + ": " + ex.Message);
                }
            }


            return null;
        }


        /// <summary>
        /// Example: " Logo Title:A " is trimmed to "Logo Title:A", ':' becomes '_' on Windows, and
        /// the space then becomes '_', giving "Logo_Title_A".
        /// </summary>
        static string CleanName(string name)
        {
            if (string.IsNullOrEmpty(name)) return "Unnamed";


            string cleaned = name.Trim();


            foreach (char c in Path.GetInvalidFileNameChars())
            {
                cleaned = cleaned.Replace(c, '_');
            }


            cleaned = cleaned.Replace(" ", "_");


            return cleaned;
        }
    }
}
