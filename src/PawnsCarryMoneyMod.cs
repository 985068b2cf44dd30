/*
 * Registers the mod, loads the settings into a static field that the generation patch reads, and
 * draws the settings window. Each draw places a reset button, then a scroll view with one block
 * per tech level that holds min and max fields for silver, gold and jade. It saves the settings at
 * the end. The text typed into each field is kept in a buffer between draws.
 */
using System.Collections.Generic;
using UnityEngine;
using RimWorld;
using Verse;

namespace PawnsCarryMoney
{
    public class PawnsCarryMoneyMod : Verse.Mod
    {
        /// <summary>
        /// Assigned in the constructor and read by the generation patch.
        /// </summary>
        public static PCM_Settings Settings;
        private Vector2 scrollPosition = Vector2.zero;
        /// <summary>
        /// Holds the raw text of each field, keyed by item label, tech level and Min or Max, for
        /// example SilverNeolithicMin.
        /// </summary>
        private readonly Dictionary<string, string> buffers = new Dictionary<string, string>();

        public PawnsCarryMoneyMod(ModContentPack content) : base(content)
        {
            Settings = GetSettings<PCM_Settings>();
        }

        public override string SettingsCategory() => "Pawns Carry Money";

        public override void DoSettingsWindowContents(Rect inRect)
        {
            // Add Reset button at the top center
            const float resetButtonWidth = 180f;
            const float resetButtonHeight = 32f;
            Rect resetButtonRect = new Rect(
                inRect.x + (inRect.width - resetButtonWidth) / 2f,
                inRect.y,
                resetButtonWidth,
                resetButtonHeight
            );
            if (Widgets.ButtonText(resetButtonRect, "Reset to Default", true, true, true))
            {
                // Dropping the text buffers makes the fields show the new values on the next draw.
                Settings.ResetToDefault();
                buffers.Clear();
            }

            // Starts 10 below the button and gives up that same height, so the scroll view ends at
            // the bottom of the window.
            Rect viewRect = new Rect(
                inRect.x,
                resetButtonRect.yMax + 10f, // 10px gap after reset button
                inRect.width,
                inRect.height - resetButtonHeight - 10f
            );
            // The width leaves 16 for the scroll bar. The fixed height fits six tiers, each with a
            // 30 header, a 4 gap, three 24 rows and a 4 gap line, about 110 apiece.
            Rect contentRect = new Rect(0f, 0f, viewRect.width - 16f, 676f);

            Widgets.BeginScrollView(viewRect, ref scrollPosition, contentRect);
            Listing_Standard list = new Listing_Standard();
            list.Begin(contentRect);
            // Only these six levels get fields, although ExposeData stores every TechLevel value.
            foreach (var tech in new TechLevel[]
                     {
                         TechLevel.Neolithic, TechLevel.Medieval, TechLevel.Industrial,
                         TechLevel.Spacer, TechLevel.Ultra, TechLevel.Archotech
                     })
            {
                var rect = list.GetRect(30);
                Widgets.DrawBoxSolid(rect, new Color(0.22f, 0.22f, 0.22f, 0.15f));
                Widgets.Label(rect.ContractedBy(4), $"Tech Level: {tech} (min/max)");
                list.Gap(4f);

                DrawRangeRow(list, "Silver", tech, Settings.silver);
                DrawRangeRow(list, "Gold",  tech, Settings.gold);
                DrawRangeRow(list, "Jade",  tech, Settings.jade);
                list.GapLine(4f);
            }
            list.End();
            Widgets.EndScrollView();

            // Saves on every draw, so edits are kept without a separate confirm step.
            Settings.Write();
        }

        private void DrawRangeRow(Listing_Standard list, string label, TechLevel tech, Dictionary<TechLevel, PCM_Settings.Range> dict)
        {
            // The buffers are kept between draws, so a field shows what is typed into it. A field
            // without one shows the stored value.
            var range = PCM_Settings.GetSafe(dict, tech);
            buffers.TryGetValue(label + tech + "Min", out string minBuffer);
            buffers.TryGetValue(label + tech + "Max", out string maxBuffer);

            Rect row = list.GetRect(24f); // Row height = 24
            float labelWidth = 80f;
            float fieldWidth = 60f;

            Rect labelRect = new Rect(row.x, row.y, labelWidth, row.height);
            Rect minFieldRect = new Rect(labelRect.xMax + 10, row.y, fieldWidth, row.height);
            Rect maxFieldRect = new Rect(minFieldRect.xMax + 10, row.y, fieldWidth, row.height);

            // Text.Anchor is shared drawing state, so it is set back to UpperLeft right after the
            // label.
            Text.Anchor = TextAnchor.MiddleLeft;
            Widgets.Label(labelRect, label);
            Text.Anchor = TextAnchor.UpperLeft;

            int oldMin = range.min;
            // Each field clamps its number to 0 through 999 and keeps its text in the buffer
            // passed by ref.
            Widgets.TextFieldNumeric(minFieldRect, ref range.min, ref minBuffer, 0, 999);
            Widgets.TextFieldNumeric(maxFieldRect, ref range.max, ref maxBuffer, 0, 999);
            buffers[label + tech + "Min"] = minBuffer;
            // A new min can raise the max, so the max field then shows the stored value again.
            buffers[label + tech + "Max"] = range.min == oldMin ? maxBuffer : null;

            // Stores the range back, since it is a copy, with max lifted to min where needed:
            // typing min 40 over max 30 stores (40, 40).
            dict[tech] = PCM_Settings.Sanitize(range);
        }
    }
}
