/*
 * Constant identity strings for the plugin: GUID, display name and version.
 */
namespace TLF_Alvevan;

public static class MyPluginInfo
{
    public const string PLUGIN_GUID = "TLF_Alvevan";
    public const string PLUGIN_NAME = "My first plugin";
    public const string PLUGIN_VERSION = "1.0.0";
}
