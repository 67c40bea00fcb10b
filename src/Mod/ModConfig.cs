/*
 * Holds the mod's run options: the flags plus the chosen cousin, katamari model and present, each
 * an enum with a RANDOM member. ModConfig starts from given values or from DEFAULT. Its
 * constructor then replaces any RANDOM choice with a concrete member, so after construction values
 * never holds RANDOM. Because ModConfigValues is a struct, ModConfig keeps its own copy, and
 * resolving randomness does not touch the struct it was given.
 */
using System;

namespace Mod
{
    public struct ModConfigValues
    {
        public bool runInBackground;
        public bool useTurbo;
        public bool fastStart;
        public bool wandaWandaInMas1;

        /// <summary>
        /// PRINCE is set to 1, so the cousins take 1 through 24, RANDOM is 25 and no member is 0.
        /// </summary>
        public enum COUSIN_TAG
        {
            PRINCE = 1,
            LALALA,
            NIK,
            ACE,
            JOHNSON,
            VELVET,
            FUJIO,
            HAVANA,
            PESO,
            SHIKAO,
            ODEKO,
            HONEY,
            MARNY,
            KURO,
            FOOMIN,
            JUNE,
            ICHIGO,
            MARCY,
            COLOMBO,
            DIPP,
            OPEO,
            NICKEL,
            JUNGLE,
            MISO,
            RANDOM,
        }

        public COUSIN_TAG cousin;

        /// <summary>
        /// Values are positional: MAS4 is listed before MAS3, so MAS4 is 3 and MAS3 is 4, and
        /// ETERNAL3 is 24 with RANDOM at 25.
        /// </summary>
        public enum KATAMARI_MODEL_TAG
        {
            DEFAULT = 0,
            MAS1,
            MAS2,
            MAS4,
            MAS3,
            MAS5,
            MAS6,
            MAS7,
            MAS8,
            MAS9,
            MTM,
            CANCER,
            CYGNUS,
            MARCY,
            CORONA,
            PISCES,
            VIRGO,
            URSA,
            GEMINI,
            TAURUS,
            KURO,
            NORTH_STAR,
            ETERNAL1,
            ETERNAL2,
            ETERNAL3,
            RANDOM,
        }

        public KATAMARI_MODEL_TAG katamariModel;

        /// <summary>
        /// NONE is -1, the real presents are 0 through 14, and RANDOM is 15.
        /// </summary>
        public enum PRESENT_TAG
        {
            NONE = -1,
            APRON = 0,
            RUNNING_TOP = 1,
            MAWASHI = 2,
            COOL_MASK = 3,
            CHEFS_HAT = 4,
            HEADPHONES = 5,
            CHAMPIONS_BELT = 6,
            WHITE_GUITAR = 7,
            ALOHA_SET = 8,
            SUPERHERO_SCARF = 9,
            CROWN = 10,
            WIG = 11,
            CAMERA = 12,
            DUCKY = 13,
            WINTER_SCARF = 14,
            RANDOM = 15,
        }

        public PRESENT_TAG present;

        /// <summary>
        /// Gets the default config options for a new game
        /// </summary>
        public static ModConfigValues DEFAULT = new ModConfigValues
        {
            runInBackground = false,
            useTurbo = false,
            fastStart = false,
            wandaWandaInMas1 = false,
            cousin = COUSIN_TAG.PRINCE,
            katamariModel = KATAMARI_MODEL_TAG.DEFAULT,
            present = PRESENT_TAG.NONE,
        };

        public override string ToString()
        {
            return $"rib={runInBackground}, turbo={useTurbo}, fs={fastStart}, mas1={wandaWandaInMas1}, cousin={cousin}, km={katamariModel}, p={present}";
        }
    }

    /// <summary>
    /// Manages the config information sent from the modded run prep page.
    /// </summary>
    class ModConfig
    {
        public ModConfigValues values;

        public ModConfig(ModConfigValues? values = null)
        {
            // A null argument falls back to DEFAULT, which has no RANDOM choice to resolve.
            this.values = values ?? ModConfigValues.DEFAULT;
            ResolveRandomValues();
        }

        private void ResolveRandomValues()
        {
            // The cast keeps only the low 32 bits of the tick count, so two configs built within
            // the same tick draw the same sequence.
            Random rng = new Random((int)DateTime.Now.Ticks);

            if (values.cousin == ModConfigValues.COUSIN_TAG.RANDOM)
            {
                // The upper bound of Next is exclusive, so this gives 1 to 24: any cousin from
                // PRINCE to MISO, never RANDOM.
                values.cousin = (ModConfigValues.COUSIN_TAG)rng.Next(1, 25);
            }

            if (values.katamariModel == ModConfigValues.KATAMARI_MODEL_TAG.RANDOM)
            {
                // Gives 1 to 24, so MAS1 through ETERNAL3, never DEFAULT (0) or RANDOM (25).
                values.katamariModel = (ModConfigValues.KATAMARI_MODEL_TAG)rng.Next(1, 25);
            }

            if (values.present == ModConfigValues.PRESENT_TAG.RANDOM)
            {
                // Gives 0 to 14, APRON through WINTER_SCARF, never NONE or RANDOM.
                values.present = (ModConfigValues.PRESENT_TAG)rng.Next(0, 15);
            }
        }
    }
}
