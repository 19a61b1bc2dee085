namespace TLF_Alvevan.Properties;

internal class AssemblyInfo
{
    public const string PLUGIN_GUID = "com.alvevan.tlf";
    public const string PLUGIN_NAME = "Alvevan The Last Faith";
    public const string PLUGIN_VERSION = "1.1.0";
}
