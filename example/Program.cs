// Stands in for the game: it builds the mod, runs Loader's static constructor, then generates pawns
// or draws the settings window, as its command line asks.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using PawnsCarryMoney;
using RimWorld;
using UnityEngine;
using Verse;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var mod = new PawnsCarryMoneyMod(new ModContentPack("PawnsCarryMoney"));
            // RunClassConstructor runs Loader's static constructor now instead of on first use,
            // and does nothing more if that constructor has already run.
            RuntimeHelpers.RunClassConstructor(typeof(Loader).TypeHandle);

            if (args[0] == "pawn")
            {
                // pawn TECHLEVEL [STAGE] [KIND] [COUNT]
                Faction faction = args[1] == "none" ? null
                    : new Faction { def = new FactionDef { techLevel = (TechLevel)Enum.Parse(typeof(TechLevel), args[1]) } };
                var stage = args.Length > 2 ? (DevelopmentalStage)Enum.Parse(typeof(DevelopmentalStage), args[2]) : DevelopmentalStage.Adult;
                string kindName = args.Length > 3 ? args[3] : "Villager";
                // Slave and Beggar take the shared defs from PawnKindDefOf, so that a check
                // against those defs can match. Any other name makes a fresh kind, which is
                // humanlike unless the name is Animal.
                PawnKindDef kind = kindName == "Slave" ? PawnKindDefOf.Slave
                    : kindName == "Beggar" ? PawnKindDefOf.Beggar
                    : new PawnKindDef { defName = kindName, race = new RaceProperties { Humanlike = kindName != "Animal" } };
                // Only the kind name Starter selects the player-starter context, and its kind is
                // then a fresh humanlike def.
                var context = kindName == "Starter" ? PawnGenerationContext.PlayerStarter : PawnGenerationContext.NonPlayer;
                int count = args.Length > 4 ? int.Parse(args[4]) : 1;
                for (int i = 0; i < count; i++)
                {
                    Pawn pawn = PawnGenerator.GeneratePawn(new PawnGenerationRequest(kind, faction, context, stage));
                    var items = pawn.inventory.innerContainer.Select(t => $"{t.def.defName} x{t.stackCount}").ToList();
                    // For example, pawn Spacer Child Villager 3 prints three lines headed Spacer
                    // Child Villager, each listing defName xCount pairs or the word nothing.
                    Console.WriteLine($"{args[1]} {stage} {kindName}: {(items.Any() ? string.Join(", ", items) : "nothing")}");
                }
            }
            else if (args[0] == "settings")
            {
                // settings [click X Y | type X Y TEXT]: one pass with the event, then a repaint.
                Console.WriteLine(mod.SettingsCategory());
                var window = new Rect(0f, 0f, 860f, 760f);
                // An event pass runs only when both X and Y are given; with TEXT it types into the
                // field under that point, and without it it clicks there.
                if (args.Length > 3)
                {
                    Widgets.eventPos = new Vector2(float.Parse(args[2]), float.Parse(args[3]));
                    Widgets.typed = args.Length > 4 ? args[4] : null;
                    // The event pass prints nothing, because the widgets print only while eventPos
                    // is null. Clearing both fields makes the next call a repaint, which shows the
                    // window after the event.
                    mod.DoSettingsWindowContents(window);
                    Widgets.eventPos = null;
                    Widgets.typed = null;
                }
                mod.DoSettingsWindowContents(window);
            }
        }
    }
}
