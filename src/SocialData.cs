/*
 * Converts leaderboard and achievement enum values to the string IDs passed to the social
 * platform, and converts an ID back to the enum member's name. ToKey is a plain switch per enum.
 * FromKey scans every leaderboard value and then every achievement value, calling ToKey on each
 * and returning the first name whose key equals the input.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class SocialData
{
    /// <summary>
    /// The only member maps to the empty string in ToKey, so FromKey("") returns "Empty".
    /// </summary>
    public enum Leaderboard
    {
        Empty,
    }

    /// <summary>
    /// Members map one to one onto ToKey cases, and the tiered groups run base, II, III, IV, X. A
    /// new member needs a matching case; otherwise ToKey returns null for it and FromKey can never
    /// find it.
    /// </summary>
    public enum Achievement
    {
        FirstAid,
        HoldingRoom,
        IntensiveCareUnit,
        Quarantine,
        FirstAutopsy,
        Outbreak,
        HumanLabRats,
        StickToRibs,
        OrthopedicSupport,
        CranialStrength,
        ArmsRace,
        AbdominalPain,
        Crippling,
        HeadInjury,
        Overinjection,

        AntibacterialAgents,
        AntibacterialAgentsII,
        AntibacterialAgentsIII,
        AntibacterialAgentsIV,
        AntibacterialAgentsX,

        HostileBody,
        HostileBodyII,
        HostileBodyIII,
        HostileBodyIV,
        HostileBodyX,

        Desensitization,
        DesensitizationII,
        DesensitizationIII,
        DesensitizationIV,
        DesensitizationX,

        Antivirus,
        AntivirusII,
        AntivirusIII,
        AntivirusIV,
        AntivirusX,

        ActiveMemory,
        ActiveMemoryII,
        ActiveMemoryIII,
        ActiveMemoryIV,
        ActiveMemoryX,

        BoneMarrowStrength,
        MotileNeutrophils,
        LymphNodeStimulation,

        BasicStaining,
        AcidicStaining,
        DendriticCells,

        NoDiapedesis,
        Extravasation,
        Phagocytosis,
        RapidChemotaxis,
        Superadhesion,

        /// <summary>
        /// Not an achievement: its value equals the count of members before it, 51, and it falls to
        /// ToKey's default, which returns null.
        /// </summary>
        Size
    }

    /// <summary>
    /// Every value, including the single Empty member, returns string.Empty.
    /// </summary>
    public static string ToKey(Leaderboard data)
    {
        switch (data)
        {
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Example: Achievement.ArmsRace returns "ACHIEVEMENT_ID_ARMS_RACE". SocialManager passes these
    /// strings unchanged to Social.ReportProgress, so they must match the IDs the platform knows.
    /// </summary>
    public static string ToKey(Achievement data)
    {
        switch (data)
        {
            case Achievement.FirstAid:
                return "ACHIEVEMENT_ID_FIRST_AID";
            case Achievement.HoldingRoom:
                return "ACHIEVEMENT_ID_HOLDING_ROOM";
            case Achievement.IntensiveCareUnit:
                return "ACHIEVEMENT_ID_INTENSIVE_CARE_UNIT";
            case Achievement.Quarantine:
                return "ACHIEVEMENT_ID_QUARANTINE";
            case Achievement.FirstAutopsy:
                return "ACHIEVEMENT_ID_FIRST_AUTOPSY";
            case Achievement.Outbreak:
                return "ACHIEVEMENT_ID_OUTBREAK";
            case Achievement.HumanLabRats:
                return "ACHIEVEMENT_ID_HUMAN_LAB_RATS";
            case Achievement.StickToRibs:
                return "ACHIEVEMENT_ID_STICK_TO_RIBS";
            case Achievement.OrthopedicSupport:
                return "ACHIEVEMENT_ID_ORTHOPEDIC_SUPPORT";
            case Achievement.CranialStrength:
                return "ACHIEVEMENT_ID_CRANIAL_STRENGTH";
            case Achievement.ArmsRace:
                return "ACHIEVEMENT_ID_ARMS_RACE";
            case Achievement.AbdominalPain:
                return "ACHIEVEMENT_ID_ABDOMINAL_PAIN";
            case Achievement.Crippling:
                return "ACHIEVEMENT_ID_CRIPPLING";
            case Achievement.HeadInjury:
                return "ACHIEVEMENT_ID_HEAD_INJURY";
            case Achievement.Overinjection:
                return "ACHIEVEMENT_ID_OVERINJECTION";

            // Each tier key appends the roman suffix to the base key, e.g. HostileBodyIII gives
            // "ACHIEVEMENT_ID_HOSTILE_BODY_III".
            case Achievement.AntibacterialAgents:
                return "ACHIEVEMENT_ID_ANTIBACTERIAL_AGENTS";
            case Achievement.AntibacterialAgentsII:
                return "ACHIEVEMENT_ID_ANTIBACTERIAL_AGENTS_II";
            case Achievement.AntibacterialAgentsIII:
                return "ACHIEVEMENT_ID_ANTIBACTERIAL_AGENTS_III";
            case Achievement.AntibacterialAgentsIV:
                return "ACHIEVEMENT_ID_ANTIBACTERIAL_AGENTS_IV";
            case Achievement.AntibacterialAgentsX:
                return "ACHIEVEMENT_ID_ANTIBACTERIAL_AGENTS_X";

            case Achievement.HostileBody:
                return "ACHIEVEMENT_ID_HOSTILE_BODY";
            case Achievement.HostileBodyII:
                return "ACHIEVEMENT_ID_HOSTILE_BODY_II";
            case Achievement.HostileBodyIII:
                return "ACHIEVEMENT_ID_HOSTILE_BODY_III";
            case Achievement.HostileBodyIV:
                return "ACHIEVEMENT_ID_HOSTILE_BODY_IV";
            case Achievement.HostileBodyX:
                return "ACHIEVEMENT_ID_HOSTILE_BODY_X";

            case Achievement.Desensitization:
                return "ACHIEVEMENT_ID_DESENSITIZATION";
            case Achievement.DesensitizationII:
                return "ACHIEVEMENT_ID_DESENSITIZATION_II";
            case Achievement.DesensitizationIII:
                return "ACHIEVEMENT_ID_DESENSITIZATION_III";
            case Achievement.DesensitizationIV:
                return "ACHIEVEMENT_ID_DESENSITIZATION_IV";
            case Achievement.DesensitizationX:
                return "ACHIEVEMENT_ID_DESENSITIZATION_X";

            case Achievement.Antivirus:
                return "ACHIEVEMENT_ID_ANTIVIRUS";
            case Achievement.AntivirusII:
                return "ACHIEVEMENT_ID_ANTIVIRUS_II";
            case Achievement.AntivirusIII:
                return "ACHIEVEMENT_ID_ANTIVIRUS_III";
            case Achievement.AntivirusIV:
                return "ACHIEVEMENT_ID_ANTIVIRUS_IV";
            case Achievement.AntivirusX:
                return "ACHIEVEMENT_ID_ANTIVIRUS_X";

            case Achievement.ActiveMemory:
                return "ACHIEVEMENT_ID_ACTIVE_MEMORY";
            case Achievement.ActiveMemoryII:
                return "ACHIEVEMENT_ID_ACTIVE_MEMORY_II";
            case Achievement.ActiveMemoryIII:
                return "ACHIEVEMENT_ID_ACTIVE_MEMORY_III";
            case Achievement.ActiveMemoryIV:
                return "ACHIEVEMENT_ID_ACTIVE_MEMORY_IV";
            case Achievement.ActiveMemoryX:
                return "ACHIEVEMENT_ID_ACTIVE_MEMORY_X";

            case Achievement.BoneMarrowStrength:
                return "ACHIEVEMENT_ID_BONE_MARROW_STRENGTH";
            case Achievement.MotileNeutrophils:
                return "ACHIEVEMENT_ID_MOTILE_NEUTROPHILS";
            case Achievement.LymphNodeStimulation:
                return "ACHIEVEMENT_ID_LYMPH_NODE_STIMULATION";

            case Achievement.BasicStaining:
                return "ACHIEVEMENT_ID_BASIC_STAINING";
            case Achievement.AcidicStaining:
                return "ACHIEVEMENT_ID_ACIDIC_STAINING";
            case Achievement.DendriticCells:
                return "ACHIEVEMENT_ID_DENDRITIC_CELLS";

            case Achievement.NoDiapedesis:
                return "ACHIEVEMENT_ID_NO_DIAPEDESIS";
            case Achievement.Extravasation:
                return "ACHIEVEMENT_ID_EXTRAVASATION";
            case Achievement.Phagocytosis:
                return "ACHIEVEMENT_ID_PHAGOCYTOSIS";
            case Achievement.RapidChemotaxis:
                return "ACHIEVEMENT_ID_RAPID_CHEMOTAXIS";
            case Achievement.Superadhesion:
                return "ACHIEVEMENT_ID_SUPERADHESION";

            // Reached by Size or by a value cast from an int outside the enum.
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the enum member's name rather than the value, or null when nothing matches.
    /// Leaderboards are checked first, so an empty key yields "Empty" before any achievement is
    /// tried.
    /// </summary>
    public static string FromKey(string key)
    {
        // Enum.GetValues returns members in ascending value order, so the scan follows declaration
        // order.
        Leaderboard[] leaderboards = System.Enum.GetValues(typeof(Leaderboard)) as Leaderboard[];
        foreach (var v in leaderboards)
        {
            string leaderboardKey = ToKey(v);
            // A null key never matches here, because string.Equals(null) is false, so the search
            // falls through to achievements.
            if (leaderboardKey.Equals(key))
            {
                return v.ToString();
            }
        }

        Achievement[] achievements = System.Enum.GetValues(typeof(Achievement)) as Achievement[];

        // Each call walks all 52 values, Size included.
        foreach (var v in achievements)
        {
            {
                string achievementKey = ToKey(v);
                // Size's key is null, so this check avoids calling Equals on it. Example:
                // "ACHIEVEMENT_ID_ANTIVIRUS_X" returns "AntivirusX".
                if (achievementKey != null && achievementKey.Equals(key))
                {
                    return v.ToString();
                }
            }
        }

        return null;
    }
}
