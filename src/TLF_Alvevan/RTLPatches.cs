/*
 * Prepares Arabic text in TextMeshPro labels for right-to-left display and overrides two main-menu
 * labels. Every assignment to TMP_Text.text runs a Harmony postfix. That postfix ignores values
 * with no Arabic letter or digit, builds the object's hierarchy path with GetGameObjectPath, and
 * then takes one of three routes: it leaves the text alone (excludedPaths), reshapes it and swaps
 * left alignments for right ones (forcedPaths), or only reshapes it. The reshaped string is
 * written back through the same patched setter. The shared processed set marks the instance for
 * the length of that write, which makes the nested call return early. The OnEnable postfix assigns
 * fixed strings, which then pass through the setter patch like any other assignment.
 */
using HarmonyLib;
using TMPro;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;


namespace TLF_Alvevan
{
    // ─────────────────────────────────────────────
    // Helpers
    // ─────────────────────────────────────────────
    class RTLPatches
    {
        /// <summary>
        /// Holds the instances whose text one of the postfixes is writing right now. Each add is
        /// paired with a remove straight after the write, so outside a write the set holds nothing
        /// added by this code.
        /// </summary>
        static readonly HashSet<TMP_Text> processed = new HashSet<TMP_Text>();

        /// <summary>
        /// Returns true when the text has at least one character in U+0621–U+063A, U+0641–U+064A or
        /// U+0660–U+0669, which are Arabic letters and Arabic-Indic digits; null or empty text
        /// gives false. Tatweel (U+0640) and the marks above U+064A are outside these ranges, so a
        /// string made only of them does not count.
        /// </summary>
        public static bool ContainsArabic(string text)
        {
            return !string.IsNullOrEmpty(text)
                && Regex.IsMatch(text, @"[\u0621-\u063A\u0641-\u064A\u0660-\u0669]");
        }

        /// <summary>
        /// Builds the slash-joined object names from the root down. For example, an object Text
        /// under Panel under Canvas gives "Canvas/Panel/Text". The patches below match their path
        /// lists against this string.
        /// </summary>
        public static string GetGameObjectPath(GameObject obj)
        {
            // Unity's overloaded equality also treats a destroyed object as null here, and such an
            // object yields the literal "null".
            if (obj == null)
                return "null";

            string path = obj.name;
            Transform parent = obj.transform.parent;

            // Each parent's name is put in front of the path so far, and the loop ends after the
            // root, whose parent is null.
            while (parent != null)
            {
                path = parent.name + "/" + path;
                parent = parent.parent;
            }

            return path;
        }

        // ─────────────────────────────────────────────
        // الكلاس الأول: معالج TMP_Text
        // ─────────────────────────────────────────────
        [HarmonyPatch(typeof(TMP_Text), nameof(TMP_Text.text), MethodType.Setter)]
        class Patch_TMP_Text_SetText
        {
            /// <summary>
            /// Holds groups of substrings. A path is excluded when it contains every string of one
            /// group, compared ordinally and ignoring case. This list is checked before
            /// forcedPaths, so an exclusion beats a forced entry.
            /// </summary>
            static readonly List<string[]> excludedPaths = new List<string[]>();

            /// <summary>
            /// Lists paths whose labels also get their left alignment turned to right. Each group
            /// holds one string, matched as a case-insensitive substring of the full path. An entry
            /// therefore also matches deeper children and any object name that begins with the
            /// entry's last segment; for example, a final segment "Labe" matches an object named
            /// "Label".
            /// </summary>
            static readonly List<string[]> forcedPaths = new List<string[]>
            {
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Dialogue Menu/CANVAS Dialogue/Panel - Dialogue view/DialogueText" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Records Tab/Records Content Panel/Information/Information Content/Heading" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Records Tab/Records Content Panel/Information/Information Content/Text" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/System Tab/System Content Panel/Tutorials/Information/Information Content/Heading" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/System Tab/System Content Panel/Tutorials/Information/Information Content/Text Area/Viewport/Content/Text" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Character Tab/Character Content Panel/Left Column/Widget - Player Level" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Character Tab/Character Content Panel/Central Column/Defence Stats/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Main Content/Side Stats/Weapon Stats/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Character Tab/Character Content Panel/Left Column/Attribute Stats/Attributes Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Character Tab/Character Content Panel/Central Column/Resistance Stats/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Character Tab/Character Content Panel/Right Column/Abilities List/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Main Content/Side Stats/Widget - Player Level" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Main Content/Side Stats/Weapon Stats/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Main Content/Side Stats/Attributes/Attributes Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Main Content/Equipment/Right Hand/Label group/Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Main Content/Equipment/Left Hand/Label group/Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Main Content/Equipment/Items/Label group/Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Main Content/Equipment/Stigma/Label group/Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Main Content/Equipment/Charms/Label group/Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/First Column/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/Usage/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Right Hand Weapon Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Melee/Stats/First Column/Weapon Details/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Right Hand Weapon Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Melee/Stats/Weapon Second Column/Scaling/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Right Hand Weapon Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Melee/Stats/First Column/Attack Stats/Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Right Hand Weapon Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Melee/Stats/Weapon Second Column/Requirements/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Left Hand Weapon Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/First Column/Weapon Details/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Left Hand Weapon Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/Weapon Second Column/Requirements/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Left Hand Weapon Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/Weapon Second Column/Scaling/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Left Hand Weapon Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/First Column/Attack Stats/Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Left Hand Weapon Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/First Column/Usage/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Items Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/Usage/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Items Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/First Column/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Items Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/Second Column/PowerUp Scaling/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Stigma Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/First Column/Widget -Title with divide" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Stigma Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/Usage/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Charms Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/First Column/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Equipment Tab/Equipment Content Panel/Items Select Panel/Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/Second Column/PowerUp Scaling/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/Second Column/Weapon Scaling/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Melee/Stats/First Column/Weapon Details/Widget -Title with divide" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Melee/Stats/First Column/Attack Stats/Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Melee/Stats/Weapon Second Column/Requirements/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Melee/Stats/Weapon Second Column/Scaling/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Long Range/Stats/Weapon Second Column/Requirements/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Long Range/Stats/Weapon Second Column/Scaling/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Long Range/Stats/First Column/Attack Stats/Label" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Long Range/Stats/First Column/Weapon Details/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/Weapon Second Column/Requirements/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/Weapon Second Column/Scaling/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/First Column/Attack Stats/Labe" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/First Column/Weapon Details/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Inventory Tab/Inventory Content Panel/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Spells/Stats/First Column/Usage/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Shop Menu/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/Usage/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Shop Menu/Item Selection Screen/Item Selection List/Item Information/Info/Tabs/Stats/Stats Content/Items/Stats/First Column/Widget -Title with divider" },
                new[] { "UI-PlayerStatus(Clone)/NewUI/All The Menus/Menu/Menu Content/Full Menu/Full Menu Content/Character Tab/Character Content Panel/Right Column/Weapon Stats/Widget -Title with divider" },
            };

            /// <summary>
            /// Runs after the setter has stored value and only reads value. The branches below
            /// differ only in alignment: reshaping and the right-to-left flag are applied both to
            /// forced paths and to the fallback.
            /// </summary>
            static void Postfix(TMP_Text __instance, ref string value)
            {
                // Only the incoming value is tested here, so text from any other script ends
                // before a path is built.
                if (__instance == null || !ContainsArabic(value))
                    return;

                // The path is rebuilt on every Arabic assignment by walking the full parent chain,
                // because objects can move in the hierarchy.
                string path = GetGameObjectPath(__instance.gameObject);

                // Each group is an all-of test. One missing substring rejects that group and moves
                // on to the next one, and any group that matches fully leaves the text untouched.
                foreach (var group in excludedPaths)
                {
                    bool allMatch = true;
                    foreach (string part in group)
                    {
                        if (path.IndexOf(part, System.StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            allMatch = false;
                            break;
                        }
                    }
                    if (allMatch)
                        return;
                }

                // Uses the same all-of test as the exclusions. The first forced group that matches
                // decides the outcome, so the fallback below is reached only when no forced group
                // matches.
                foreach (string[] group in forcedPaths)
                {
                    bool allMatch = true;
                    foreach (string part in group)
                    {
                        if (path.IndexOf(part, System.StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            allMatch = false;
                            break;
                        }
                    }
                    if (allMatch)
                    {
                        // When the write below re-enters the setter, the nested call finds the
                        // instance here and stops, which prevents endless recursion.
                        if (__instance == null || processed.Contains(__instance)) return;
                        // Re-reads the stored text instead of value, and the reshape below works
                        // on that stored text.
                        if (!ContainsArabic(__instance.text)) return;

                        // Added before the write so the nested setter call can see it.
                        processed.Add(__instance);
                        // Tells TextMeshPro to lay the string out right to left.
                        __instance.isRightToLeftText = true;
                        // Only three alignments are swapped: TopLeft to TopRight, Left to Right
                        // and MidlineLeft to MidlineRight. Every other alignment, such as
                        // BottomLeft, Center or justified, is kept as it is.
                        __instance.alignment = __instance.alignment switch
                        {
                            TextAlignmentOptions.TopLeft => TextAlignmentOptions.TopRight,
                            TextAlignmentOptions.Left => TextAlignmentOptions.Right,
                            TextAlignmentOptions.MidlineLeft => TextAlignmentOptions.MidlineRight,
                            _ => __instance.alignment
                        };
                        // The output of TextReshaper.Process goes back through the patched setter.
                        // Because processed already holds the instance, that nested call leaves
                        // the string as written.
                        __instance.text = TextReshaper.Process(__instance.text);
                        // Removed straight away so the game's next assignment to this object is
                        // handled again; without the removal, every later text on the object would
                        // be skipped.
                        processed.Remove(__instance);
                        return;
                    }
                }

                // This fallback covers Arabic text on paths that are neither excluded nor forced.
                // It sets right-to-left and reshapes, but keeps the alignment the game chose.
                if (__instance == null)
                    return;
                // Stops the nested setter call caused by the write below.
                if (processed.Contains(__instance))
                    return;
                if (!ContainsArabic(__instance.text))
                    return;

                // Follows the same add, write, remove sequence as the forced branch.
                processed.Add(__instance);
                __instance.isRightToLeftText = true;
                __instance.text = TextReshaper.Process(__instance.text);
                processed.Remove(__instance);
            }
        }

        // ─────────────────────────────────────────────
        // الكلاس الثاني: معالج OnEnable
        // ─────────────────────────────────────────────
        [HarmonyPatch(typeof(TextMeshProUGUI), "OnEnable")]
        class TMP_OnEnable_Patch
        {
            /// <summary>
            /// Runs each time a TextMeshProUGUI component is enabled, so the fixed text is put back
            /// whenever the object is shown again, replacing whatever was set while it was
            /// disabled.
            /// </summary>
            static void Postfix(TMP_Text __instance)
            {
                if (__instance == null)
                    return;

                // Unlike the setter patch, matching here uses case-sensitive Contains on this
                // path.
                string path = GetGameObjectPath(__instance.gameObject);

                // The two tests are independent. A path containing both substrings ends up with
                // the second string.
                if (path.Contains("Menu/Main/Content/Copyright"))
                {
                    // This assignment runs the setter postfix, which handles the string like any
                    // other Arabic text unless the path is excluded.
                    __instance.text = "كومي سولز غيمز 2023 © / النسخة العربية: فريق الترجمة النموذجي";
                }
                // Matches any object whose path contains this substring, including its children,
                // so every such label gets the same fixed string.
                if (path.Contains("Menu/center 2/Options"))
                {
                    __instance.text = "الخيارات";
                }
            }
        }
    }

}
