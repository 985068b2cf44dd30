/*
 * After the game generates a pawn from a request, puts a random amount of silver, gold and jade
 * into its inventory. Each amount is drawn from the settings range for the pawn's faction tech
 * level.
 */
using System;
using HarmonyLib;
using RimWorld;
using Verse;

namespace PawnsCarryMoney
{
    [HarmonyPatch(typeof(PawnGenerator), nameof(PawnGenerator.GeneratePawn))]
    [HarmonyPatch(new Type[] { typeof(PawnGenerationRequest) })]
    public static class Patch_GeneratePawn
    {
        [HarmonyPostfix]
        public static void AddMoneyToPawn(Pawn __result, PawnGenerationRequest request)
        {
            // SKIP if not eligible (prevents null faction errors & custom skips)
            if (__result == null || __result.inventory == null || __result.Faction == null) return;
            if (!__result.RaceProps.Humanlike) return;
            // Starting colonists, slaves, beggars and babies get nothing; children get a reduced
            // share below.
            if (request.Context == PawnGenerationContext.PlayerStarter) return;
            if (request.KindDef == PawnKindDefOf.Slave) return;
            if (request.KindDef == PawnKindDefOf.Beggar) return;
            if (__result.DevelopmentalStage == DevelopmentalStage.Baby) return;

            TechLevel tech = __result.Faction.def.techLevel;

            // These always return (0,0) if not set
            var silverRange = PCM_Settings.GetSafe(PawnsCarryMoneyMod.Settings.silver, tech);
            var goldRange   = PCM_Settings.GetSafe(PawnsCarryMoneyMod.Settings.gold, tech);
            var jadeRange   = PCM_Settings.GetSafe(PawnsCarryMoneyMod.Settings.jade, tech);

            // RangeInclusive includes both ends, so (0, 15) can give any count from 0 through 15.
            int silver = Rand.RangeInclusive(silverRange.min, silverRange.max);
            int gold   = Rand.RangeInclusive(goldRange.min, goldRange.max);
            int jade   = Rand.RangeInclusive(jadeRange.min, jadeRange.max);

            // Scale for young life stages
            if (__result.DevelopmentalStage == DevelopmentalStage.Child)
            {
                // The cast truncates: 50 becomes 16 (from 16.5), and any count up to 3 becomes 0.
                silver = (int)(silver * 0.33f);
                gold   = (int)(gold   * 0.33f);
                jade   = (int)(jade   * 0.33f);
            }

            TryAdd(__result, ThingDefOf.Silver, silver);
            TryAdd(__result, ThingDefOf.Gold,   gold);
            TryAdd(__result, ThingDefOf.Jade,   jade);
        }

        static void TryAdd(Pawn pawn, ThingDef def, int count)
        {
            // A zero count makes no item, so a (0, 0) range leaves the inventory untouched.
            if (count <= 0) return;
            Thing thing = ThingMaker.MakeThing(def);
            // The whole count goes onto a single stack of one thing.
            thing.stackCount = count;
            pawn.inventory.innerContainer.TryAdd(thing);
        }
    }
}
