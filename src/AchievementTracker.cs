/*
 * Polls LevelManager.Instance every frame and turns its counters and flags into achievement
 * reveals and reports sent through SocialManager.Instance. Update calls _Track, which does nothing
 * while no LevelManager exists and otherwise hands each statistic to a matching _Check method.
 * Tiered checks work like a ladder: reaching a tier reports it and reveals the next one, so a
 * higher tier is revealed only once the lower tier is earned. _ReportAchievement and
 * _RevealAchievement share the hasReported and hasRevealed arrays, so each achievement is sent at
 * most once per component instance. Nothing is sent or recorded while the player is not
 * authenticated, so the calls are retried on every frame until sign-in.
 */
using UnityEngine;

public class AchievementTracker : MonoBehaviour
{
    // Variables to remember seen achievements
    private bool[] hasReported = new bool[(int)SocialData.Achievement.Size];
    /// <summary>
    /// Indexed by the integer value of SocialData.Achievement, one slot per value before Size.
    /// </summary>
    private bool[] hasRevealed = new bool[(int)SocialData.Achievement.Size];

    // Limitations
    private readonly int EXTRA_ATP_L1   = 1;
    /// <summary>
    /// Each L1 to L4 group must stay in ascending order, because its check returns at the first
    /// tier not yet met. For example, with a value of 6 the extra-ATP ladder reports FirstAid and
    /// HoldingRoom, reveals IntensiveCareUnit, and then stops at L3 = 7.
    /// </summary>
    private readonly int EXTRA_ATP_L2   = 5;
    private readonly int EXTRA_ATP_L3   = 7;
    private readonly int EXTRA_ATP_L4   = 10;
    private readonly int DEAD_PATIENT_L1    = 1;
    private readonly int DEAD_PATIENT_L2    = 5;
    private readonly int DEAD_PATIENT_L3    = 10;
    /// <summary>
    /// Single thresholds: each is compared with its counter using "&lt;". A counter equal to the
    /// limit therefore earns the achievement, so 20 torso successes are enough.
    /// </summary>
    private readonly int TORSO_CONSEC   = 20;
    private readonly int LEG_CONSEC     = 40;
    private readonly int HEAD_CONSEC    = 20;
    private readonly int ARM_CONSEC     = 40;
    private readonly int TORSO_FAIL     = 20;
    private readonly int LEG_FAIL       = 40;
    private readonly int HEAD_FAIL      = 20;
    private readonly int ARM_FAIL       = 40;
    private readonly int BACTERIA_L1    = 500;
    private readonly int BACTERIA_L2    = 700;
    private readonly int BACTERIA_L3    = 900;
    private readonly int BACTERIA_L4    = 1500;
    /// <summary>
    /// The LX values are compared with the consecutive-kill counters, not with the running kill
    /// totals that the L1 to L4 tiers use.
    /// </summary>
    private readonly int BACTERIA_LX    = 50;
    private readonly int PARASITE_L1    = 300;
    private readonly int PARASITE_L2    = 500;
    private readonly int PARASITE_L3    = 700;
    private readonly int PARASITE_L4    = 1000;
    private readonly int PARASITE_LX    = 50;
    private readonly int ALLERGEN_L1    = 300;
    private readonly int ALLERGEN_L2    = 500;
    private readonly int ALLERGEN_L3    = 700;
    private readonly int ALLERGEN_L4    = 1000;
    private readonly int ALLERGEN_LX    = 50;
    private readonly int VIRUS_L1       = 350;
    private readonly int VIRUS_L2       = 700;
    private readonly int VIRUS_L3       = 1100;
    private readonly int VIRUS_L4       = 1500;
    private readonly int VIRUS_LX       = 50;
    /// <summary>
    /// The hidden-virus tiers are far lower than the other enemy ladders. The lowest tier, 50,
    /// equals the consecutive threshold HIDDEN_VIRUS_LX.
    /// </summary>
    private readonly int HIDDEN_VIRUS_L1    = 50;
    private readonly int HIDDEN_VIRUS_L2    = 100;
    private readonly int HIDDEN_VIRUS_L3    = 200;
    private readonly int HIDDEN_VIRUS_L4    = 300;
    private readonly int HIDDEN_VIRUS_LX    = 50;
    /// <summary>
    /// Compared in the matching _Check...Summoned methods against LevelManager's
    /// NeutrophilSummoned, LymphophilSummoned, BasophilSummoned, EosophilSummoned and
    /// MonocyteSummoned values.
    /// </summary>
    private readonly int NEUTROPHIL_CONSEC  = 80;
    private readonly int LYMPHOCYTE_CONSEC  = 20;
    private readonly int BASOPHIL_CONSEC    = 50;
    private readonly int EOSINOPHIL_CONSEC  = 50;
    private readonly int MONOCYTE_CONSEC    = 20;
    /// <summary>
    /// DEFEAT_INACTIVE is compared with LevelManager.DefeatInactive and DEFEAT_ACTIVE with
    /// DefeatActive. Each reports one achievement once its counter reaches the limit.
    /// </summary>
    private readonly int DEFEAT_INACTIVE        = 250;
    private readonly int DEFEAT_ACTIVE          = 500;
    private readonly int TOTAL_ENEMIES_KILLED   = 2000;
    private readonly int SPAWNED_IN_ONE_LEVEL   = 100;

    // Update is called once per frame
    private void Update ()
    {
        // Runs the full set of checks every frame. After an achievement has been sent, its later
        // calls stop at the hasReported or hasRevealed flag, though the authentication query still
        // runs first.
        _Track();
    }

    // Do actual reporting
    private void _ReportAchievement(SocialData.Achievement achievement)
    {
        // Returns without touching hasReported. Achievements earned before sign-in are therefore
        // reported on the first frame after authentication succeeds, as long as the counter still
        // meets its threshold.
        if (!SocialManager.Instance.IsAuthenticated())
        {
            return;
        }

        // Do not report twice
        if (hasReported[(int) achievement])
        {
            return;
        }

        // The flag is set once the call returns, whatever the platform does with the report. From
        // then on this component skips the achievement until it is recreated, because the array
        // lives only in this instance.
        SocialManager.Instance.ReportAchievement(achievement);
        hasReported[(int) achievement] = true;
    }

    private void _RevealAchievement(SocialData.Achievement achievement)
    {
        // Same guard as in reporting. A reveal attempted while not authenticated is not
        // remembered, so it is simply retried on a later frame.
        if (!SocialManager.Instance.IsAuthenticated())
        {
            return;
        }

        // Do not reveal twice
        if (hasRevealed[(int) achievement])
        {
            return;
        }

        // Marks the reveal done after a single call, so the per-frame tier checks that keep asking
        // for the same reveal become no-ops.
        SocialManager.Instance.RevealAchievement(achievement);
        hasRevealed[(int) achievement] = true;
    }

    /// <summary>
    /// Reads every statistic straight from the LevelManager singleton and passes it to one check
    /// method each. The checks keep no state of their own besides the two shared flag arrays.
    /// </summary>
    private void _Track()
    {
        // Catch nulls
        if (LevelManager.Instance == null)
        {
            // With no LevelManager, for example when no level is running, the whole frame is
            // skipped and no flags change.
            return;
        }

        // _CheckCurrentLevel runs first, so within one frame base achievements such as FirstAid
        // and FirstAutopsy are revealed before the later checks try to report them.
        _CheckCurrentLevel(LevelManager.Instance.Level);
        _CheckMaxPatientHealedExtraATP(LevelManager.Instance.MaxPatientHealedExtraATP);
        _CheckDeadPatientNumber(LevelManager.Instance.DeadPatientNumber);
        _CheckTorsoConsecAccomplished(LevelManager.Instance.TorsoConsecAccomplished);
        _CheckLegConsecAccomplished(LevelManager.Instance.LegsConsecAccomplished);
        _CheckHeadConsecAccomplished(LevelManager.Instance.HeadConsecAccomplished);
        _CheckArmConsecAccomplished(LevelManager.Instance.ArmsConsecAccomplished);
        _CheckTorsoFailed(LevelManager.Instance.TorsoFailed);
        _CheckLegFailed(LevelManager.Instance.LegsFailed);
        _CheckHeadFailed(LevelManager.Instance.HeadFailed);
        _CheckArmFailed(LevelManager.Instance.ArmsFailed);
        _CheckBacteriaKilled(LevelManager.Instance.BacteriaKilled);
        _CheckBacteriaConsec(LevelManager.Instance.BacteriaConsecutiveKills);
        _CheckParasiteKilled(LevelManager.Instance.ParasitesKilled);
        _CheckParasiteConsec(LevelManager.Instance.ParasiteConsecutiveKills);
        _CheckAllergenKilled(LevelManager.Instance.AllergensKilled);
        _CheckAllergenConsec(LevelManager.Instance.AllergenConsecutiveKills);
        _CheckVirusKilled(LevelManager.Instance.VirusKilled);
        _CheckVirusConsec(LevelManager.Instance.VirusConsecutiveKills);
        _CheckHiddenVirusKilled(LevelManager.Instance.HiddenVirusKilled);
        _CheckHiddenVirusConsec(LevelManager.Instance.HiddenVirusConsecutiveKills);
        _CheckIsAllWBCUsed(LevelManager.Instance.IsAllWBCUsed);
        _CheckNeutrophilSummoned(LevelManager.Instance.NeutrophilSummoned);
        _CheckLymphocyteSummoned(LevelManager.Instance.LymphophilSummoned);
        _CheckBasophilSummoned(LevelManager.Instance.BasophilSummoned);
        _CheckEosinophilSummoned(LevelManager.Instance.EosophilSummoned);
        _CheckMonocyteSummoned(LevelManager.Instance.MonocyteSummoned);
        _CheckDefeatInactive(LevelManager.Instance.DefeatInactive);
        _CheckDefeatActive(LevelManager.Instance.DefeatActive);
        _CheckTotalEnemiesKilled(LevelManager.Instance.TotalEnemiesKilled);
        _CheckWBCSpawnedInALevel(LevelManager.Instance.WBCSpawnedInALevel);
        _CheckIsUnderdog(LevelManager.Instance.IsUnderdog);
    }

    /// <summary>
    /// Reveals achievements in groups gated by the current level. The base group is always
    /// revealed, and each later group needs the level to reach 3, 6, 9 and then 14.
    /// </summary>
    private void _CheckCurrentLevel(int level)
    {
        _RevealAchievement(SocialData.Achievement.MotileNeutrophils);
        _RevealAchievement(SocialData.Achievement.AntibacterialAgentsX);
        _RevealAchievement(SocialData.Achievement.AntibacterialAgents);
        _RevealAchievement(SocialData.Achievement.Overinjection);
        _RevealAchievement(SocialData.Achievement.HeadInjury);
        _RevealAchievement(SocialData.Achievement.Crippling);
        _RevealAchievement(SocialData.Achievement.AbdominalPain);
        _RevealAchievement(SocialData.Achievement.ArmsRace);
        _RevealAchievement(SocialData.Achievement.CranialStrength);
        _RevealAchievement(SocialData.Achievement.OrthopedicSupport);
        _RevealAchievement(SocialData.Achievement.StickToRibs);
        _RevealAchievement(SocialData.Achievement.FirstAutopsy);
        _RevealAchievement(SocialData.Achievement.FirstAid);
        // Each early return also skips every later group. For level 7, the base group, the level-3
        // group and the level-6 group are revealed, and the method stops at the level < 9 test.
        if (level < 3) {
            return;
        }
        _RevealAchievement(SocialData.Achievement.LymphNodeStimulation);
        _RevealAchievement(SocialData.Achievement.AntivirusX);
        _RevealAchievement(SocialData.Achievement.Antivirus);
        if (level < 6) {
            return;
        }
        _RevealAchievement(SocialData.Achievement.BasicStaining);
        _RevealAchievement(SocialData.Achievement.DesensitizationX);
        _RevealAchievement(SocialData.Achievement.Desensitization);
        if (level < 9) {
            return;
        }
        _RevealAchievement(SocialData.Achievement.AcidicStaining);
        _RevealAchievement(SocialData.Achievement.HostileBodyX);
        _RevealAchievement(SocialData.Achievement.HostileBody);
        if (level < 14) {
            return;
        }
        _RevealAchievement(SocialData.Achievement.DendriticCells);
        _RevealAchievement(SocialData.Achievement.ActiveMemoryX);
        _RevealAchievement(SocialData.Achievement.ActiveMemory);
    }

    /// <summary>
    /// Ladder over the best extra-ATP count from healing a patient, as given by
    /// LevelManager.MaxPatientHealedExtraATP. FirstAid is revealed by _CheckCurrentLevel, and each
    /// later tier is revealed here by the tier below it.
    /// </summary>
    private void _CheckMaxPatientHealedExtraATP(int num)
    {
        if (num < EXTRA_ATP_L1) {
            return;
        }
        // With num = 0 nothing happens. Once the count reaches 1, FirstAid is reported and
        // HoldingRoom revealed on the same frame.
        _ReportAchievement(SocialData.Achievement.FirstAid);
        _RevealAchievement(SocialData.Achievement.HoldingRoom);
        if (num < EXTRA_ATP_L2) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.HoldingRoom);
        _RevealAchievement(SocialData.Achievement.IntensiveCareUnit);
        if (num < EXTRA_ATP_L3) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.IntensiveCareUnit);
        _RevealAchievement(SocialData.Achievement.Quarantine);
        if (num < EXTRA_ATP_L4) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.Quarantine);
    }

    /// <summary>
    /// Ladder of 1, 5 and 10 over LevelManager's dead-patient count. FirstAutopsy starts revealed
    /// from _CheckCurrentLevel, and Outbreak and HumanLabRats are revealed as the count climbs.
    /// </summary>
    private void _CheckDeadPatientNumber(int num)
    {
        if (num < DEAD_PATIENT_L1) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.FirstAutopsy);
        _RevealAchievement(SocialData.Achievement.Outbreak);
        if (num < DEAD_PATIENT_L2) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.Outbreak);
        _RevealAchievement(SocialData.Achievement.HumanLabRats);
        if (num < DEAD_PATIENT_L3) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.HumanLabRats);
    }

    private void _CheckTorsoConsecAccomplished(int num)
    {
        // StickToRibs is already revealed in _CheckCurrentLevel, so this only reports it once 20
        // consecutive torso successes are reached.
        if (num < TORSO_CONSEC) { return; }
        _ReportAchievement(SocialData.Achievement.StickToRibs);
    }

    private void _CheckLegConsecAccomplished(int num)
    {
        if (num < LEG_CONSEC) { return; }
        _ReportAchievement(SocialData.Achievement.OrthopedicSupport);
    }

    private void _CheckHeadConsecAccomplished(int num)
    {
        if (num < HEAD_CONSEC) { return; }
        _ReportAchievement(SocialData.Achievement.CranialStrength);
    }

    private void _CheckArmConsecAccomplished(int num)
    {
        if (num < ARM_CONSEC) { return; }
        _ReportAchievement(SocialData.Achievement.ArmsRace);
    }

    private void _CheckTorsoFailed(int num)
    {
        // The failure checks mirror the consecutive ones: AbdominalPain, Crippling, HeadInjury and
        // Overinjection are revealed by _CheckCurrentLevel and reported here when their counters
        // reach the limits.
        if (num < TORSO_FAIL) { return; }
        _ReportAchievement(SocialData.Achievement.AbdominalPain);
    }

    private void _CheckLegFailed(int num)
    {
        if (num < LEG_FAIL) { return; }
        _ReportAchievement(SocialData.Achievement.Crippling);
    }

    private void _CheckHeadFailed(int num)
    {
        if (num < HEAD_FAIL) { return; }
        _ReportAchievement(SocialData.Achievement.HeadInjury);
    }

    private void _CheckArmFailed(int num)
    {
        if (num < ARM_FAIL) { return; }
        _ReportAchievement(SocialData.Achievement.Overinjection);
    }

    /// <summary>
    /// Example with num = 800: reports AntibacterialAgents and AntibacterialAgentsII, reveals III
    /// and IV, then returns because 800 &lt; 900. AntibacterialAgentsIV is revealed but not
    /// reported until the count reaches 1500.
    /// </summary>
    private void _CheckBacteriaKilled(int num)
    {
        if (num < BACTERIA_L1) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.AntibacterialAgents);
        _RevealAchievement(SocialData.Achievement.AntibacterialAgentsII);
        if (num < BACTERIA_L2) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.AntibacterialAgentsII);
        _RevealAchievement(SocialData.Achievement.AntibacterialAgentsIII);
        if (num < BACTERIA_L3) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.AntibacterialAgentsIII);
        _RevealAchievement(SocialData.Achievement.AntibacterialAgentsIV);
        if (num < BACTERIA_L4) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.AntibacterialAgentsIV);
    }

    private void _CheckBacteriaConsec(int num)
    {
        // Separate from the kill-total ladder. Reaching 50 consecutive bacteria kills reports
        // AntibacterialAgentsX, which _CheckCurrentLevel reveals for every level.
        if (num < BACTERIA_LX) { return; }
        _ReportAchievement(SocialData.Achievement.AntibacterialAgentsX);
    }

    /// <summary>
    /// Same ladder shape as bacteria with tiers 300, 500, 700 and 1000. HostileBody and
    /// HostileBodyX are revealed by _CheckCurrentLevel only once the level reaches 9.
    /// </summary>
    private void _CheckParasiteKilled(int num)
    {
        if (num < PARASITE_L1) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.HostileBody);
        _RevealAchievement(SocialData.Achievement.HostileBodyII);
        if (num < PARASITE_L2) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.HostileBodyII);
        _RevealAchievement(SocialData.Achievement.HostileBodyIII);
        if (num < PARASITE_L3) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.HostileBodyIII);
        _RevealAchievement(SocialData.Achievement.HostileBodyIV);
        if (num < PARASITE_L4) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.HostileBodyIV);
    }

    private void _CheckParasiteConsec(int num)
    {
        if (num < PARASITE_LX) { return; }
        _ReportAchievement(SocialData.Achievement.HostileBodyX);
    }

    /// <summary>
    /// Tiers 300, 500, 700 and 1000. The base Desensitization achievements are revealed from level
    /// 6, while II to IV are revealed here as kills accumulate.
    /// </summary>
    private void _CheckAllergenKilled(int num)
    {
        if (num < ALLERGEN_L1) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.Desensitization);
        _RevealAchievement(SocialData.Achievement.DesensitizationII);
        if (num < ALLERGEN_L2) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.DesensitizationII);
        _RevealAchievement(SocialData.Achievement.DesensitizationIII);
        if (num < ALLERGEN_L3) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.DesensitizationIII);
        _RevealAchievement(SocialData.Achievement.DesensitizationIV);
        if (num < ALLERGEN_L4) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.DesensitizationIV);
    }

    private void _CheckAllergenConsec(int num)
    {
        if (num < ALLERGEN_LX) { return; }
        _ReportAchievement(SocialData.Achievement.DesensitizationX);
    }

    /// <summary>
    /// Tiers 350, 700, 1100 and 1500. The base Antivirus and AntivirusX achievements are revealed
    /// by _CheckCurrentLevel from level 3.
    /// </summary>
    private void _CheckVirusKilled(int num)
    {
        if (num < VIRUS_L1) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.Antivirus);
        _RevealAchievement(SocialData.Achievement.AntivirusII);
        if (num < VIRUS_L2) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.AntivirusII);
        _RevealAchievement(SocialData.Achievement.AntivirusIII);
        if (num < VIRUS_L3) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.AntivirusIII);
        _RevealAchievement(SocialData.Achievement.AntivirusIV);
        if (num < VIRUS_L4) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.AntivirusIV);
    }

    private void _CheckVirusConsec(int num)
    {
        if (num < VIRUS_LX) { return; }
        _ReportAchievement(SocialData.Achievement.AntivirusX);
    }

    /// <summary>
    /// Tiers 50, 100, 200 and 300. ActiveMemory and ActiveMemoryX are revealed by
    /// _CheckCurrentLevel only from level 14, yet they are reported here as soon as the counter
    /// qualifies.
    /// </summary>
    private void _CheckHiddenVirusKilled(int num)
    {
        if (num < HIDDEN_VIRUS_L1) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.ActiveMemory);
        _RevealAchievement(SocialData.Achievement.ActiveMemoryII);
        if (num < HIDDEN_VIRUS_L2) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.ActiveMemoryII);
        _RevealAchievement(SocialData.Achievement.ActiveMemoryIII);
        if (num < HIDDEN_VIRUS_L3) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.ActiveMemoryIII);
        _RevealAchievement(SocialData.Achievement.ActiveMemoryIV);
        if (num < HIDDEN_VIRUS_L4) {
            return;
        }
        _ReportAchievement(SocialData.Achievement.ActiveMemoryIV);
    }

    private void _CheckHiddenVirusConsec(int num)
    {
        if (num < HIDDEN_VIRUS_LX) { return; }
        _ReportAchievement(SocialData.Achievement.ActiveMemoryX);
    }

    private void _CheckIsAllWBCUsed(bool val)
    {
        // A boolean condition with no counter. BoneMarrowStrength is reported the first frame the
        // flag is true, and no _RevealAchievement call for it appears in this class.
        if (val) { _ReportAchievement(SocialData.Achievement.BoneMarrowStrength); }
    }

    private void _CheckNeutrophilSummoned(int num)
    {
        // Reports MotileNeutrophils once NeutrophilSummoned reaches 80. The achievement is
        // revealed for every level by _CheckCurrentLevel.
        if (num < NEUTROPHIL_CONSEC) { return; }
        _ReportAchievement(SocialData.Achievement.MotileNeutrophils);
    }

    private void _CheckLymphocyteSummoned(int num)
    {
        if (num < LYMPHOCYTE_CONSEC) { return; }
        _ReportAchievement(SocialData.Achievement.LymphNodeStimulation);
    }

    private void _CheckBasophilSummoned(int num)
    {
        // BasicStaining, AcidicStaining and DendriticCells are revealed from levels 6, 9 and 14
        // respectively, but each is reported here whenever its counter reaches its limit.
        if (num < BASOPHIL_CONSEC) { return; }
        _ReportAchievement(SocialData.Achievement.BasicStaining);
    }

    private void _CheckEosinophilSummoned(int num)
    {
        if (num < EOSINOPHIL_CONSEC) { return; }
        _ReportAchievement(SocialData.Achievement.AcidicStaining);
    }

    private void _CheckMonocyteSummoned(int num)
    {
        if (num < MONOCYTE_CONSEC) { return; }
        _ReportAchievement(SocialData.Achievement.DendriticCells);
    }

    private void _CheckDefeatInactive(int num)
    {
        if (num < DEFEAT_INACTIVE) { return; }
        // NoDiapedesis and Extravasation are reported directly, with no reveal step anywhere in
        // this class.
        _ReportAchievement(SocialData.Achievement.NoDiapedesis);
    }

    private void _CheckDefeatActive(int num)
    {
        if (num < DEFEAT_ACTIVE) { return; }
        _ReportAchievement(SocialData.Achievement.Extravasation);
    }

    private void _CheckTotalEnemiesKilled(int num)
    {
        // Phagocytosis is reported once LevelManager.TotalEnemiesKilled reaches 2000.
        if (num < TOTAL_ENEMIES_KILLED) { return; }
        _ReportAchievement(SocialData.Achievement.Phagocytosis);
    }

    /// <summary>
    /// The counter is read from WBCSpawnedInALevel and compared with SPAWNED_IN_ONE_LEVEL = 100.
    /// </summary>
    private void _CheckWBCSpawnedInALevel(int num)
    {
        if (num < SPAWNED_IN_ONE_LEVEL) { return; }
        // Once reported, later frames skip this achievement through hasReported, even if the
        // counter changes afterwards.
        _ReportAchievement(SocialData.Achievement.RapidChemotaxis);
    }

    private void _CheckIsUnderdog(bool val)
    {
        // Like BoneMarrowStrength, Superadhesion is reported the first authenticated frame on
        // which IsUnderdog is true. It is never revealed by this class.
        if (val) { _ReportAchievement(SocialData.Achievement.Superadhesion); }
    }
}
