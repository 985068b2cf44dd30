/*
 * Holds, per faction tech level, an inclusive min/max count of silver, gold and jade, and saves
 * them with the game's mod settings. The constructor fills the defaults, and ExposeData then reads
 * or writes every level and passes each range through Sanitize. The generation patch and the
 * settings window read the same dictionaries through GetSafe, where a level without an entry
 * counts as (0, 0) and yields no item.
 */
using System;
using System.Collections.Generic;
using RimWorld;
using Verse;

namespace PawnsCarryMoney
{
    public class PCM_Settings : ModSettings
    {
        public Dictionary<TechLevel, Range> silver = new Dictionary<TechLevel, Range>();
        public Dictionary<TechLevel, Range> gold   = new Dictionary<TechLevel, Range>();
        public Dictionary<TechLevel, Range> jade   = new Dictionary<TechLevel, Range>();

        /// <summary>
        /// A value type, so a copy taken from a dictionary must be stored back to change the entry.
        /// </summary>
        public struct Range
        {
            public int min;
            public int max;

            public Range(int min, int max)
            {
                this.min = min;
                this.max = max;
            }
        }

        public PCM_Settings()
        {
            // Set defaults
            ResetToDefault();
        }

        public override void ExposeData()
        {
            // Walks every TechLevel value, not only the six given defaults, so after each call
            // every level has an entry; when loading, a key absent from the file reads as the
            // default 0.
            foreach (TechLevel tech in Enum.GetValues(typeof(TechLevel)))
            {
                // SILVER
                var silverRange = GetSafe(silver, tech);
                Scribe_Values.Look(ref silverRange.min, "sMin_" + tech, 0);
                Scribe_Values.Look(ref silverRange.max, "sMax_" + tech, 0);
                // The fields were filled on a copy, so the range is written back into the
                // dictionary after clamping.
                silver[tech] = Sanitize(silverRange);

                // GOLD
                var goldRange = GetSafe(gold, tech);
                Scribe_Values.Look(ref goldRange.min, "gMin_" + tech, 0);
                Scribe_Values.Look(ref goldRange.max, "gMax_" + tech, 0);
                gold[tech] = Sanitize(goldRange);

                // JADE
                var jadeRange = GetSafe(jade, tech);
                Scribe_Values.Look(ref jadeRange.min, "jMin_" + tech, 0);
                Scribe_Values.Look(ref jadeRange.max, "jMax_" + tech, 0);
                jade[tech] = Sanitize(jadeRange);
            }
        }

        public void ResetToDefault()
        {
            // Clearing first drops the entries that ExposeData added for other tech levels, which
            // then read as (0, 0) through GetSafe.
            silver.Clear();
            gold.Clear();
            jade.Clear();

            silver[TechLevel.Neolithic]   = new Range(0, 15);
            silver[TechLevel.Medieval]    = new Range(0, 30);
            silver[TechLevel.Industrial]  = new Range(0, 50);
            silver[TechLevel.Spacer]      = new Range(0, 200);
            silver[TechLevel.Ultra]       = new Range(0, 0);
            silver[TechLevel.Archotech]   = new Range(0, 0);

            gold[TechLevel.Neolithic]     = new Range(0, 0);
            gold[TechLevel.Medieval]      = new Range(0, 3);
            gold[TechLevel.Industrial]    = new Range(0, 5);
            gold[TechLevel.Spacer]        = new Range(0, 20);
            gold[TechLevel.Ultra]         = new Range(0, 0);
            gold[TechLevel.Archotech]     = new Range(0, 0);

            jade[TechLevel.Neolithic]     = new Range(0, 3);
            jade[TechLevel.Medieval]      = new Range(0, 0);
            jade[TechLevel.Industrial]    = new Range(0, 0);
            jade[TechLevel.Spacer]        = new Range(0, 0);
            jade[TechLevel.Ultra]         = new Range(0, 0);
            jade[TechLevel.Archotech]     = new Range(0, 0);
        }

        public static Range GetSafe(Dictionary<TechLevel, Range> dict, TechLevel tech)
            => dict.TryGetValue(tech, out var r) ? r : new Range(0, 0);

        /// <summary>
        /// Clamps both ends to at least 0, then lifts max to min when they cross: (5, 2) becomes
        /// (5, 5) and (-3, -1) becomes (0, 0).
        /// </summary>
        public static Range Sanitize(Range r)
        {
            if (r.min < 0) r.min = 0;
            if (r.max < 0) r.max = 0;
            if (r.min > r.max) r.max = r.min;
            return r;
        }
    }
}
