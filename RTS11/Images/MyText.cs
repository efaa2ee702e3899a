/*
 * Holds the game's user-facing description texts as static strings and fills them all in Init.
 * Effect descriptions go in an array indexed by EffectEnum and are built first, because several
 * spell and research descriptions append the matching effect text to their own. Sprite
 * descriptions go in an array indexed by SpriteEnum, which GlobalSpriteData2 reads in its
 * constructor, so Init has to run before any sprite data is created. Calling Init again rebuilds
 * both arrays and overwrites every field.
 */
namespace RTS11.Images
{
    /// <summary>
    /// Every field stays null until Init runs.
    /// </summary>
    public class MyText
    {
        //Spell Desc:
        public static string CureDesc;
        public static string DispelDesc;
        public static string HolyLightDesc;
        public static string ProtectionDesc;
        public static string PoisonDesc;
        public static string FireDesc;
        public static string StormDesc;
        public static string SummonGolemDesc;
        public static string DefenceDesc;
        public static string BloodLustDesc;
        public static string ExplosiveDesc;
        public static string FireBlastDesc;

        public static string Sword1Desc;
        public static string Sword2Desc;
        public static string Sword3Desc;

        public static string Bow1Desc;
        public static string Bow2Desc;
        public static string Bow3Desc;

        public static string Axe1Desc;
        public static string Axe2Desc;
        public static string Axe3Desc;

        public static string LightArmor1Desc;
        public static string LightArmor2Desc;
        public static string LightArmor3Desc;

        public static string HeavyArmor1Desc;
        public static string HeavyArmor2Desc;
        public static string HeavyArmor3Desc;

        /// <summary>
        /// These two describe the research that unlocks an ability, not the ability itself; compare
        /// DefenceDesc and BloodLustDesc.
        /// </summary>
        public static string HeavySpellRDesc;
        public static string BarbarianSpellRDesc;

        public static string MageSpell1Desc;
        public static string MageSpell2Desc;
        public static string MageSpell3Desc;

        public static string WizardSpell1Desc;
        public static string WizardSpell2Desc;
        public static string WizardSpell3Desc;

        /// <summary>
        /// Indexed by the integer value of Controller.SpriteEnum; the array length set in Init
        /// bounds which enum values can have a description.
        /// </summary>
        public static string[] spriteDesc;
        /// <summary>
        /// Indexed by the integer value of Controller.EffectEnum and reused as the tail of several
        /// spell and research descriptions.
        /// </summary>
        public static string[] effectDesc;

        public static void Init()
        {
            // Length 5 fits the five effects assigned below; assigning an EffectEnum member whose
            // value is 5 or more would throw IndexOutOfRangeException, so adding an effect means
            // growing this array.
            effectDesc = new string[5];
            effectDesc[(int)Controller.EffectEnum.BloodLust] = "Blood Lust speed up the unit while draining its mp";
            effectDesc[(int)Controller.EffectEnum.Cold] = "Cold slow down unit";
            effectDesc[(int)Controller.EffectEnum.Defence] = "Defence raise the defence at the cost of slowing them down";
            effectDesc[(int)Controller.EffectEnum.Poison] = "Poison slowly drain unit's hp";
            effectDesc[(int)Controller.EffectEnum.Protect] = "Protect raises unit's defence";

            // The effect entries must be filled before this point, since the descriptions below
            // concatenate them; moving this block above the effect assignments would embed nulls,
            // which string concatenation turns into empty text.
            CureDesc = "Heals a small amount of HpMod";
            DispelDesc = "Removes positives buff from enemies and negatives from allies";
            HolyLightDesc = "Heals a great amount of HpMod";
            // For example, ProtectionDesc becomes the cast sentence, two spaces, then the Protect
            // effect text, ending in "Protect raises unit's defence".
            ProtectionDesc = "Cast Protect on target unit.  " + effectDesc[(int)Controller.EffectEnum.Protect];
            PoisonDesc = "Cast Poison on target unit.  " + effectDesc[(int)Controller.EffectEnum.Poison];
            FireDesc = "Throw ball of fire toward enemy";
            StormDesc = "Deals damages and cast Cold on all units within target area.  " + effectDesc[(int)Controller.EffectEnum.Cold];
            // Spells with no matching effect are plain sentences with nothing appended.
            SummonGolemDesc = "Summon a Golem to help you";
            DefenceDesc = "Cast Defence on self.  " + effectDesc[(int)Controller.EffectEnum.Defence];
            BloodLustDesc = "Cast Blood Lust on self.  " + effectDesc[(int)Controller.EffectEnum.BloodLust];
            ExplosiveDesc = "Deals damages to all units within target area";
            FireBlastDesc = "Deals a lot of damage to target enemy";

            // The three tiers of each weapon and armor upgrade share identical text, so the
            // description alone does not tell the tiers apart.
            Sword1Desc = "Increases the attack of FootMan and HeavyFoot";
            Sword2Desc = "Increases the attack of FootMan and HeavyFoot";
            Sword3Desc = "Increases the attack of FootMan and HeavyFoot";

            Bow1Desc = "Increases the attack of Archer";
            Bow2Desc = "Increases the attack of Archer";
            Bow3Desc = "Increases the attack of Archer";

            Axe1Desc = "Increases the attack of Barbarian";
            Axe2Desc = "Increases the attack of Barbarian";
            Axe3Desc = "Increases the attack of Barbarian";

            LightArmor1Desc = "Increase the armor of FootMan and Archer";
            LightArmor2Desc = "Increase the armor of FootMan and Archer";
            LightArmor3Desc = "Increase the armor of FootMan and Archer";

            HeavyArmor1Desc = "Increase the armor of HeavyFoot";
            HeavyArmor2Desc = "Increase the armor of HeavyFoot";
            HeavyArmor3Desc = "Increase the armor of HeavyFoot";

            // Research descriptions put the effect text on a new line with \n, while the spell
            // descriptions above join it with two spaces.
            HeavySpellRDesc = "Allow HeavyFoots to use the ability Defend. \n" + effectDesc[(int)Controller.EffectEnum.Defence];
            BarbarianSpellRDesc = "Allows Barbarians to use the ability Blood Lust. \n" + effectDesc[(int)Controller.EffectEnum.BloodLust];

            // Each spell research also raises magic power, so its text names both the unlocked
            // spell and the stat gain; the spell itself is described by its own field above, such
            // as DispelDesc.
            MageSpell1Desc = "Allows Mages to use the spell Dispel, and increase the mages' magic power";
            MageSpell2Desc = "Allows Mages to use the spell Holy Light, and increase the mages' magic power";
            MageSpell3Desc = "Allows Mages to use the spell Protection, and increase the mages' magic power";

            WizardSpell1Desc = "Allows Wizard to use the spell Fire, and increase the wizards' magic power";
            WizardSpell2Desc = "Allows Wizard to use the spell Storm, and increase the wizards' magic power";
            WizardSpell3Desc = "Allows Wizard to use the spell Summon Golem, and increase the wizards' magic power";

            // Length 33 bounds SpriteEnum: every member cast here needs a value from 0 to 32, or
            // the assignment throws; slots not assigned below stay null.
            spriteDesc = new string[33];

            spriteDesc[(int)Controller.SpriteEnum.Peon] = "Worker unit.  Very low attack power, but can construct and repair building and gather resource";
            spriteDesc[(int)Controller.SpriteEnum.FootMan] = "Basic melee unit";
            spriteDesc[(int)Controller.SpriteEnum.Archer] = "Basic ranged unit";

            spriteDesc[(int)Controller.SpriteEnum.HeavyFoot] = "Slow melee unit with extra armor and hp.  Can learn Defend";
            spriteDesc[(int)Controller.SpriteEnum.Barbarian] = "Fast melee unit with strong attack.  Can learn Blood Lust";

            spriteDesc[(int)Controller.SpriteEnum.DarkMage] = "Spellcaster specialized on dark magic.  Can cast Poison by default.  Can learn Fire, Storm and Summon Golem";
            spriteDesc[(int)Controller.SpriteEnum.HolyMage] = "Spellcaster specialized on light magic.   Can cast Cure by default.  Can learn Dispel, Holy Light and Protection";
            spriteDesc[(int)Controller.SpriteEnum.Bat] = "Flying unit";
            spriteDesc[(int)Controller.SpriteEnum.Dragon] = "Slow and powerful flying unit.  Can use Fire Blast";

            spriteDesc[(int)Controller.SpriteEnum.Canon] = "Siege weapon.  Can use Explosive";
            spriteDesc[(int)Controller.SpriteEnum.Ballista] = "Siege weapon";

            // Castle and TownHall are described as upgraded forms of the hall before them.
            spriteDesc[(int)Controller.SpriteEnum.Castle] = "Upgraded version of the Town Hall.  Has more HP, and unlocks various technologies";
            spriteDesc[(int)Controller.SpriteEnum.TownHall] = "Upgraded version of the Hall.  Has more HP, and unlocks various technologies";

            spriteDesc[(int)Controller.SpriteEnum.Hall] = "Hall allows you to train Peon and can be used to return gold and wood";

            spriteDesc[(int)Controller.SpriteEnum.Temple] = "Temple allows the training of Mages and Wizards.  Also contains spell upgrade for Mages and Wizards";
            spriteDesc[(int)Controller.SpriteEnum.Stable] = "Stable allows the taming of Bats and Dragons";
            spriteDesc[(int)Controller.SpriteEnum.Barrack] = "Barrack allows the training of Footman, Archer, HeavyFoot and Barbarian.  Also contains spell upgrade for HeavyFoot and Barbarian";
            spriteDesc[(int)Controller.SpriteEnum.SawMill] = "Saw mill contains upgrade for ranged weapon, can be used to return wood";

            spriteDesc[(int)Controller.SpriteEnum.Smith] = "Smith allows the construction of Ballista and Canon.  Also contains upgrade for melee weapon and armor.";

            spriteDesc[(int)Controller.SpriteEnum.House] = "House provides food needed to build more units";

            spriteDesc[(int)Controller.SpriteEnum.Tower] = "Defensive structure";

            // These sprites get an empty string rather than null, so GlobalSpriteData2 hands an
            // empty description to the base class for them.
            spriteDesc[(int)Controller.SpriteEnum.Foot] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.Tomb] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.Club] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.Cantine] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.Graveyard] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.Orb] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.BattleField] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.DarkHall] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.DarkKeeper] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.Gem] = string.Empty;
            spriteDesc[(int)Controller.SpriteEnum.Crystal] = string.Empty;
        }
    }
}
