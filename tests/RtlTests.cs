/*
 * Tests the right-to-left handling applied when a text's string is set, after PluginRun loads the
 * plugin with TextReshaping.dll present. Arabic is expected to come back reshaped and reordered,
 * with isRightToLeftText set. On the dialogue view's path, a left alignment also turns into its
 * right counterpart. Centred texts, other paths and Latin-only strings keep what they had.
 */
using TMPro;

public class RtlTests
{
    /// <summary>
    /// PluginRun.Text builds this whole chain of objects, so the last one sits at the end of the
    /// dialogue view's path.
    /// </summary>
    const string DialogueText = "UI-PlayerStatus(Clone)/NewUI/All The Menus/Dialogue Menu/CANVAS Dialogue/Panel - Dialogue view/DialogueText";

    [Fact]
    public void Arabic_on_a_forced_path_is_reshaped_right_to_left_and_right_aligned()
    {
        using var run = new PluginRun().Load();
        var text = PluginRun.Text(DialogueText);
        text.alignment = TextAlignmentOptions.TopLeft;

        text.text = "سلام 2024";

        // Initial seen, final lam-alef ligature with no filler, isolated meem; the number reversed in place.
        Assert.Equal("\uFEB3\uFEFC\uFEE1 4202", text.text);
        Assert.True(text.isRightToLeftText);
        // TopLeft becomes its mirror, TopRight.
        Assert.Equal(TextAlignmentOptions.TopRight, text.alignment);
    }

    [Fact]
    public void Arabic_on_another_path_is_processed_once_and_keeps_its_alignment()
    {
        using var run = new PluginRun().Load();
        var text = PluginRun.Text("Menu/Main/Content/Speaker");
        text.alignment = TextAlignmentOptions.TopLeft;

        // Arabic-Indic digits stay Arabic after reshaping, so a second pass would reorder them again.
        text.text = "عدد ١٢";

        Assert.Equal("\uFECB\uFEAA\uFEA9 \u0662\u0661", text.text);
        Assert.True(text.isRightToLeftText);
        // This path is not the dialogue view's, so TopLeft stays even though the string is
        // reshaped.
        Assert.Equal(TextAlignmentOptions.TopLeft, text.alignment);
    }

    [Fact]
    public void Latin_only_text_is_left_alone()
    {
        using var run = new PluginRun().Load();
        var text = PluginRun.Text(DialogueText);
        text.alignment = TextAlignmentOptions.TopLeft;

        text.text = "HP 10";

        // Without Arabic letters, nothing changes even on the dialogue view's path: not the
        // string, the direction or the alignment.
        Assert.Equal("HP 10", text.text);
        Assert.False(text.isRightToLeftText);
        Assert.Equal(TextAlignmentOptions.TopLeft, text.alignment);
    }

    [Fact]
    public void A_centred_text_on_a_forced_path_stays_centred()
    {
        using var run = new PluginRun().Load();
        var text = PluginRun.Text(DialogueText);
        text.alignment = TextAlignmentOptions.Center;

        text.text = "سلام";

        Assert.True(text.isRightToLeftText);
        Assert.Equal(TextAlignmentOptions.Center, text.alignment);
    }

    [Fact]
    public void Enabling_the_copyright_and_options_texts_writes_their_arabic_lines_right_to_left()
    {
        using var run = new PluginRun().Load();

        // No string is ever set on these texts; creating them enabled is enough for their Arabic
        // lines to appear.
        var copyright = PluginRun.Text("Menu/Main/Content/Copyright");
        var options = PluginRun.Text("Menu/center 2/Options");

        Assert.Equal("\uFE8D\uFEDF\uFEA8\uFEF4\uFE8E\uFEAD\uFE8D\uFE95", options.text);
        Assert.True(options.isRightToLeftText);
        Assert.Contains("3202 ©", copyright.text);
        Assert.True(copyright.isRightToLeftText);
    }
}
