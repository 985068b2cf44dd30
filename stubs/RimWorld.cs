// Stands in for the game's API (RimWorld): only the members that the mod and the example call.
using Verse;

namespace RimWorld
{
    public enum TechLevel
    {
        Undefined,
        Animal,
        Neolithic,
        Medieval,
        Industrial,
        Spacer,
        Ultra,
        Archotech
    }

    public class FactionDef
    {
        public TechLevel techLevel;
    }

    public class Faction
    {
        public FactionDef def;
    }

    public static class PawnKindDefOf
    {
        public static PawnKindDef Slave = new PawnKindDef { defName = "Slave" };
        public static PawnKindDef Beggar = new PawnKindDef { defName = "Beggar" };
    }

    public static class ThingDefOf
    {
        public static ThingDef Silver = new ThingDef { defName = "Silver" };
        public static ThingDef Gold = new ThingDef { defName = "Gold" };
        public static ThingDef Jade = new ThingDef { defName = "Jade" };
    }
}
