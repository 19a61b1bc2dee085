/*
 * Tests two effects of the loaded plugin, both driven through PluginRun. The first is that a
 * Caudex font is given one fallback font from the Fonts/questv1 bundle file. The second is that an
 * image on the main screen has its sprite swapped for a PNG from the Images folder. Each test
 * writes its files into the run's plugin folder, with the bundle written before Load and the PNGs
 * after it. It then sets a font or enables an image and checks the result.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FontAndImageTests
{
    /// <summary>
    /// Each font gets its own material with an atlas named after it, so a test can tell whether
    /// Caudex's own material was left alone once the fallback is added.
    /// </summary>
    static TMP_FontAsset Font(string name)
    {
        var font = new TMP_FontAsset { name = name, material = new Material() };
        font.material.SetTexture("_MainTex", new Texture2D(512, 512) { name = name + " Atlas" });
        return font;
    }

    [Fact]
    public void The_caudex_font_gets_the_custom_fallback_once_drawn_from_its_own_atlas()
    {
        using var run = new PluginRun();
        run.Write("Fonts/questv1", "Questv1-Regular SDF\n");
        run.Load();
        var caudex = Font("Caudex-Regular SDF");

        // Setting the font three times, twice on the same text, checks that the fallback is added
        // once and not once per set.
        PluginRun.Text("Menu/A").font = caudex;
        PluginRun.Text("Menu/B").font = caudex;
        PluginRun.Text("Menu/B").font = caudex;

        // Single fails if the fallback had been added more than once.
        var fallback = Assert.Single(caudex.fallbackFontAssetTable);
        Assert.Equal("Questv1-Regular SDF", fallback.name);
        Assert.Equal("Questv1-Regular SDF Atlas", fallback.material.GetTexture("_MainTex").name);
        // Adding the fallback must not change the atlas that Caudex itself samples.
        Assert.Equal("Caudex-Regular SDF Atlas", caudex.material.GetTexture("_MainTex").name);
    }

    [Fact]
    public void Another_font_gets_no_fallback()
    {
        using var run = new PluginRun();
        run.Write("Fonts/questv1", "Questv1-Regular SDF\n");
        run.Load();
        var other = Font("LiberationSans SDF");

        PluginRun.Text("Menu/A").font = other;

        Assert.Empty(other.fallbackFontAssetTable);
    }

    [Fact]
    public void Without_the_bundle_file_fonts_stay_as_they_are()
    {
        // No Fonts/questv1 file is written, so there is no bundle to take a fallback from.
        using var run = new PluginRun().Load();
        var caudex = Font("Caudex-Regular SDF");

        PluginRun.Text("Menu/A").font = caudex;

        Assert.Empty(caudex.fallbackFontAssetTable);
    }

    /// <summary>The start of a PNG: its signature and the IHDR chunk that gives its size.</summary>
    static byte[] Png(int width, int height)
    {
        // The 33 bytes cover the 8-byte signature and the 25-byte IHDR chunk, more than the 24
        // that LoadImage requires. Bytes 16 to 23 hold width and then height in big-endian order,
        // which is where LoadImage reads them.
        var png = new byte[33];
        new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(16), width);
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(20), height);
        return png;
    }

    static Image EnableImage(Sprite sprite)
    {
        // AddComponent enables the Image at once, so its OnEnable first runs with no sprite.
        // Turning it off and on again runs OnEnable a second time, now with the sprite set.
        var image = new GameObject("Title").AddComponent<Image>();
        image.enabled = false;
        image.sprite = sprite;
        image.enabled = true;
        return image;
    }

    static Sprite Sprite(string name)
    {
        // Every test sprite is 1024x256 at 64 pixels per unit, so a replaced sprite shows up as a
        // new size, while the 64 must carry over.
        var sprite = UnityEngine.Sprite.Create(new Texture2D(1024, 256), new Rect(0, 0, 1024, 256), new Vector2(0.5f, 0.5f), 64);
        sprite.name = name;
        return sprite;
    }

    [Fact]
    public void An_image_on_the_main_screen_gets_the_png_keeping_its_pixels_per_unit()
    {
        using var run = new PluginRun().Load();
        run.Write("Images/Title_Logo.png", Png(640, 160));

        // The name has spaces around it and the file uses an underscore, yet the test expects "
        // Title Logo " to find Images/Title_Logo.png.
        var image = EnableImage(Sprite(" Title Logo "));

        Assert.Equal((640f, 160f), (image.sprite.rect.width, image.sprite.rect.height));
        // The new sprite takes the PNG's 640x160 but keeps the old sprite's 64, not the 100 the
        // example uses.
        Assert.Equal(64, image.sprite.pixelsPerUnit);
    }

    [Fact]
    public void An_image_in_another_scene_or_with_no_or_a_bad_png_keeps_its_sprite()
    {
        using var run = new PluginRun().Load();
        run.Write("Images/Title_Logo.png", Png(640, 160));
        var withoutPng = Sprite("Background");
        // Background has no PNG, and Broken.png holds text that LoadImage rejects. Assert.Same
        // checks that the very same sprite object is kept.
        Assert.Same(withoutPng, EnableImage(withoutPng).sprite);
        run.Write("Images/Broken.png", "not an image");
        var withBadPng = Sprite("Broken");
        Assert.Same(withBadPng, EnableImage(withBadPng).sprite);

        // In another scene, even Title Logo, which has a PNG, must keep its sprite.
        SceneManager.LoadScene("LEVEL 1");
        var elsewhere = Sprite("Title Logo");

        Assert.Same(elsewhere, EnableImage(elsewhere).sprite);
    }

    [Fact]
    public void An_unnamed_sprite_is_found_by_its_instance_id()
    {
        using var run = new PluginRun().Load();
        // With an empty name, the PNG is looked up as Sprite_ followed by the instance id, which
        // each Object takes from a shared counter.
        var sprite = Sprite("");
        run.Write($"Images/Sprite_{sprite.GetInstanceID()}.png", Png(32, 32));

        Assert.Equal(32, EnableImage(sprite).sprite.rect.width);
    }
}
