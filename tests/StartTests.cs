/*
 * Checks Load with and without x64/TextReshaping.dll. With the library, a success line is printed
 * and Arabic text is handled. Without it, Load throws, diagnostics are logged and text is stored
 * as set.
 */
using TMPro;

public class StartTests
{
    [Fact]
    public void Load_with_the_library_loads_it_and_applies_the_patches()
    {
        using var run = new PluginRun().Load();
        var text = PluginRun.Text("Menu/Title");

        text.text = "مرحبا";

        Assert.Contains("=== NativeLoader.Load() completed successfully ===", run.Output);
        Assert.True(text.isRightToLeftText);
    }

    [Fact]
    public void Load_without_the_library_logs_the_diagnostics_throws_and_patches_nothing()
    {
        using var run = new PluginRun(withLibrary: false);

        var error = Assert.ThrowsAny<Exception>(() => run.Load());
        var text = PluginRun.Text("Menu/Title");
        text.text = "مرحبا";

        Assert.Contains("TextReshaping.dll not found at:", error.Message);
        Assert.Contains("Searching in alternative paths:", run.Output);
        Assert.Contains("=== NativeLoader.Load() FAILED ===", run.Output);
        // Nothing was patched, so the plain setter keeps the Arabic unchanged and left-to-right.
        Assert.False(text.isRightToLeftText);
        Assert.Equal("مرحبا", text.text);
    }
}
