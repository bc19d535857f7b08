/*
 * Holds the campaign state of one game: player level and experience, the six body-part health
 * values of the current patient, the enemy counts and white blood cell roster for the next round,
 * and a set of kill, summon and heal statistics. Initialize must run first, because it builds the
 * dictionaries, restores saved values through DataManager and only then publishes the object
 * through Instance. A round runs as GetNewPatient, SelectMap, NotifyStartRound and then
 * UpdateMapStatus. UpdateMapStatus scores the round, degrades infected parts, adjusts experience,
 * checks whether the patient is healed or dead, and saves. Between these calls the Add and
 * RaiseFlag methods feed statistics in from the battle, and the getters expose the results.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////
///
/// @description Manages the spawn rate for enemies, WBC list for the
///				WBC Locker, and keeps track of patient status. This script
///		   		is a singleton class.
///
///////////////////////////////////////////////////////////////////////
public class LevelManager : MonoBehaviour {

    private const int DEFAULT_RESOURCE_COUNT = 20;
    private const int RESOURCE_INCREMENT = 5;
    /// <summary>
    /// Starting player level set by Initialize. _UpdateExperience also clamps back to this level
    /// when experience would drop below level 1.
    /// </summary>
    private const int DEFAULT_LEVEL = 1;
    /// <summary>
    /// Level cap. _UpdateExperience ignores positive experience at this level and pins experience
    /// to the level's requirement of 25000 once the cap is reached.
    /// </summary>
    private const int MAX_LEVEL = 20;
    /// <summary>
    /// A body part with health at or above this value counts as healthy. IsMapInfected returns
    /// false for it, _CheckPatientStatus treats it as immunized, and the per-round infection skips
    /// it, apart from the one random healthy part hit on a lost round.
    /// </summary>
    private const float SAFE_LEVEL = 7.5f;
    /// <summary>
    /// When every body part is at or below this value the patient is dead. It is also the lower
    /// bound of the affliction range at several patient levels.
    /// </summary>
    private const float CRITICAL_LEVEL = 2.5f;
    /// <summary>
    /// Divisor in the infection rate formula, so the rate steps up once per band of three patient
    /// levels.
    /// </summary>
    private const float RATE_LEVEL_CHANGE = 3.0f;
    /// <summary>
    /// Amount the infection rate gains per band of three levels; _AcquireNewPatient clamps the
    /// product to 0.5 through 3.
    /// </summary>
    private const float RATE_OF_INCREASE = 0.5f; 

    /// <summary>
    /// Body parts of the patient. NONE through RIGHT_LEG have the integer values 0 to 6, which line
    /// up with the integer cases in SelectMap; this is how SelectMap(BODY) reuses the int overload.
    /// SIZE is 7 and falls to SelectMap's default case.
    /// </summary>
    public enum BODY
    {
        NONE,
        HEAD,
        TORSO,
        LEFT_ARM,
        RIGHT_ARM,
        LEFT_LEG,
        RIGHT_LEG,
        SIZE
    }
	
    /// <summary>
    /// Body part the current round is fought on. SelectMap sets it, and the end of UpdateMapStatus
    /// resets it to NONE.
    /// </summary>
    private BODY m_chosenMap;
    private int m_playerLevel;
    /// <summary>
    /// Experience towards the next level. _UpdateExperience keeps it between 0 and the level's
    /// requirement, except at MAX_LEVEL, where it is pinned to the requirement.
    /// </summary>
    private int m_experience;
    /// <summary>
    /// Requirement of the current level. _UpdateExperience and Initialize refresh it, and so does
    /// ExperienceNeeded as a side effect.
    /// </summary>
    private int m_experienceNeeded;
    /// <summary>
    /// Experience delta of the last _UpdateExperience call. It is zeroed when the level hits the
    /// cap or the floor.
    /// </summary>
    private int m_experienceReceived;
    /// <summary>
    /// Net levels gained (positive) or lost (negative) since the last ResetExperienceVariables.
    /// </summary>
    private int m_levelChange;

    //private variables
    private int m_resourceCount = 10;
    /// <summary>
    /// Unit counts handed to the five WhiteBloodCell entries in _GenerateWBCList, in the order
    /// Neutrophil, Eosophil, Basophil, Lymphophil, Monophil.
    /// </summary>
    private int[] m_standardImmunity = { 2, 16, 16, 16, 16 };
    /// <summary>
    /// Lost rounds per region. Slots 0 to 3 are head, torso, arms and legs, as the HeadFailed to
    /// LegsFailed getters read them; both arms share a slot, and so do both legs.
    /// </summary>
    private int[] m_bodypartsFailed = new int[4];
    /// <summary>
    /// Current streak of won rounds per region, in the same four slots. A lost round on a region
    /// zeroes its slot.
    /// </summary>
    private int[] m_bodyAccomplish = new int[4];

    //variables for tracking progress
    private int[] m_maxBodyAccomplished = new int[4];
    /// <summary>
    /// Current run length of consecutive summons per WBC slot, fed by AddConsecWBCSummoned. The
    /// matching max array keeps the best run reached.
    /// </summary>
    private int[] m_WBCSummoned= new int[5];
    private int[] m_maxWBCSummoned = new int[5];
    /// <summary>
    /// The same pair of current and best run lengths for consecutive kills of each enemy slot, fed
    /// by AddConsecEnemyKilled.
    /// </summary>
    private int[] m_consecEnemyKilled = new int[5];
    private int[] m_maxConsecEnemyKilled = new int[5];


    /// <summary>
    /// Roster for the WBC Locker. Initialize creates it and _GenerateWBCList rebuilds it with
    /// counts and lock flags at each round start.
    /// </summary>
    private List<WhiteBloodCell> m_whitebloodCellList;
    /// <summary>
    /// This field and m_prevLevel are only set and read through the CurrXPBarCount and PrevLevel
    /// properties.
    /// </summary>
    private int m_currXPBarCount;
    private int m_prevLevel;
    /// <summary>
    /// Health of each body part on a 0 to 10 scale, where 10 is full. Initialize fills it with the
    /// six real parts; loading, saving and the round logic all index it by those keys.
    /// </summary>
    private Dictionary<BODY, float> m_bodyStatus;
    /// <summary>
    /// True while a patient is under treatment. It is cleared when the patient is immunized or
    /// dies, and GetNewPatient checks it to charge a penalty for an abandoned patient.
    /// </summary>
    private bool m_isPatientChosen;
    private bool m_isImmunized;
    private bool m_isDead;
    /// <summary>
    /// Copied from the player level when a patient is acquired. It drives the enemy table, the
    /// resource table, the WBC and enemy unlocks and the infection rate.
    /// </summary>
    private int m_patientLevel;
    /// <summary>
    /// Enemies of each type planned for the coming round. _GenerateEnemyList writes it, and
    /// UpdateMapStatus uses it to score the round.
    /// </summary>
    private Dictionary<Enemy.EnemyTypes, int> m_enemyList;
    /// <summary>
    /// Health removed from each infected part per round.
    /// </summary>
    private float m_infectionRate;
    /// <summary>
    /// Lifetime kills per type. Its key order also decides how kill counts are packed into an array
    /// for DataManager.
    /// </summary>
    private Dictionary<Enemy.EnemyTypes, int> m_enemiesKilled;
    private int m_totalEnemiesKilled;
    /// <summary>
    /// Number of patients lost, either by death or by abandonment in GetNewPatient.
    /// </summary>
    private int m_bodyKills;
    /// <summary>
    /// Streak of patients healed with ATP left over. It is zeroed by a heal without extra ATP or by
    /// a lost patient.
    /// </summary>
    private int m_consecutivebodyhealed;
    private int m_maxConsecutivehealed;
    /// <summary>
    /// ATP left over, summed across the won rounds of the current patient. It is zeroed when a new
    /// patient is acquired.
    /// </summary>
    private int m_extraATP;
    private int m_inactiveDefeat;
    private int m_activeDefeat;
    /// <summary>
    /// Per-patient flag, set at acquisition for players of level 18 or above and cleared through
    /// RaiseFlagUsedWBC. It is copied into m_isAllWBCUsedTracker when the patient is immunized, and
    /// the tracker is what IsAllWBCUsed returns.
    /// </summary>
    private bool m_isAllWBCUsed;
    private bool m_isAllWBCUsedTracker;
    /// <summary>
    /// Last WBC code and last enemy code seen, so that consecutive runs continue across calls. A
    /// value of 0 means nothing has been seen yet.
    /// </summary>
    private int m_lastSummoned;
    private int m_lastKilled;
    /// <summary>
    /// Set through RaiseFlagUnderdog, which only acts at MAX_LEVEL.
    /// </summary>
    private bool m_underdog;

    //variables for DATA only
    private int m_spawnCount;
    /// <summary>
    /// Guards UpdateMapStatus so that each round opened by NotifyStartRound is scored once.
    /// </summary>
    private bool m_roundStart;
    private bool m_previousRoundResult;
    /// <summary>
    /// Stays null until Initialize has run to its end.
    /// </summary>
    private static LevelManager s_instance = null;
    private bool m_isInitialized;



    //singleton property	
    public static LevelManager Instance
    {
        // Returns null before Initialize completes, so callers must initialize first.
        get { return (s_instance); }
    }

    /// <summary>
    /// Restores state from DataManager when it reports a saved player level above 0; otherwise the
    /// values from Initialize stay. It must run after Initialize has built m_enemiesKilled and
    /// m_bodyStatus, because it writes into both by key.
    /// </summary>
    private void _LoadData()
    {
        if (DataManager.Instance != null && DataManager.Instance.PlayerLevel > 0)
        { 
            m_playerLevel = DataManager.Instance.PlayerLevel;
            m_experience = DataManager.Instance.PlayerExperience;
            m_totalEnemiesKilled = DataManager.Instance.TotalEnemiesKilled; 
			m_consecutivebodyhealed = DataManager.Instance.CurrentConsecutiveHealed;
            m_maxConsecutivehealed = DataManager.Instance.MaxcurrentConsecutiveHealed;
            m_activeDefeat =  DataManager.Instance.ActiveDefeat;
            m_inactiveDefeat =  DataManager.Instance.InactiveDefeat;
            m_bodyKills =  DataManager.Instance.PatientKills;
            m_lastSummoned = DataManager.Instance.LastSummoned;
            m_lastKilled = DataManager.Instance.LastKilled;
            m_underdog = DataManager.Instance.IsUnderDog;
            m_spawnCount = DataManager.Instance.SpawnCount;
            // The arrays are taken as DataManager returns them rather than copied element by
            // element, so their lengths come from the saved data.
            m_bodyAccomplish = DataManager.Instance.BodyAccomplished;
            m_maxBodyAccomplished = DataManager.Instance.MaxBodyAccomplished;
            m_WBCSummoned = DataManager.Instance.WBCSummoned;
            m_maxWBCSummoned = DataManager.Instance.MaxWBCSummoned;
            m_consecEnemyKilled = DataManager.Instance.ConsecEnemyKilled;
            m_maxConsecEnemyKilled = DataManager.Instance.MaxConsecEnemyKilled;

            // Kill counts are stored as a plain array. Position i maps to the i-th key of
            // m_enemiesKilled, the same order in which _SaveData packs them.
            List<Enemy.EnemyTypes> enemyList = new List<Enemy.EnemyTypes>(m_enemiesKilled.Keys);
            int[] enemyKillCount = DataManager.Instance.EnemiesKilled;

            // Without a stored array, the per-type kill counts stay at the zeros set by
            // Initialize.
            if (enemyKillCount != null)
            {
                for (int i = 0; i < enemyList.Count; i++)
                {
                    Enemy.EnemyTypes enemyType = enemyList[i];
                    m_enemiesKilled[enemyType] = enemyKillCount[i];
                }
            }
                

            m_bodypartsFailed = DataManager.Instance.BodyFailed;
            m_patientLevel = DataManager.Instance.PatientLevel;
            m_infectionRate = DataManager.Instance.InfectionRate;
            m_isPatientChosen = DataManager.Instance.IsPatientChosen;
            m_isAllWBCUsed = DataManager.Instance.IsAllWBCUsed;
            // Six values in the fixed order head, torso, left arm, right arm, left leg, right leg,
            // matching the array built in _SaveData.
            float[] bodyStatus = DataManager.Instance.BodyStatus;
            m_bodyStatus[BODY.HEAD] = bodyStatus[0];
            m_bodyStatus[BODY.TORSO] = bodyStatus[1];
            m_bodyStatus[BODY.LEFT_ARM] = bodyStatus[2];
            m_bodyStatus[BODY.RIGHT_ARM] = bodyStatus[3];
            m_bodyStatus[BODY.LEFT_LEG] = bodyStatus[4];
            m_bodyStatus[BODY.RIGHT_LEG] = bodyStatus[5];
        }
    }

    /// <summary>
    /// Pushes every tracked value into DataManager and then calls its Save; without a DataManager
    /// it does nothing. It is called after a patient is acquired and after each scored round.
    /// </summary>
    private void _SaveData()
    {
        if (DataManager.Instance != null)
        {
            DataManager.Instance.PlayerLevel = m_playerLevel;
            DataManager.Instance.PlayerExperience = m_experience;
            DataManager.Instance.TotalEnemiesKilled = m_totalEnemiesKilled;
			DataManager.Instance.CurrentConsecutiveHealed = m_consecutivebodyhealed;
            DataManager.Instance.MaxcurrentConsecutiveHealed = m_maxConsecutivehealed;
            DataManager.Instance.InactiveDefeat = m_inactiveDefeat;
            DataManager.Instance.ActiveDefeat = m_activeDefeat;
            DataManager.Instance.PatientKills = m_bodyKills;
            DataManager.Instance.LastSummoned = m_lastSummoned;
            DataManager.Instance.LastKilled = m_lastKilled;
            DataManager.Instance.SpawnCount = m_spawnCount;

            //Skip if the player already scores in that category
            if(!DataManager.Instance.IsUnderDog)
            { 
                // The stored underdog flag can go from false to true here, but this method never
                // sets it back to false.
                DataManager.Instance.IsUnderDog = m_underdog;  
            }

            DataManager.Instance.BodyAccomplished = m_bodyAccomplish;
            DataManager.Instance.MaxBodyAccomplished = m_maxBodyAccomplished;
            DataManager.Instance.WBCSummoned = m_WBCSummoned;
            DataManager.Instance.MaxWBCSummoned = m_maxWBCSummoned;
            DataManager.Instance.ConsecEnemyKilled = m_consecEnemyKilled;
            DataManager.Instance.MaxConsecEnemyKilled = m_maxConsecEnemyKilled;

            // Packs kills in the key order of m_enemiesKilled; _LoadData unpacks them in the same
            // order.
            List<Enemy.EnemyTypes> enemyList = new List<Enemy.EnemyTypes>(m_enemiesKilled.Keys);
            int[] enemyKillCount = new int[enemyList.Count];

            for(int i = 0 ; i < enemyList.Count ; i++)
            {
                Enemy.EnemyTypes enemyType = enemyList[i];  
                enemyKillCount[i] = m_enemiesKilled[enemyType];
            }


            DataManager.Instance.EnemiesKilled = enemyKillCount;
            DataManager.Instance.BodyFailed = m_bodypartsFailed;
            DataManager.Instance.PatientLevel = m_patientLevel;
            DataManager.Instance.InfectionRate = m_infectionRate;
            DataManager.Instance.IsPatientChosen = m_isPatientChosen;
            DataManager.Instance.IsAllWBCUsed = m_isAllWBCUsed;

            // Same six-slot order that _LoadData reads back.
            float[] bodyStatus = new float[6];
            bodyStatus[0] = m_bodyStatus[BODY.HEAD];
            bodyStatus[1] = m_bodyStatus[BODY.TORSO];
            bodyStatus[2] = m_bodyStatus[BODY.LEFT_ARM];
            bodyStatus[3] = m_bodyStatus[BODY.RIGHT_ARM];
            bodyStatus[4] = m_bodyStatus[BODY.LEFT_LEG];
            bodyStatus[5] = m_bodyStatus[BODY.RIGHT_LEG];
            DataManager.Instance.BodyStatus = bodyStatus;

            DataManager.Instance.Save();
        }
    }

    /// <summary>
    /// Rebuilds the five-entry roster for the round from m_patientLevel. A true flag means locked.
    /// Neutrophil is never locked, Basophil opens at patient level 3, Eosophil at 6, Lymphophil at
    /// 9 and Monophil at 14. At level 7, for example, Neutrophil, Eosophil and Basophil are open
    /// and the last two stay locked.
    /// </summary>
    private void _GenerateWBCList()
    {
        
        bool[] unlockWBCArray = new bool[5];  //lock flags for each WBC type
        unlockWBCArray[0] = false;
        if (m_patientLevel >= 3) //bas
            unlockWBCArray[1] = false;
        else
            unlockWBCArray[1] = true;

        if (m_patientLevel >= 6) //eos
            unlockWBCArray[2] = false;
        else
            unlockWBCArray[2] = true;

        if (m_patientLevel >= 9) //lypho
            unlockWBCArray[3] = false;
        else
            unlockWBCArray[3] = true;

        if (m_patientLevel >= 14) //mono
            unlockWBCArray[4] = false;
        else
            unlockWBCArray[4] = true;

        // Clearing first keeps the list at exactly five entries, however often a round starts.
        if (m_whitebloodCellList.Count > 0)
            m_whitebloodCellList.Clear();

        //elements are: name, count and lock identifier
        WhiteBloodCell WBCNeutrophils = new WhiteBloodCell("Neutrophil", m_standardImmunity[0], unlockWBCArray[0]);
        m_whitebloodCellList.Add(WBCNeutrophils);
        
        // Eosophil sits second in the list but takes flag slot 2 (level 6), and Basophil sits
        // third but takes slot 1 (level 3). The flag slots follow the thresholds, not the list
        // positions.
        WhiteBloodCell WBCEosophils = new WhiteBloodCell("Eosophil", m_standardImmunity[1], unlockWBCArray[2]);
        m_whitebloodCellList.Add(WBCEosophils);

        WhiteBloodCell WBCBasophils = new WhiteBloodCell("Basoophil", m_standardImmunity[2], unlockWBCArray[1]);
        m_whitebloodCellList.Add(WBCBasophils);

        WhiteBloodCell WBCLymphophils = new WhiteBloodCell("Lymphophil", m_standardImmunity[3], unlockWBCArray[3]);
        m_whitebloodCellList.Add(WBCLymphophils);

        WhiteBloodCell WBCMonophils = new WhiteBloodCell("Monophil", m_standardImmunity[4], unlockWBCArray[4]);
        m_whitebloodCellList.Add(WBCMonophils);
        

    }


    //sets the enemy count for the round, enemies are unlocked based on the patient level
    private void _GenerateEnemyList()
    {

        // Every count is zeroed first, so a type not named in the level's case ends at 0 instead
        // of keeping last round's count.
        List<Enemy.EnemyTypes> enemyTypesList = new List<Enemy.EnemyTypes>(m_enemyList.Keys);

        //start zero-ing-out the values
        for (int i = 0; i < enemyTypesList.Count; i++)
        {
            Enemy.EnemyTypes key = enemyTypesList[i];
            m_enemyList[key] = 0;
        }

        // Integer UnityEngine.Random.Range excludes its upper bound, so Range(4, 7) yields 4, 5 or
        // 6. New types first appear at these levels: ALLERGEN at 3, PARASITE at 6 (where Range(0,
        // 2) may still give 0), INVASION at 9 and HIDDEN_VIRUS at 14.
        switch(m_patientLevel)
        {
            case 1:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = 1;
                break;

            case 2:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(4, 7);
                break;

            case 3:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(2, 5);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = 1;
                break;

            case 4:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(5, 9);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(1, 3);
                break;

            case 5:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(8, 11); 
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(2, 4);
                break;

            case 6:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(10, 18);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(0, 2);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(2, 4);
                break;

            case 7:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(10, 15);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(3, 5);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(1, 3);
                break;

            case 8:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(10, 15);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(3, 5);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(3, 5);
                break;

            case 9:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(2, 5);
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(1, 3);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = 4;
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(5, 8);
                break;

            case 10:
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(3, 6);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(4, 6);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(5, 7);
                break;

            case 11:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(5, 9);
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(3, 6);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(5, 7);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(5, 7);
                break;

            case 12:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(5, 9);
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(7, 11);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(5, 7);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(5, 7);
                break;

            case 13:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(10, 13);
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(5, 9);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(5, 7);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(5, 7);
                break;

            case 14:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(10, 13);
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(5, 9);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(5, 7);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(5, 7);
                m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = 1;
                break;

            case 15:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(10, 13);
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(8, 11);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = 6;
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = 6;
                m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(1, 3);
                break;

            case 16:
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(8, 11);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(6, 9);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(6, 9);
                m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(1, 4);
                break;

            case 17:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(2, 5);
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(5, 9);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(6, 8);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(6, 8);
                m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(3, 6);
                break;

            case 18:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(2, 5);
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(5, 9);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(3, 5);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(9, 11);
                m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(3, 6);
                break;

            case 19:
                m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(2, 5);
                m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(10, 13);
                m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(5, 7);
                m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(5, 7);
                m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(1, 4);
                break;


            default: //#20 and beyond
                // Range(1, 5) picks 1 to 4. Cases 1 to 4 reuse the tables of patient levels 16,
                // 17, 18 and 19, in that order.
                int randomPicker = UnityEngine.Random.Range(1, 5);
                switch (randomPicker)
                {
                    case 1:
                        m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(8, 11);
                        m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(6, 9);
                        m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(6, 9);
                        m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(1, 4);
                        break;

                    case 2:
                        m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(2, 5);
                        m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(5, 9);
                        m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(6, 8);
                        m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(6, 8);
                        m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(3, 6);
                        break;

                    case 3:
                        m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(2, 5);
                        m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(5, 9);
                        m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(3, 5);
                        m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(9, 11);
                        m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(3, 6);
                        break;

                    case 4:
                        m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(2, 5);
                        m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(10, 13);
                        m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(5, 7);
                        m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(5, 7);
                        m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(1, 4);
                        break;

                    default:
                        m_enemyList[Enemy.EnemyTypes.BACTERIA] = UnityEngine.Random.Range(2, 5);
                        m_enemyList[Enemy.EnemyTypes.INVASION] = UnityEngine.Random.Range(10, 13);
                        m_enemyList[Enemy.EnemyTypes.PARASITE] = UnityEngine.Random.Range(5, 7);
                        m_enemyList[Enemy.EnemyTypes.ALLERGEN] = UnityEngine.Random.Range(5, 7);
                        m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] = UnityEngine.Random.Range(1, 4);
                        break;
                }
                break;

        }

    }

    /// <summary>
    /// Sets the resource budget from m_patientLevel. It is 10 per level up to level 5, then 80 at 6
    /// rising by 10 to 120 at 10, 150 at 11, 170 at 12 and 13, 180 at 14 and 190 at 15. From 16 on,
    /// and for any level the table does not list, it is 200.
    /// </summary>
    private void _GenerateResourceCount()
    {

        switch (m_patientLevel)
        {
            case 1:
                m_resourceCount = 10;
                break;

            case 2:
                m_resourceCount = 20;
                break;

            case 3:
                m_resourceCount = 30;
                break;

            case 4:
                m_resourceCount = 40;
                break;

            case 5:
                m_resourceCount = 50;
                break;

            case 6:
                m_resourceCount = 80;
                break;

            case 7:
                m_resourceCount = 90;
                break;

            case 8:
                m_resourceCount = 100;
                break;

            case 9:
                m_resourceCount = 110;
                break;

            case 10:
                m_resourceCount = 120;
                break;

            case 11:
                m_resourceCount = 150;
                break;

            case 12:
                m_resourceCount = 170;
                break;

            case 13:
                m_resourceCount = 170;
                break;

            case 14:
                m_resourceCount = 180;
                break;

            case 15:
                m_resourceCount = 190;
                break;

            case 16:
                m_resourceCount = 200;
                break;

            case 17:
                m_resourceCount = 200;
                break;

            case 18:
                m_resourceCount = 200;
                break;

            case 19:
                m_resourceCount = 200;
                break;

            case 20:
                m_resourceCount = 200;
                break;

            default: //21 onwards
                m_resourceCount = 200;
                break;
        }


    }



    
    //take a new patient: the patient level follows the player level, a number of
    //body parts get lowered health and the infection rate is computed.
    private void _AcquireNewPatient()
    {
        //Compute body parts afflicted
        m_patientLevel = m_playerLevel;
        
        // Every part is reset to full health before the new afflictions are drawn.
        List<BODY> bodyList = new List<BODY>(m_bodyStatus.Keys);
        //normalize everything to max
        for (int i = 0; i < bodyList.Count; i++)
        {
            BODY bodyPart = bodyList[i];
            m_bodyStatus[bodyPart] = 10f;
        }


        //infection rate grows by half a point every 3 patient levels
        m_infectionRate = Mathf.Clamp((float)(Math.Ceiling(m_patientLevel / RATE_LEVEL_CHANGE) * RATE_OF_INCREASE), 0.5f, 3f);

        // Number of parts to afflict and the health range to draw from, chosen by patient level.
        // Integer Range excludes the top, so Range(1, 3) is 1 or 2. The float Range used for
        // health includes both ends.
        int maxBodyInfection = 0;
        float minRange = 0;
        float maxRange = 0;

        switch (m_patientLevel)
        {
            case 1:
                maxBodyInfection = 1;
                minRange = CRITICAL_LEVEL;
                maxRange = 5f;
                break;

            case 2:
                maxBodyInfection = 1;
                minRange = 5f;
                maxRange = SAFE_LEVEL;
                break;

            case 3:
            case 4:
            case 5:
                maxBodyInfection = UnityEngine.Random.Range(1, 3);
                minRange = 5f;
                maxRange = SAFE_LEVEL;
                break;

            case 6:
            case 7:
                maxBodyInfection = 2;
                minRange = CRITICAL_LEVEL;
                maxRange = SAFE_LEVEL;
                break;

            case 8:
            case 9:
                maxBodyInfection = UnityEngine.Random.Range(2, 4);
                minRange = CRITICAL_LEVEL;
                maxRange = SAFE_LEVEL;
                break;

            case 10:
                maxBodyInfection = 3;
                minRange = CRITICAL_LEVEL;
                maxRange = SAFE_LEVEL;
                break;

            case 11:
                maxBodyInfection = 3;
                minRange = 0f;
                maxRange = SAFE_LEVEL;
                break;
                
            //more bad bodies
            case 12:
            case 13:
                maxBodyInfection = UnityEngine.Random.Range(3, 5);
                minRange = 0f;
                maxRange = SAFE_LEVEL;
                break;

                //even more bad bodies
            case 14:
            case 15:
                maxBodyInfection = 4;
                minRange = 0f;
                maxRange = SAFE_LEVEL;
                break;

            case 16:
            case 17:
                maxBodyInfection = UnityEngine.Random.Range(4, 6);
                minRange = 0f;
                maxRange = 5f;
                break;

            case 18:
            case 19:
                maxBodyInfection = 5;
                minRange = 0f;
                maxRange = 5f;
                break;

            case 20:
                maxBodyInfection = 5;
                minRange = 0f;
                maxRange = 5f;
                break;

            default: //21 onwards
                minRange = 0f;
                maxRange = 5f;
                break;

        }

        //level one patients just has a one head affliction
        if (m_patientLevel == 1)
        {
            // At level 1 only the head is hit, with health between 2.5 and 5.
            m_bodyStatus[BODY.HEAD] = UnityEngine.Random.Range(minRange, maxRange);
        }

        //other patients has a random body status
        else
        {

            
            // Each pass picks a random part and counts only if that part is at or above
            // SAFE_LEVEL; otherwise i-- repeats the pass. At most five passes count and all six
            // parts start at 10, so some part always stays at 10 and the loop terminates.
            for (int i = 0; i < maxBodyInfection; i++)
            {
                BODY bodyPart = bodyList[UnityEngine.Random.Range(0, bodyList.Count)];

                //afflict only healthy bodies, otherwise pick again
                if (m_bodyStatus[bodyPart] >= SAFE_LEVEL)
                    m_bodyStatus[bodyPart] = UnityEngine.Random.Range(minRange, maxRange);
                else
                {
                    i--;
                }
            }
                
        }



        //Now things are set up, label the patient.
        m_isPatientChosen = true;
        // A fresh patient is neither immunized nor dead until _CheckPatientStatus runs after a
        // round.
        m_isImmunized = false;
        m_isDead = false;

        // The m_isAllWBCUsed value chosen below reaches DataManager on the next save.
        _SaveData();
        // Extra ATP is counted per patient, so it starts again at zero.
        m_extraATP = 0;



        // A player of level 18 or above starts with the all-WBC-used flag set. RaiseFlagUsedWBC can
        // only clear it after that.
        if (m_playerLevel >= 18)
        {
            m_isAllWBCUsed = true;
        }
        else
        {
            m_isAllWBCUsed = false;
        }





    }

    //A function to see if the patient has been recovered or got killed
    private void _CheckPatientStatus()
    {
        // Immunized means every part is at or above SAFE_LEVEL. One part below it fails the check
        // and ends the scan.
        m_isImmunized = true;

        //check if patient has been immunized fully to a respective level
        List<BODY> bodyList = new List<BODY>(m_bodyStatus.Keys);
        for (int i = 0; i < bodyList.Count; i++)
        {
            BODY bodyPart = bodyList[i];

            //if we see a bad body status, make it false
            if (m_bodyStatus[bodyPart] < SAFE_LEVEL)
            {
                m_isImmunized = false;
                break;
            }
                
        }

        if (m_isImmunized)
        {
            m_isPatientChosen = false;

            // The heal streak grows only when ATP was left over in a won round of this patient. A
            // heal without leftover ATP zeroes the streak.
            if (m_extraATP > 0)
            {
                m_consecutivebodyhealed++;
                CheckMaxBodyHealed(m_consecutivebodyhealed);
            }
            else
                m_consecutivebodyhealed = 0;

            // The per-patient all-WBC flag is published to the IsAllWBCUsed getter only when the
            // patient is healed.
            if (m_isAllWBCUsed)
                m_isAllWBCUsedTracker = true;
            else
                m_isAllWBCUsedTracker = false;
        }

        //check if every body part has fallen to the critical level
        m_isDead = true;

        // Dead means every part is at or below CRITICAL_LEVEL. SAFE_LEVEL is above CRITICAL_LEVEL,
        // so a patient is never both immunized and dead.
        for (int i = 0; i < bodyList.Count; i++)
        {
            BODY bodyPart = bodyList[i];

            //if we see a body status above the critical level, make it false
            if (m_bodyStatus[bodyPart] > CRITICAL_LEVEL)
            {
                m_isDead = false;
                break;
            }
        }


        if (m_isDead)
        {
            m_isPatientChosen = false;
            // The penalty is a quarter of the resource budget, using integer division; a budget of
            // 90 costs 22 experience. It goes through _UpdateExperience, so it can drop the player
            // a level.
            int effect = - (m_resourceCount / 4);
            _UpdateExperience(effect);

            m_consecutivebodyhealed = 0;
            m_bodyKills++;
        }
    }

    //adds the experience and moves the level up or down accordingly
    private void _UpdateExperience(int exp)
    {
        // Positive experience is ignored at MAX_LEVEL, but losses still apply. Example from level
        // 1 with 0 experience: +30 passes the requirement of 25, leaving 5 at level 2, where 35 is
        // needed. A later -10 gives -5, so the level drops to 1, 25 is added back, and the result
        // is 20.
        if (m_playerLevel < MAX_LEVEL || exp < 0)
        {
            m_experienceReceived = exp;
            m_experience += exp;
            int expNeeded = GetExperienceNeeded(m_playerLevel);
            // One gain can cross several levels; each pass pays one level's requirement.
            while (m_experience >= expNeeded)
            {
                m_experience -= expNeeded;
                m_playerLevel++;
                m_levelChange++;
                expNeeded = GetExperienceNeeded(m_playerLevel);

                // At the cap, experience is pinned to the 25000 requirement and the change
                // counters are cleared, so ExperienceToNextLevel reads 0.
                if (m_playerLevel == MAX_LEVEL)
                {
                    m_playerLevel = MAX_LEVEL;
                    m_experience = GetExperienceNeeded(m_playerLevel);
                    m_experienceReceived = 0;
                    m_levelChange = 0;
                    break;
                }

                //reset the last actions
                m_spawnCount = 0;
            }
            m_experienceNeeded = expNeeded;


            //while the experience is negative, go down a level
            while (m_experience < 0)
            {
                m_playerLevel--;
                m_levelChange--;

                //if the level is 0, then flag 1 and exp to 0
                if (m_playerLevel == 0)
                {
                    m_playerLevel = 1;
                    m_experience = 0;
                    m_experienceReceived = 0;
                    m_levelChange = 0;
                    break;
                }

                // The lower level's whole requirement is added back. At level 3 with -20, the
                // level becomes 2 and 35 is added, leaving 15.
                int expNeedednow = GetExperienceNeeded(m_playerLevel);
                m_experience += expNeedednow;

                //reset the last actions
                m_spawnCount = 0;
            }




        }
    }

/// <summary>
/// Experience required to leave a level: 25 and 35 for the first two, rising to 3200 at level 19.
/// Level 20, and any value the table does not list, including 0 or negatives, returns 25000.
/// </summary>
private int GetExperienceNeeded(int level)
{

    int experienceNeeded = 0;
        switch(level)
        {
		case 1: 
			experienceNeeded = 25;
			break;
        case 2:
            experienceNeeded = 35;
            break;
        case 3:
            experienceNeeded = 150;
            break;
        case 4:
			experienceNeeded = 170;
			break;
		case 5: 
			experienceNeeded = 210;
			break;
        case 6:
            experienceNeeded = 225;
            break;
        case 7:
            experienceNeeded = 245;
            break;
        case 8:
			experienceNeeded = 275; 
			break;
		case 9: 
			experienceNeeded = 300;
			break;
        case 10:
            experienceNeeded = 500;
            break;
        case 11:
            experienceNeeded = 720;
            break;
        case 12:
            experienceNeeded = 850;
            break;
        case 13:
            experienceNeeded = 1100;
            break;
        case 14:
            experienceNeeded = 1500;
            break;
        case 15:
            experienceNeeded = 1920;
            break;
        case 16:
            experienceNeeded = 2520;
            break;
        case 17:
            experienceNeeded = 2800;
            break;
        case 18:
            experienceNeeded = 3000;
            break;
        case 19:
            experienceNeeded = 3200;
            break;
        case 20:
            experienceNeeded = 25000;
            break;
        default: //level +21
            experienceNeeded = 25000;
            break;
    }

    return experienceNeeded;

}





    //This function Computes Total Kills.
    private void _ComputeTotalKills()
    {
        // Recounts the lifetime total from the per-type kills. It walks the keys of m_enemyList,
        // which Initialize fills with the same five types as m_enemiesKilled.
        int tEnemyKills = 0;
        List<Enemy.EnemyTypes> enemyList = new List<Enemy.EnemyTypes>(m_enemyList.Keys);

        for (int j = 0; j < enemyList.Count; j++)
        {
            Enemy.EnemyTypes key = enemyList[j];
            tEnemyKills += m_enemiesKilled[key];
        }

        m_totalEnemiesKilled = tEnemyKills;
    }

    private void CheckMaxBodyHealed(int bodyHealed)
    {
       

        // Keeps the best heal streak reached so far; a streak that only equals the best leaves the
        // value unchanged.
        if (bodyHealed >= m_maxConsecutivehealed)
        {
            m_maxConsecutivehealed = bodyHealed;
        }
    }

    /// <summary>
    /// Raises the best streak for one region slot when the current streak has reached it.
    /// </summary>
    private void CheckMaxBodyAccomplished(int bodyIndex)
    {
        if(m_bodyAccomplish[bodyIndex] >= m_maxBodyAccomplished[bodyIndex])
            m_maxBodyAccomplished[bodyIndex] = m_bodyAccomplish[bodyIndex];
    }

    /// <summary>
    /// Updates the best run of each of the five WBC slots from the current runs;
    /// CheckMaxConsecKills below does the same for kills.
    /// </summary>
    private void CheckMaxWBCSummoned()
    {
        for (int i = 0; i < 5; i++)
        {
            if (m_WBCSummoned[i] >= m_maxWBCSummoned[i])
                m_maxWBCSummoned[i] = m_WBCSummoned[i];
        }
    }
    private void CheckMaxConsecKills()
    {
        for (int i = 0; i < 5; i++)
        {
            if (m_consecEnemyKilled[i] >= m_maxConsecEnemyKilled[i])
                m_maxConsecEnemyKilled[i] = m_consecEnemyKilled[i];
        }
    }
    /// <summary>
    /// Logs kills, streaks, failures and experience to the Unity console. The calls to
    /// ExperienceNeeded here also overwrite m_experienceNeeded with the current level's
    /// requirement.
    /// </summary>
    private void _DebugData()
    {

        Debug.Log("-----------------Debug Information --------------------------");
        Debug.Log(">>>>>Enemy Kills<<<<<");
        Debug.Log("Bacteria Killed: " + m_enemiesKilled[Enemy.EnemyTypes.BACTERIA]);
        Debug.Log("Bacteria Consecutive Kills: " + m_maxConsecEnemyKilled[0]);

        Debug.Log("Virus Killed: " + m_enemiesKilled[Enemy.EnemyTypes.INVASION]);
        Debug.Log("Virus Consecutive Kills: " + m_maxConsecEnemyKilled[1]);

        Debug.Log("Allergen Killed: " + m_enemiesKilled[Enemy.EnemyTypes.ALLERGEN]);
        Debug.Log("Allergen Consecutive Kills: " + m_maxConsecEnemyKilled[2]);

        Debug.Log("Parasite Killed: " + m_enemiesKilled[Enemy.EnemyTypes.PARASITE]);
        Debug.Log("Parasite Consecutive Kills: " + m_maxConsecEnemyKilled[3]);

        Debug.Log("Hidden Virus Killed: " + m_enemiesKilled[Enemy.EnemyTypes.HIDDEN_VIRUS]);
        Debug.Log("Hidden Virus Consecutive Kills: " + m_maxConsecEnemyKilled[4]);

        Debug.Log("Total Kills: " + m_totalEnemiesKilled);

        Debug.Log(">>>>>>Patient Healing<<<<<");
        Debug.Log("Patient healed with extra ATP: " + m_maxConsecutivehealed);
        Debug.Log("Head Healed Consecutively: " + m_maxBodyAccomplished[(int)WhiteBloodCell.WBC_INDEX_TARGET.HEAD]);
        Debug.Log("Torso Healed Consecutively: " + m_maxBodyAccomplished[(int)WhiteBloodCell.WBC_INDEX_TARGET.TORSO]);
        Debug.Log("Arms Healed Consecutively: " + m_maxBodyAccomplished[(int)WhiteBloodCell.WBC_INDEX_TARGET.ARMS]);
        Debug.Log("Legs Healed Consecutively: " + m_maxBodyAccomplished[(int)WhiteBloodCell.WBC_INDEX_TARGET.LEGS]);

        Debug.Log(">>>>>>WBC Attacks<<<<<");
        Debug.Log("WBC Active Attacks:" + m_activeDefeat);
        Debug.Log("WBC Inactive Attacks:" + m_inactiveDefeat);
        Debug.Log("Is all WBC used? " + m_isAllWBCUsedTracker);
        Debug.Log("Neutro Consecutive Summoning:" + m_maxWBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.NEUTRO]);
        Debug.Log("Lympho Consecutive Summoning:" + m_maxWBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.LYMPHO]);
        Debug.Log("Baso Consecutive Summoning:" + m_maxWBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.BASO]);
        Debug.Log("Eos Consecutive Summoning:" + m_maxWBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.EOS]);
        Debug.Log("Mono Consecutive Summoning:" + m_maxWBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.MONO]);
        Debug.Log("Total WBC Summoned in a level:" + m_spawnCount);
        Debug.Log("Defeat pathogens with WBC with at most half the number: " + m_underdog);
            

        Debug.Log(">>>>>>Patient Defeat<<<<<");
        Debug.Log("Patient Killed: " + m_bodyKills);
        Debug.Log("Head Failed: " + m_bodypartsFailed[(int)WhiteBloodCell.WBC_INDEX_TARGET.HEAD]);
        Debug.Log("Torso Failed: " + m_bodypartsFailed[(int)WhiteBloodCell.WBC_INDEX_TARGET.TORSO]);
        Debug.Log("Arms Failed: " + m_bodypartsFailed[(int)WhiteBloodCell.WBC_INDEX_TARGET.ARMS]);
        Debug.Log("Legs Failed: " + m_bodypartsFailed[(int)WhiteBloodCell.WBC_INDEX_TARGET.LEGS]);

        Debug.Log("Current Experience: " + m_experience);
        Debug.Log("Experience Needed: " + ExperienceNeeded(m_playerLevel));
        Debug.Log("Experience to Acheive: " + (ExperienceNeeded(m_playerLevel) - m_experience));

        Debug.Log("-------------------------------------------------------------");
    }


	//public methods
	public void Initialize()
    {
        // Resets every counter and flag to a fresh game before any saved data is applied.
        m_playerLevel = DEFAULT_LEVEL; //1
        m_roundStart = false;
        m_isPatientChosen = false;
        m_isDead = false;
        m_isImmunized = false;
		m_infectionRate = 0.0f;
        m_experience = 0;
        m_previousRoundResult = false;
        m_levelChange = 0;
        m_experienceNeeded = 0;
        m_experienceReceived = 0;
        m_bodyKills = 0;
        m_isAllWBCUsed = false;
        m_isAllWBCUsedTracker = false;
		m_consecutivebodyhealed = 0;
        m_maxConsecutivehealed = 0;
        m_extraATP = 0;
        m_inactiveDefeat = 0;
        m_activeDefeat = 0;
        m_lastSummoned = 0;
        m_lastKilled = 0;
        m_underdog = false;

        //variables for data tracking Only
        m_spawnCount = 0;
        // The failure array is replaced with a new one, while the other tracking arrays are zeroed
        // in place.
        m_bodypartsFailed = new int[4];
		for (int i = 0; i < 4; i++)
        {
            m_bodypartsFailed[i] = 0;
            m_maxBodyAccomplished[i] = 0;
            m_bodyAccomplish[i] = 0;
        }

        for (int j = 0; j < 5; j++)
        {
            m_WBCSummoned[j] = 0;
            m_maxWBCSummoned[j] = 0;
            m_consecEnemyKilled[j] = 0;
            m_maxConsecEnemyKilled[j] = 0;
        }


        //XP BAR variables
        m_currXPBarCount = 0;
        m_prevLevel = 1;



        //initialize these things
        m_whitebloodCellList = new List<WhiteBloodCell>();
        // These are placeholders: all five start locked with no units until _GenerateWBCList
        // builds the roster at the first round start.
        WhiteBloodCell WBCNeutrophils = new WhiteBloodCell("Neutro", 0, true);
        m_whitebloodCellList.Add(WBCNeutrophils);
        WhiteBloodCell WBCEosophils = new WhiteBloodCell("Eos", 0, true);
        m_whitebloodCellList.Add(WBCEosophils);
        WhiteBloodCell WBCBasophils = new WhiteBloodCell("Bas", 0, true);
        m_whitebloodCellList.Add(WBCBasophils);
        WhiteBloodCell WBCLymphophils = new WhiteBloodCell("Lympho", 0, true);
        m_whitebloodCellList.Add(WBCLymphophils);
        WhiteBloodCell WBCMonophils = new WhiteBloodCell("Mono", 0, true);
        m_whitebloodCellList.Add(WBCMonophils);

        // These dictionaries must exist before _LoadData, which writes into them by key.
        m_bodyStatus = new Dictionary<BODY, float>();
        m_bodyStatus.Add(BODY.HEAD, 10.0f);
        m_bodyStatus.Add(BODY.TORSO, 10.0f);
        m_bodyStatus.Add(BODY.LEFT_ARM, 10.0f);
        m_bodyStatus.Add(BODY.RIGHT_ARM, 10.0f);
        m_bodyStatus.Add(BODY.LEFT_LEG, 10.0f);
        m_bodyStatus.Add(BODY.RIGHT_LEG, 10.0f);

        m_enemyList = new Dictionary<Enemy.EnemyTypes, int>();
        m_enemyList.Add(Enemy.EnemyTypes.BACTERIA, 0);
        m_enemyList.Add(Enemy.EnemyTypes.INVASION, 0);
        m_enemyList.Add(Enemy.EnemyTypes.ALLERGEN, 0);
        m_enemyList.Add(Enemy.EnemyTypes.PARASITE, 0);
        m_enemyList.Add(Enemy.EnemyTypes.HIDDEN_VIRUS, 0);

        m_enemiesKilled = new Dictionary<Enemy.EnemyTypes, int>();
        m_enemiesKilled.Add(Enemy.EnemyTypes.BACTERIA, 0);
        m_enemiesKilled.Add(Enemy.EnemyTypes.INVASION, 0);
        m_enemiesKilled.Add(Enemy.EnemyTypes.ALLERGEN, 0);
        m_enemiesKilled.Add(Enemy.EnemyTypes.PARASITE, 0);
        m_enemiesKilled.Add(Enemy.EnemyTypes.HIDDEN_VIRUS, 0);

        

        // The order matters. Saved values load first, then the resource budget is taken from the
        // restored patient level, and only then is the object published through Instance and
        // marked initialized.
        _LoadData();
        _GenerateResourceCount();
        m_experienceNeeded = GetExperienceNeeded(m_playerLevel);
        s_instance = this;
        m_isInitialized = true;
        
    }

    public bool IsInitialized
    {
        // True once Initialize has completed.
        get { return (m_isInitialized); }
    }


    //updates the patient, kills and experience once the battle of a round is over
    public void UpdateMapStatus(bool success, int resourceLeft, Dictionary<Enemy.EnemyTypes, int> enemyLeft, int ATPLeft)
    {
        //The Map does not finish until the battle engine notifies the Level Manager
        if (m_roundStart)
        {
            // Round experience: positive on a win, negative on a loss, applied once after both
            // branches.
            int exp = 0;

            //rounds are won
            if (success)
            {
                // A won round restores the chosen part to full health. The caller is expected to
                // have chosen it with SelectMap before the round.
                m_bodyStatus[m_chosenMap] = 10;
                //get some extra exp if succesful
                exp = (resourceLeft * 5) + (m_enemyList[Enemy.EnemyTypes.BACTERIA] * 2) + (m_enemyList[Enemy.EnemyTypes.INVASION] * 8) + (m_enemyList[Enemy.EnemyTypes.ALLERGEN] * 4) + (m_enemyList[Enemy.EnemyTypes.PARASITE] * 4) + (m_enemyList[Enemy.EnemyTypes.HIDDEN_VIRUS] * 8);

                // On a win every planned enemy counts as killed. The reward above weighs resources
                // left by 5, bacteria by 2, allergens and parasites by 4, and invasions and hidden
                // viruses by 8. For example, 10 resources left with 5 bacteria and 2 allergens
                // give 50 + 10 + 8 = 68.
                List<Enemy.EnemyTypes> enemyList = new List<Enemy.EnemyTypes>(m_enemyList.Keys);
                for (int i = 0; i < enemyList.Count; i++)
                {
                    Enemy.EnemyTypes enemyType = enemyList[i];
                    m_enemiesKilled[enemyType] += m_enemyList[enemyType];
                }

                //all infected parts must degrade due to infection
                List<BODY> bodyList = new List<BODY>(m_bodyStatus.Keys);
                // Other infected parts lose the infection rate, floored at 0. The chosen part was
                // just set to 10, so it is skipped.
                for (int i = 0; i < bodyList.Count; i++)
                {
                    BODY bodyPart = bodyList[i];
                    if (m_bodyStatus[bodyPart] < SAFE_LEVEL)
                    {
                        m_bodyStatus[bodyPart] -= m_infectionRate;
                        if (m_bodyStatus[bodyPart] < 0)
                        {
                            m_bodyStatus[bodyPart] = 0f;
                        }
                    }
                }

                //extra ATP should added if it is greater than zero
                if(ATPLeft >= 0)
                    m_extraATP += ATPLeft;

                // Both arms share region slot 2 and both legs share slot 3. With no part chosen,
                // bodyIndex stays 0.
                int bodyIndex = 0;

                switch(m_chosenMap)
                {
                    case BODY.HEAD:
                        m_bodyAccomplish[0]++;
                        bodyIndex = (int)WhiteBloodCell.WBC_INDEX_TARGET.HEAD;
                        break;
                    case BODY.TORSO:
                        m_bodyAccomplish[1]++;
                        bodyIndex = (int)WhiteBloodCell.WBC_INDEX_TARGET.TORSO;
                        break;
                    case BODY.LEFT_ARM:
                        m_bodyAccomplish[2] += 1;
                        bodyIndex = (int)WhiteBloodCell.WBC_INDEX_TARGET.ARMS;
                        break;
                    case BODY.RIGHT_ARM:
                        m_bodyAccomplish[2] += 1;
                        bodyIndex = (int)WhiteBloodCell.WBC_INDEX_TARGET.ARMS;
                        break;
                    case BODY.LEFT_LEG:
                        m_bodyAccomplish[3] += 1;
                        bodyIndex = (int)WhiteBloodCell.WBC_INDEX_TARGET.LEGS;
                        break;
                    case BODY.RIGHT_LEG:
                        m_bodyAccomplish[3] += 1;
                        bodyIndex = (int)WhiteBloodCell.WBC_INDEX_TARGET.LEGS;
                        break;
                    default:
                        break;
                }

                // Lifts the region's best streak if the current streak has reached it.
                CheckMaxBodyAccomplished(bodyIndex);


            }
            else
            {
                //all infected parts must degrade due to infection
                List<BODY> bodyList = new List<BODY>(m_bodyStatus.Keys);
                // Healthy parts are collected so that, on a loss, one of them can be hit as well.
                List<BODY> restBodyList = new List<BODY>();
                for (int i = 0; i < bodyList.Count; i++)
                {
                    BODY bodyPart = bodyList[i];
                    if (m_bodyStatus[bodyPart] < SAFE_LEVEL)
                    {
                        m_bodyStatus[bodyPart] -= m_infectionRate;
                        if (m_bodyStatus[bodyPart] < 0)
                        {
                            m_bodyStatus[bodyPart] = 0f;
                        }
                    }
                    else
                    {
                        restBodyList.Add(bodyPart);
                    }
                        
                }

                //choose at random from the indices and once gain decrement one of the remaining body parts
                if (restBodyList.Count > 0)
                {
                    // One random healthy part also loses the infection rate. It starts at 7.5 or
                    // more and the rate is at most 3, so it stays at 4.5 or above and needs no
                    // floor.
                    BODY randomPicker = restBodyList[UnityEngine.Random.Range(0, restBodyList.Count)];
                    m_bodyStatus[randomPicker] -= m_infectionRate;
                }

                // The penalty weighs enemies left: bacteria 1, allergens and parasites 2,
                // invasions and hidden viruses 4. With 3 bacteria and 1 allergen left, exp is -(3
                // + 2) = -5. enemyLeft must hold all five types, since each is read by key.
                exp = -((enemyLeft[Enemy.EnemyTypes.BACTERIA] * 1) + (enemyLeft[Enemy.EnemyTypes.INVASION] * 4) + (enemyLeft[Enemy.EnemyTypes.ALLERGEN] * 2) + (enemyLeft[Enemy.EnemyTypes.PARASITE] * 2) + (enemyLeft[Enemy.EnemyTypes.HIDDEN_VIRUS] * 4));

                List<Enemy.EnemyTypes> enemyList = new List<Enemy.EnemyTypes>(m_enemyList.Keys);
                for (int i = 0; i < enemyList.Count; i++)
                {
                    Enemy.EnemyTypes enemyType = enemyList[i];
                    // On a loss, kills are the planned count minus the survivors.
                    m_enemiesKilled[enemyType] += (m_enemyList[enemyType] - enemyLeft[enemyType]);
                }

                // A loss counts as a failure for the region and ends its winning streak. The
                // chosen part keeps its reduced health.
                switch (m_chosenMap)
                {
                    case BODY.HEAD:
                        m_bodypartsFailed[0]++;
                        m_bodyAccomplish[(int)WhiteBloodCell.WBC_INDEX_TARGET.HEAD] = 0;
                        break;
                    case BODY.TORSO:
                        m_bodypartsFailed[1]++;
                        m_bodyAccomplish[(int)WhiteBloodCell.WBC_INDEX_TARGET.TORSO] = 0;
                        break;
                    case BODY.LEFT_ARM:
                        m_bodypartsFailed[2] += 1;
                        m_bodyAccomplish[(int)WhiteBloodCell.WBC_INDEX_TARGET.ARMS] = 0;
                        break;
                    case BODY.RIGHT_ARM:
                        m_bodypartsFailed[2] += 1;
                        m_bodyAccomplish[(int)WhiteBloodCell.WBC_INDEX_TARGET.ARMS] = 0;
                        break;
                    case BODY.LEFT_LEG:
                        m_bodypartsFailed[3] += 1;
                        m_bodyAccomplish[(int)WhiteBloodCell.WBC_INDEX_TARGET.LEGS] = 0;
                        break;
                    case BODY.RIGHT_LEG:
                        m_bodypartsFailed[3] += 1;
                        m_bodyAccomplish[(int)WhiteBloodCell.WBC_INDEX_TARGET.LEGS] = 0;
                        break;
                    default:
                        break;
                }

            }


            // The order matters: the total is recounted, experience applied, and then the patient
            // checked, which can add a death penalty on top of this round's result.
            _ComputeTotalKills();
            _UpdateExperience(exp);
            _CheckPatientStatus();

            m_previousRoundResult = success;
            // Cleared so that the next round needs a fresh SelectMap.
            m_chosenMap = BODY.NONE;
            _SaveData();

            // Closing the round here means later calls do nothing until NotifyStartRound opens a
            // new one.
            m_roundStart = false;
        }
    }


    public void AddDefeatedActive(int da)
    {
        // Adds the caller's value as given to the running count read by DefeatActive;
        // AddDefeatedInactive works the same way.
        m_activeDefeat += da;
    }

    public void AddDefeatedInactive(int di)
    {
        m_inactiveDefeat += di;
    }

    public void RaiseFlagUsedWBC(bool flag)
    {
        // The flag can only move from true to the given value, so once cleared it stays false
        // until the next patient is acquired.
        if(m_isAllWBCUsed == true)
            m_isAllWBCUsed = flag;
    }

    public void RaiseFlagUnderdog(bool flag)
    {
        //check if user is lv 20 or more
        if (m_playerLevel >= MAX_LEVEL)
            m_underdog = flag;
    }

    public void AddConsecWBCSummoned(Queue<int> summonedCodes)
    {
        //if the queue is empty, skip
        if (summonedCodes.Count > 0)
        {
            // Drains the queue in order and adds its size to m_spawnCount. Code 1 counts into the
            // NEUTRO slot, 2 into LYMPHO, 3 into BASO, 4 into EOS and 5 into MONO. Other codes are
            // skipped but still become the previous code.
            m_spawnCount += summonedCodes.Count;

            //check and handle first instance
            int prev = m_lastSummoned;
            if (prev == 0)
            {
                // With no earlier code, the first code is compared with itself and counts as a
                // repeat. Example: with last 0 and a queue of 1, 1, 2, NEUTRO gains 2, then 2
                // after 1 sets LYMPHO to 0, and m_lastSummoned becomes 2.
                prev = summonedCodes.Peek();
            }
                
            int curr;
            while (summonedCodes.Count > 0)
            {
                curr = summonedCodes.Dequeue();
                switch (curr)
                {
                    case 1:
                        if (prev == curr)
                        {
                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.NEUTRO]++;
                        }
                        else
                        {
                            // A change of code zeroes the counter of the new code; the run of the
                            // previous code keeps its value.
                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.NEUTRO] = 0;
                        }
                            
                        break;

                    case 2:
                        if (prev == curr)
                        {
                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.LYMPHO]++;
                        }
                        else
                        { 
                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.LYMPHO] = 0;
                        }
                        break;
                    case 3:
                        if (prev == curr)
                        {
                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.BASO]++;
                        }
                        else
                        {
                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.BASO] = 0;
                        }
                        break;
                    case 4:
                        if (prev == curr)
                        {
                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.EOS]++;
                        }
                        else
                        {
                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.EOS] = 0;
                        }
                        break;

                    case 5:
                      if (prev == curr)
                        {

                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.MONO]++;
                        }
                        else
                        {
                            m_WBCSummoned[(int)WhiteBloodCell.WBC_INDEX_SUMMONED.MONO] = 0;
                        }
                        break;

                    default:
                        break;

                }

                prev = curr;
            }
            
            //keep the last one so the streak continues in the next round
            m_lastSummoned = prev;

            // Best runs are recorded before a later call can reset the current ones.
            CheckMaxWBCSummoned();

        }
    }

    /// <summary>
    /// Same run tracking for kill codes. Code 1 counts into the BACTERIA slot, 2 INVASION, 3
    /// ALLERGEN, 4 PARASITE and 5 HIDDEN_VIRUS. Runs continue from m_lastKilled, and the caller's
    /// queue is emptied.
    /// </summary>
    public void AddConsecEnemyKilled(Queue<int> killedCodes)
    {

        //if the queue is empty, skip
        if (killedCodes.Count > 0)
        {

            //check and handle first instance
            int prev = m_lastKilled;
            if (prev == 0)
            {
                // The first code ever seen is compared with itself, as in AddConsecWBCSummoned, so
                // it starts a run at 1.
                prev = killedCodes.Peek();
            }

            int curr;
            while (killedCodes.Count > 0)
            {
                curr = killedCodes.Dequeue();
                switch (curr)
                {
                    case 1:
                        if (prev == curr)
                        {
                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.BACTERIA]++;
                        }
                        else
                        {
                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.BACTERIA] = 0;
                        }

                        break;

                    case 2:
                        if (prev == curr)
                        {
                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.INVASION]++;
                        }
                        else
                        {
                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.INVASION] = 0;
                        }
                        break;
                    case 3:
                        if (prev == curr)
                        {
                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.ALLERGEN]++;
                        }
                        else
                        {
                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.ALLERGEN] = 0;
                        }
                        break;
                    case 4:
                        if (prev == curr)
                        {
                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.PARASITE]++;
                        }
                        else
                        {
                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.PARASITE] = 0;
                        }
                        break;

                    case 5:
                        if (prev == curr)
                        {

                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.HIDDEN_VIRUS]++;
                        }
                        else
                        {
                            m_consecEnemyKilled[(int)WhiteBloodCell.WBC_INDEX_ENEMY_DEFEATED.HIDDEN_VIRUS] = 0;
                        }
                        break;

                    default:
                        break;

                }

                prev = curr;
            }

            //keep the last one so the streak continues in the next round
            m_lastKilled = prev;

            // Best kill runs are recorded before a later call can reset the current ones.
            CheckMaxConsecKills();

        }
    }

    public int AvailableResource
    {
        // Budget for the current patient level, set by _GenerateResourceCount.
        get { return (m_resourceCount); }
    }

    public BODY ChosenMap
    {
        get { return (m_chosenMap); }

    }

    public List<WhiteBloodCell> WBCList
    {
        // Returns the list object itself, so changes made by the caller show up here; EnemyList
        // below does the same with its dictionary.
        get { return (m_whitebloodCellList); }
    }

    public Dictionary<Enemy.EnemyTypes, int> EnemyList
    {
        get { return (m_enemyList); }
    }

    //takes a new patient, an untreated previous patient counts as lost
    public void GetNewPatient()
    {

        //if the game hasn't immunized if before, this implies its an unexpanded patient.
        //Take the hit
        if (m_isPatientChosen)
        {
            // An abandoned patient costs the same as a dead one: a quarter of the current budget.
            // It is taken before the budget is regenerated for the new patient.
            int effect = - m_resourceCount / 4;
            _UpdateExperience(effect);
            m_consecutivebodyhealed = 0;
            m_bodyKills++;

            
        }

        // _AcquireNewPatient sets the new patient level, so the budget must be generated after it.
        _AcquireNewPatient();
        _GenerateResourceCount();
    }

    public void NotifyStartRound()
    {

        // Builds the roster and enemy counts once per round. Calls while a round is open are
        // ignored until UpdateMapStatus closes it.
        if (m_roundStart == false)
        {
            _GenerateWBCList();
            _GenerateEnemyList();
            m_roundStart = true;
        }

    }


    //maps the values {0,...,6} to the chosen body part, other values are ignored
    public void SelectMap(int chose)
    {
        // Values outside 0 to 6 leave the current choice unchanged.
        switch (chose)
        {
            case 0:
                m_chosenMap = BODY.NONE;
                break;

            case 1:
                m_chosenMap = BODY.HEAD;
                break;

            case 2:
                m_chosenMap = BODY.TORSO;
                break;

            case 3:
                m_chosenMap = BODY.LEFT_ARM;
                break;

            case 4:
                m_chosenMap = BODY.RIGHT_ARM;
                break;

            case 5:
                m_chosenMap = BODY.LEFT_LEG;
                break;

            case 6:
                m_chosenMap = BODY.RIGHT_LEG;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Relies on BODY's integer values 0 to 6 matching the cases above.
    /// </summary>
    public void SelectMap(BODY chose) { SelectMap((int)chose); }

    //another getter function that returns the last body part chosen
    public BODY BodyPartChosen
    {
        get { return (m_chosenMap); }
    }


    public bool IsMapInfected(BODY b)
    {
        // Infected means health below SAFE_LEVEL. b must be a key of m_bodyStatus, since the
        // dictionary indexer is used for the lookup.
        if (m_bodyStatus[b] >= SAFE_LEVEL)
            return false;
        return true;
    }


    //another getter function for body status
    public float GetBodyStatus(BODY b)
    {
        return (m_bodyStatus[b]);
    }


    //function for indicating which WBC are ready to be deployed
    public bool[] GetWBCUnlockList()
    {
        // Index 0 is always ready. Indices 1, 2, 3 and 4 open at patient levels 9, 3, 6 and 14
        // respectively.
        bool[] _readyList = new bool[5];
        for (int i = 0; i < 5; i++)
        {
            _readyList[i] = false;
        }

        _readyList[0] = true;

        if (m_patientLevel >= 9)
            _readyList[1] = true;

        if (m_patientLevel >= 3)
            _readyList[2] = true;

        if (m_patientLevel >= 6)
            _readyList[3] = true;

        if (m_patientLevel >= 14)
            _readyList[4] = true;

        return (_readyList);
    }


	//function for indicating which enemy are ready to be encountered
	public bool[] GetEnemyUnlockList()
    {
        // Index 0 is always true. Indices 1 to 4 open at patient levels 3, 6, 9 and 14, the levels
        // at which _GenerateEnemyList first lists ALLERGEN, PARASITE, INVASION and HIDDEN_VIRUS.
        bool[] _readyList = new bool[5];
        for (int i = 0; i < 5; i++)
        {
            _readyList[i] = false;
        }

        _readyList[0] = true;

        if (m_patientLevel >= 9)
            _readyList[3] = true;

        if (m_patientLevel >= 3)
            _readyList[1] = true;

        if (m_patientLevel >= 6)
            _readyList[2] = true;

        if (m_patientLevel >= 14)
            _readyList[4] = true;

        return (_readyList);

    }
	
    public bool isPatientChosen
    {
        // Stays true between acquiring a patient and that patient being immunized or dying.
        get { return (m_isPatientChosen); }
    }

    public int Experience
    {
        get { return (m_experience); }
    }

    public int Level
    {
        get { return (m_playerLevel); }
    }

    public int ExperienceReceived
    {
        get { return (m_experienceReceived); }
    }

    public int ExperienceNeeded(int level)
    {
        // Also stores the result in m_experienceNeeded, so asking for any level's requirement
        // changes that field.
        m_experienceNeeded = GetExperienceNeeded(level);
        return (m_experienceNeeded);
    }

    public int LevelChange
    {
        get { return (m_levelChange); }
    }

    /// <summary>
    /// Clears the per-update experience results, so m_levelChange counts from 0 again.
    /// </summary>
    public void ResetExperienceVariables()
    {
        m_levelChange = 0;
        m_experienceNeeded = 0;
        m_experienceReceived = 0;
    }


    public int CurrXPBarCount
    {
        get { return (m_currXPBarCount); }
        set { m_currXPBarCount = value; }
    }


    public int PrevLevel
    {
        get { return (m_prevLevel); }

        set { m_prevLevel = value; }

    }

    /// <summary>
    /// Result passed to the last scored UpdateMapStatus call.
    /// </summary>
    public bool isPreviousRoundSuccess
    {
        get { return (m_previousRoundResult); }
    }

    public bool isImmunized
    {
        // isImmunized and isDead keep the values set by the last _CheckPatientStatus until a new
        // patient is acquired.
        get { return (m_isImmunized); }
    }

    public bool isDead
    {
        get { return (m_isDead); }
    }

    public int BacteriaKilled
    {
        // Lifetime kills of each type, summed across won and lost rounds by UpdateMapStatus.
        get { return (m_enemiesKilled[Enemy.EnemyTypes.BACTERIA]); }
    }

    public int VirusKilled
    {
        get { return (m_enemiesKilled[Enemy.EnemyTypes.INVASION]); }
    }

    public int AllergensKilled
    {

        get { return (m_enemiesKilled[Enemy.EnemyTypes.ALLERGEN]); }
    }

    public int ParasitesKilled
    {
        get { return (m_enemiesKilled[Enemy.EnemyTypes.PARASITE]); }
    }

    public int HiddenVirusKilled
    {
        get { return (m_enemiesKilled[Enemy.EnemyTypes.HIDDEN_VIRUS]); }
    }

    public int TotalEnemiesKilled
    {
        // Recomputed from the per-type kills at the end of each scored round.
        get { return (m_totalEnemiesKilled); }
    }

    public int MaxPatientHealedExtraATP
    {
        get { return (m_maxConsecutivehealed); }
    }

    public int DefeatInactive
    {
        get { return (m_inactiveDefeat); }
    }

    public int DefeatActive
    {
        get { return (m_activeDefeat); }
    }

    public bool IsAllWBCUsed
    {
        // Returns the tracker copied at the last heal, not the live per-patient flag.
        get { return (m_isAllWBCUsedTracker); }
    }

    public int DeadPatientNumber
    {
        get { return (m_bodyKills); }
    }

    public int HeadFailed
    {
        // Failure getters read region slots 0 to 3: head, torso, arms, legs.
        get { return (m_bodypartsFailed[0]); }
    }

    public int TorsoFailed
    {
        get { return (m_bodypartsFailed[1]); }

    }

    public int ArmsFailed
    {
        get { return (m_bodypartsFailed[2]); }
    }

    public int LegsFailed
    {
        get { return (m_bodypartsFailed[3]); }
    }

    public int HeadConsecAccomplished
    {
        // Best winning streaks per region, in the same four slots as the failure counts.
        get { return (m_maxBodyAccomplished[0]); }
    }

    public int TorsoConsecAccomplished
    {
        get { return (m_maxBodyAccomplished[1]); }
    }

    public int ArmsConsecAccomplished
    {
        get { return (m_maxBodyAccomplished[2]); }
    }

    public int LegsConsecAccomplished
    {
        get { return (m_maxBodyAccomplished[3]); }
    }

    public int BacteriaConsecutiveKills
    {
        // Best consecutive kill runs, read by slot index 0 to 4.
        get { return (m_maxConsecEnemyKilled[0]); }
    }

    public int VirusConsecutiveKills
    {
        get { return (m_maxConsecEnemyKilled[1]); }
    }

    public int AllergenConsecutiveKills
    {
        get { return (m_maxConsecEnemyKilled[2]); }
    }

    public int ParasiteConsecutiveKills
    {
        get { return (m_maxConsecEnemyKilled[3]); }
    }

    public int HiddenVirusConsecutiveKills
    {
        get { return (m_maxConsecEnemyKilled[4]); }
    }

    public int NeutrophilSummoned
    {
        // Best consecutive summon runs by slot index 0 to 4. Which code fills which slot is set by
        // the WBC_INDEX_SUMMONED values used in AddConsecWBCSummoned.
        get { return (m_maxWBCSummoned[0]); }
    }

    public int LymphophilSummoned
    {
        get { return (m_maxWBCSummoned[1]); }
    }

    public int BasophilSummoned
    {
        get { return (m_maxWBCSummoned[2]); }
    }

    public int EosophilSummoned
    {
        get { return (m_maxWBCSummoned[3]); }
    }

    public int MonocyteSummoned
    {
        get { return (m_maxWBCSummoned[4]); }
    }

    public int WBCSpawnedInALevel
    {
        // Summons since the last level change that reset the count; a change that hits the cap or
        // the floor does not reset it.
        get { return (m_spawnCount); }
    }

    public bool IsUnderdog
    {
        get { return (m_underdog); }
    }

    //calculates how much exp you need to get to the next level.
    public int ExperienceToNextLevel
    {
        get
        {
            // Example: level 3 with 40 experience needs 150 - 40 = 110. At MAX_LEVEL, experience
            // is pinned to 25000, so this returns 0. ExperienceNeeded also updates
            // m_experienceNeeded here.
            return (ExperienceNeeded(m_playerLevel) - Experience);
        }
    }


}
