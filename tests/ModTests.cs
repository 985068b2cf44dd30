/*
 * xUnit tests drive the mod through the stub game and check both what generated pawns carry and
 * what the settings window stores. Start resets the settings file and builds the mod, and that
 * rebuild reloads the static Settings. Carried generates one pawn and lists its inventory as
 * defName plus count. Pass replays the window with one click or typed text, and Repaint captures
 * what a plain pass prints. A test begins with Start and then either sets ranges directly or works
 * the window at fixed coordinates, and finally checks the stored ranges or the printed lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using PawnsCarryMoney;
using RimWorld;
using UnityEngine;
using Verse;
using Xunit;

// The tests share the mod's static Settings and its settings file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PawnsCarryMoney.Tests
{
    public class ModTests
    {
        /// <summary>
        /// This is the path the stub builds from the folder name Test and the mod's type name, so
        /// Start deletes or writes the file that the mod actually loads.
        /// </summary>
        const string SettingsFile = "Config/Mod_Test_PawnsCarryMoneyMod.xml";
        static readonly Rect Window = new Rect(0f, 0f, 860f, 760f);

        /// <summary>
        /// Builds the mod and runs Loader as the game does, from no settings file unless one is
        /// given.
        /// </summary>
        static PawnsCarryMoneyMod Start(string settingsXml = null)
        {
            // Deleting first stops a file that an earlier test wrote from being loaded here.
            File.Delete(SettingsFile);
            if (settingsXml != null)
            {
                Directory.CreateDirectory("Config");
                File.WriteAllText(SettingsFile, "<SettingsBlock>" + settingsXml + "</SettingsBlock>");
            }
            var mod = new PawnsCarryMoneyMod(new ModContentPack("Test"));
            // The runtime runs a static constructor at most once, so only the first Start in a run
            // actually runs Loader.
            RuntimeHelpers.RunClassConstructor(typeof(Loader).TypeHandle);
            return mod;
        }

        static string Carried(TechLevel? tech, DevelopmentalStage stage = DevelopmentalStage.Adult,
            PawnKindDef kind = null, PawnGenerationContext context = PawnGenerationContext.NonPlayer)
        {
            var faction = tech == null ? null : new Faction { def = new FactionDef { techLevel = tech.Value } };
            // A new PawnKindDef is humanlike by default, so leaving out kind gives an ordinary
            // pawn.
            var pawn = PawnGenerator.GeneratePawn(new PawnGenerationRequest(kind ?? new PawnKindDef(), faction, context, stage));
            return string.Join(" ", pawn.inventory.innerContainer.Select(t => t.def.defName + t.stackCount));
        }

        /// <summary>
        /// One pass of the settings window with a click, or with text typed, at (x, y).
        /// </summary>
        static void Pass(PawnsCarryMoneyMod mod, float x, float y, string typed = null)
        {
            Widgets.eventPos = new Vector2(x, y);
            Widgets.typed = typed;
            mod.DoSettingsWindowContents(Window);
            Widgets.eventPos = null;
            Widgets.typed = null;
        }

        /// <summary>
        /// One pass of the settings window with no event, returning the lines that it shows.
        /// </summary>
        static string Repaint(PawnsCarryMoneyMod mod)
        {
            var stdout = Console.Out;
            var shown = new StringWriter();
            // The stub widgets write to the console only during a repaint, so this redirect
            // captures exactly the window's lines.
            Console.SetOut(shown);
            mod.DoSettingsWindowContents(Window);
            Console.SetOut(stdout);
            return shown.ToString();
        }

        [Fact]
        public void GeneratedPawnsCarryTheirTechLevelsMoney()
        {
            Start();
            // Because min equals max, every count is fixed, so the expected strings are exact.
            PawnsCarryMoneyMod.Settings.silver[TechLevel.Spacer] = new PCM_Settings.Range(10, 10);
            PawnsCarryMoneyMod.Settings.gold[TechLevel.Spacer] = new PCM_Settings.Range(6, 6);
            PawnsCarryMoneyMod.Settings.jade[TechLevel.Spacer] = new PCM_Settings.Range(2, 2);

            Assert.Equal("Silver10 Gold6 Jade2", Carried(TechLevel.Spacer));
            // A child gets smaller counts from the same ranges, and in this case no jade stack
            // appears at all.
            Assert.Equal("Silver3 Gold1", Carried(TechLevel.Spacer, DevelopmentalStage.Child));
        }

        [Fact]
        public void SkippedPawnsCarryNothing()
        {
            Start();
            PawnsCarryMoneyMod.Settings.silver[TechLevel.Ultra] = new PCM_Settings.Range(10, 10);

            // Each empty result is one case the mod skips: no faction, a non-humanlike kind, a
            // starting pawn, a slave, a beggar and a baby. The last line shows that the same
            // settings do give silver to an ordinary adult.
            Assert.Equal("", Carried(null));
            Assert.Equal("", Carried(TechLevel.Ultra, kind: new PawnKindDef { race = new RaceProperties { Humanlike = false } }));
            Assert.Equal("", Carried(TechLevel.Ultra, context: PawnGenerationContext.PlayerStarter));
            Assert.Equal("", Carried(TechLevel.Ultra, kind: PawnKindDefOf.Slave));
            Assert.Equal("", Carried(TechLevel.Ultra, kind: PawnKindDefOf.Beggar));
            Assert.Equal("", Carried(TechLevel.Ultra, DevelopmentalStage.Baby));
            Assert.Equal("Silver10", Carried(TechLevel.Ultra));
        }

        [Fact]
        public void ANumberTypedIntoAFieldIsStored()
        {
            var mod = Start();
            // Medieval's gold max field.
            Pass(mod, 170f, 215f, "7");

            Assert.Equal(new PCM_Settings.Range(0, 7), PawnsCarryMoneyMod.Settings.gold[TechLevel.Medieval]);
        }

        [Fact]
        public void FieldsSanitizeAndResetRestoresTheDefaults()
        {
            var mod = Start();
            // Neolithic's silver min, then its max field.
            Pass(mod, 100f, 80f, "50");
            // A min of 50 is above the default max of 15, so the max is raised to match, which
            // gives 50 to 50.
            Assert.Equal(new PCM_Settings.Range(50, 50), PawnsCarryMoneyMod.Settings.silver[TechLevel.Neolithic]);
            Pass(mod, 170f, 80f, "abc");
            Assert.Equal(new PCM_Settings.Range(50, 50), PawnsCarryMoneyMod.Settings.silver[TechLevel.Neolithic]);
            Pass(mod, 170f, 80f, "5000");
            // The value 5000 is clamped to the field's upper bound of 999.
            Assert.Equal(new PCM_Settings.Range(50, 999), PawnsCarryMoneyMod.Settings.silver[TechLevel.Neolithic]);
            // A cleared field stays empty while a new number is typed.
            Pass(mod, 170f, 80f, "");
            // The field at (160, 76, 60, 24) covers the click at (170, 80). Its buffer keeps the
            // empty text and does not show the stored 999.
            Assert.Contains("Field (160, 76, 60, 24) " + Environment.NewLine, Repaint(mod));

            Pass(mod, 400f, 10f);
            Assert.Equal(new PCM_Settings.Range(0, 15), PawnsCarryMoneyMod.Settings.silver[TechLevel.Neolithic]);
            // The field shows 15 again, so a reset also drops the text typed into the field.
            Assert.Contains("Field (160, 76, 60, 24) 15" + Environment.NewLine, Repaint(mod));
        }

        [Fact]
        public void WrittenSettingsLoadAtTheNextStart()
        {
            Start();
            PawnsCarryMoneyMod.Settings.jade[TechLevel.Ultra] = new PCM_Settings.Range(4, 9);
            PawnsCarryMoneyMod.Settings.Write();

            // A new mod instance reloads the file that Write saved, which replaces the static
            // Settings.
            new PawnsCarryMoneyMod(new ModContentPack("Test"));
            Assert.Equal(new PCM_Settings.Range(4, 9), PawnsCarryMoneyMod.Settings.jade[TechLevel.Ultra]);
        }

        [Fact]
        public void LoadedSettingsAreSanitizedAndMissingLabelsLoadAsZero()
        {
            Start("<sMin_Spacer>5</sMin_Spacer><sMax_Spacer>2</sMax_Spacer><gMin_Spacer>-3</gMin_Spacer>");

            // A max of 2 that is below the min of 5 is raised to the min.
            Assert.Equal(new PCM_Settings.Range(5, 5), PawnsCarryMoneyMod.Settings.silver[TechLevel.Spacer]);
            // The negative min becomes 0, and the missing gold max loads as 0.
            Assert.Equal(new PCM_Settings.Range(0, 0), PawnsCarryMoneyMod.Settings.gold[TechLevel.Spacer]);
            // All of Neolithic's labels are missing, so its silver loads as 0 to 0 and not as its
            // default of 0 to 15.
            Assert.Equal(new PCM_Settings.Range(0, 0), PawnsCarryMoneyMod.Settings.silver[TechLevel.Neolithic]);
        }
    }
}
