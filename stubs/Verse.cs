// Stands in for the game's API (Verse): only the members that the mod and the example call. The
// settings file, the pawns and the window's widgets do their work plainly; the window is printed
// as lines of text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using UnityEngine;

namespace Verse
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StaticConstructorOnStartupAttribute : Attribute
    {
    }

    public class ModContentPack
    {
        public string FolderName;

        public ModContentPack(string folderName)
        {
            FolderName = folderName;
        }
    }

    public abstract class Mod
    {
        private ModSettings modSettings;

        public ModContentPack Content { get; }

        public Mod(ModContentPack content)
        {
            Content = content;
        }

        /// <summary>
        /// Makes T once and loads the mod's settings file into it, where the file exists.
        /// </summary>
        public T GetSettings<T>() where T : ModSettings, new()
        {
            if (modSettings == null)
            {
                modSettings = new T { Mod = this };
                if (File.Exists(modSettings.FilePath))
                {
                    Scribe_Values.loading = XElement.Load(modSettings.FilePath);
                    modSettings.ExposeData();
                    Scribe_Values.loading = null;
                }
            }
            return (T)modSettings;
        }

        public virtual string SettingsCategory() => "";

        public virtual void DoSettingsWindowContents(Rect inRect)
        {
        }
    }

    public abstract class ModSettings
    {
        public Mod Mod;

        /// <summary>
        /// The working folder stands in for the game's config folder.
        /// </summary>
        internal string FilePath => Path.Combine("Config", $"Mod_{Mod.Content.FolderName}_{Mod.GetType().Name}.xml");

        public virtual void ExposeData()
        {
        }

        public void Write()
        {
            Scribe_Values.saving = new XElement("SettingsBlock");
            ExposeData();
            Directory.CreateDirectory("Config");
            Scribe_Values.saving.Save(FilePath);
            Scribe_Values.saving = null;
        }
    }

    public static class Scribe_Values
    {
        /// <summary>
        /// The element that a save writes into or a load reads from; null at any other time.
        /// </summary>
        internal static XElement saving;
        internal static XElement loading;

        public static void Look(ref int value, string label, int defaultValue)
        {
            if (saving != null)
            {
                saving.Add(new XElement(label, value));
            }
            else if (loading != null)
            {
                value = (int?)loading.Element(label) ?? defaultValue;
            }
        }
    }

    public static class Widgets
    {
        /// <summary>
        /// The pass's one event, set by whoever draws the window: a click at this point of the
        /// window, or, where typed is set, that text typed into the field at this point. A pass with
        /// no event is a repaint, and only a repaint prints.
        /// </summary>
        public static Vector2? eventPos;
        public static string typed;

        private static Vector2 offset = Vector2.zero;

        public static bool ButtonText(Rect rect, string label, bool drawBackground = true, bool doMouseoverSound = true, bool active = true)
        {
            Draw("Button", rect, label);
            return typed == null && Hit(rect);
        }

        public static void BeginScrollView(Rect outRect, ref Vector2 scrollPosition, Rect viewRect)
        {
            offset = new Vector2(outRect.x - scrollPosition.x, outRect.y - scrollPosition.y);
        }

        public static void EndScrollView()
        {
            offset = Vector2.zero;
        }

        /// <summary>
        /// This stub draws nothing, unlike the game's Widgets.DrawBoxSolid, which fills the
        /// rectangle with the colour.
        /// </summary>
        public static void DrawBoxSolid(Rect rect, Color color)
        {
        }

        public static void Label(Rect rect, string label)
        {
            Draw("Label", rect, label);
        }

        public static void TextFieldNumeric(Rect rect, ref int val, ref string buffer, float min = 0f, float max = 1E+09f)
        {
            buffer = buffer ?? val.ToString();
            if (typed != null && Hit(rect))
            {
                buffer = typed;
                if (int.TryParse(buffer, out int number))
                {
                    val = (int)Math.Max(min, Math.Min(max, number));
                }
            }
            Draw("Field", rect, buffer);
        }

        private static bool Hit(Rect rect)
        {
            return eventPos is Vector2 p && p.x >= rect.x + offset.x && p.x < rect.xMax + offset.x
                && p.y >= rect.y + offset.y && p.y < rect.yMax + offset.y;
        }

        private static void Draw(string kind, Rect rect, string text)
        {
            if (eventPos == null)
            {
                Console.WriteLine($"{kind} ({rect.x + offset.x}, {rect.y + offset.y}, {rect.width}, {rect.height}) {text}");
            }
        }
    }

    public class Listing_Standard
    {
        private Rect rect;
        private float curY;

        public void Begin(Rect rect)
        {
            this.rect = rect;
            curY = 0f;
        }

        public Rect GetRect(float height)
        {
            curY += height;
            return new Rect(rect.x, rect.y + curY - height, rect.width, height);
        }

        public void Gap(float gapHeight)
        {
            curY += gapHeight;
        }

        /// <summary>
        /// This stub only advances curY, unlike the game's GapLine, which also draws a horizontal
        /// line in the gap.
        /// </summary>
        public void GapLine(float gapHeight)
        {
            curY += gapHeight;
        }

        public void End()
        {
        }
    }

    public static class Text
    {
        public static TextAnchor Anchor { get; set; }
    }

    public static class GenUI
    {
        public static Rect ContractedBy(this Rect rect, float margin)
        {
            return new Rect(rect.x + margin, rect.y + margin, rect.width - 2f * margin, rect.height - 2f * margin);
        }
    }

    public static class Rand
    {
        private static readonly Random random = new Random();

        public static int RangeInclusive(int min, int max)
        {
            return max <= min ? min : random.Next(min, max + 1);
        }
    }

    public enum DevelopmentalStage
    {
        Baby,
        Child,
        Adult
    }

    public enum PawnGenerationContext
    {
        NonPlayer,
        PlayerStarter
    }

    public class RaceProperties
    {
        public bool Humanlike = true;
    }

    public class PawnKindDef
    {
        public string defName;
        public RaceProperties race = new RaceProperties();
    }

    public class ThingDef
    {
        public string defName;
    }

    public class Thing
    {
        public ThingDef def;
        public int stackCount = 1;
    }

    public static class ThingMaker
    {
        public static Thing MakeThing(ThingDef def)
        {
            return new Thing { def = def };
        }
    }

    public class ThingOwner : List<Thing>
    {
        /// <summary>
        /// This stub always appends and returns true, unlike the game's ThingOwner.TryAdd, which
        /// can merge the thing into a matching stack it already holds and can return false.
        /// </summary>
        public bool TryAdd(Thing item)
        {
            Add(item);
            return true;
        }
    }

    public class Pawn_InventoryTracker
    {
        public ThingOwner innerContainer = new ThingOwner();
    }

    public class Pawn
    {
        public PawnKindDef kindDef;
        public RimWorld.Faction Faction;
        public DevelopmentalStage DevelopmentalStage;
        public Pawn_InventoryTracker inventory = new Pawn_InventoryTracker();

        public RaceProperties RaceProps => kindDef.race;
    }

    public struct PawnGenerationRequest
    {
        public PawnKindDef KindDef { get; }
        public RimWorld.Faction Faction { get; }
        public PawnGenerationContext Context { get; }
        public DevelopmentalStage DevelopmentalStage { get; }

        public PawnGenerationRequest(PawnKindDef kind, RimWorld.Faction faction, PawnGenerationContext context, DevelopmentalStage stage)
        {
            KindDef = kind;
            Faction = faction;
            Context = context;
            DevelopmentalStage = stage;
        }
    }

    public static class PawnGenerator
    {
        /// <summary>
        /// Kept out of line so that a Harmony patch of it is never bypassed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pawn GeneratePawn(PawnGenerationRequest request)
        {
            // This stub gives a pawn that holds only the request's kind, faction and stage and has
            // an empty inventory, unlike the game's generator, which builds a whole pawn.
            return new Pawn
            {
                kindDef = request.KindDef,
                Faction = request.Faction,
                DevelopmentalStage = request.DevelopmentalStage
            };
        }
    }
}
