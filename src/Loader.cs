/*
 * Applies every Harmony patch in this assembly once, at game startup.
 */
using Verse;

namespace PawnsCarryMoney
{
    [StaticConstructorOnStartup]
    public static class Loader
    {
        static Loader()
        {
            new HarmonyLib.Harmony("com.calvimex.pawnscarrymoney").PatchAll();
        }
    }
}
