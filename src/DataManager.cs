using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Keeps one DATA save struct in memory and reads or writes it as a single binary file; every
/// property below reads or writes a field of that struct.
/// </summary>
public class DataManager : MonoBehaviour {

    /// <summary>
    /// ENC_CONST is not read anywhere in this class.
    /// </summary>
    const int ENC_CONST = 100;
    static DataManager s_dataManager;
    DATA m_data;

    void Awake()
    {
        // Instance only points at the latest awakened DataManager, so it is null before Awake runs
        // and after this object is destroyed.
        s_dataManager = this;
    }

    void OnDestroy()
    {
        // Clears the static reference so Instance does not hand out a destroyed component.
        s_dataManager = null;
    }
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// File name for the save location
    /// </summary>
    static string s_fileName = "SaveData.bin";

    /// <summary>
    /// Static instance for accessing outside of the class
    /// </summary>
    public static DataManager Instance
    {
        get { return s_dataManager; }
    }

    /// <summary>
    /// Default save initialize
    /// </summary>
    public void Initialize()
    {
        // Must run before any property, Save or Load is used: m_data starts as a default struct
        // whose arrays and string are null.
        m_data = new DATA();
        // Defaults give level 1, tutorial on, sound unmuted and zeroed counters, with arrays sized
        // 5, 4, 4, 4, 5, 5, 5, 5 and 6.
        m_data.SetDefault();
    }

    /// <summary>
    /// Function that will call the save data's save function
    /// </summary>
    public void Save()
    {
        // The result of _SaveData is dropped, so a failed save only shows up in the log.
        _SaveData(SaveDirectory);
    }

    /// <summary>
    /// Function that will call the save data's load function
    /// </summary>
    public void Load()
    {
        // The result of _LoadData is dropped; on failure m_data may keep whatever values were read
        // before the error.
        _LoadData(SaveDirectory);
    }

    /// <summary>
    /// Saves player progress.
    /// </summary>
    /// <param name="fileDir">File location.</param>
    bool _SaveData(string fileDir)
    {
        // Called for its side effect of creating the SavedData folder when no file exists yet; its
        // return value is not used.
        if (ValidateDirectoryFolder(fileDir, s_fileName))
        {
        }

        try
        {
            // FileMode.Create truncates an existing file, so an exception while writing can leave
            // a partial save behind.
            using (FileStream fs = File.Open(fileDir, FileMode.Create))
            {
                using (BinaryWriter writer = new BinaryWriter(fs))
                {
                    // The byte layout is set entirely by DATA.Write, so any change there must be
                    // matched in DATA.Read.
                    SaveTool.WriteStruct<DATA>(writer, ref m_data);

                    writer.Close();
                }
                fs.Close();
            }

            return true;

        }
        catch (System.Exception e)
        {
            // Any exception, such as an IO or access error, is logged and reported as false rather
            // than passed up to the caller.
            Debug.Log(e);
            return false;
        }

    }

    /// <summary>
    /// Load player data.
    /// </summary>
    /// <param name="fileDir">File location.</param>
    bool _LoadData(string fileDir)
    {

        // Only creates the folder when it is missing; a missing file still ends in the exception
        // below and a false result.
        if (ValidateDirectoryFolder(fileDir, s_fileName))
        {
        }

        try
        {
            // FileMode.Open throws when there is no save file; use CheckIfNewGame first to tell a
            // new game apart from a load.
            using (FileStream fs = File.Open(fileDir, FileMode.Open))
            {
                using (BinaryReader reader = new BinaryReader(fs))
                {
                    // DATA.Read fills the fields of m_data in place through the ref, in the same
                    // order that DATA.Write used.
                    LoadTool.ReadStruct<DATA>(reader, ref m_data);

                    reader.Close();
                }

                fs.Close();
            }

            return true;

        }
        catch (System.Exception e)
        {
            // A short or corrupt file ends up here as well, and the method returns false.
            Debug.Log(e);
            return false;
        }
    }

    /// <summary>
    /// Returns true only when the file did not exist, after making sure its folder exists; it
    /// returns false when the file is already there.
    /// </summary>
    public bool ValidateDirectoryFolder(string fileDir, string fileName)
    {
        //check if the directory folder was created yet
        if (!File.Exists(fileDir))
        {
            string folderDir = string.Empty;
            // Strips the file name from the end of the path, so fileDir must end with fileName.
            // For example ".../SavedData/SaveData.bin" becomes ".../SavedData/" once its 12
            // characters are removed.
            folderDir = fileDir.Remove(fileDir.Length - fileName.Length);

            if (!Directory.Exists(folderDir))
                Directory.CreateDirectory(folderDir);

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Clear player's save data. New Game
    /// </summary>
    public void ResetData()
    {
    }

    /// <summary>
    /// Check if the file exists. If it exists, its not new game
    /// </summary>
    /// <returns><c>true</c> if this instance is new game; otherwise, <c>false</c>.</returns>
    public bool CheckIfNewGame()
    {
        // A save counts as present only when the file exists; its contents are not checked, so an
        // empty or broken file is not seen as a new game.
        if (!File.Exists(SaveDirectory))
            return true;
        return false;
    }

    /// <summary>
    /// Save directory
    /// </summary>
    /// <value>The save directory.</value>
    public string SaveDirectory
    {
        get
        {
            // On iOS and Android the save goes under persistentDataPath, which the app can write
            // to on the device.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return Application.persistentDataPath + "/SavedData/" + s_fileName;
            if (Application.platform == RuntimePlatform.Android)
                return Application.persistentDataPath + "/SavedData/" + s_fileName;
            // On other platforms, the editor included, the save goes in a SavedData folder under
            // Application.dataPath.
            return Application.dataPath + "/SavedData/" + s_fileName;
        }
    }

    public bool IsTutorialEnabled
    {
        // Like every property below, this works on the in-memory copy only; nothing reaches disk
        // until Save is called.
        set { m_data.isTutorialEnabled = value; }
        get { return m_data.isTutorialEnabled; }
    }


    public bool IsSFXMuted
    {
        set { m_data.isSFXMuted = value; }
        get { return m_data.isSFXMuted; }
    }

    public bool IsBGMMuted
    {
        set { m_data.isBGMMuted = value; }
        get { return m_data.isBGMMuted; }
    }

    /// <summary>
    /// Player's level
    /// </summary>
    public int PlayerLevel
    {
        set { m_data.playerLevel = value; }
        get { return m_data.playerLevel; }
    }

    /// <summary>
    /// Player's current experience
    /// </summary>
    public int PlayerExperience
    {
        set { m_data.playerExperience = value; }
        get { return m_data.playerExperience; }
    }

    /// <summary>
    /// How many enemies have been defeated by sort
    /// </summary>
    public int[] EnemiesKilled
    {
        // The array is stored and returned by reference, so editing its elements changes the saved
        // data directly. Load expects a length of 5.
        set { m_data.EnemiesKilled = value; }
        get { return m_data.EnemiesKilled; }
    }

    /// <summary>
    /// Total enemies killed in overall gameplay
    /// </summary>
    public int TotalEnemiesKilled
    {
        set { m_data.TotalEnemiesKilled = value; }
        get { return m_data.TotalEnemiesKilled; }
    }

    /// <summary>
    /// n consec wbcèÔéî
    /// </summary>
    public int CurrentConsecutiveHealed
    {
        set { m_data.CurrentConsecutiveHealed = value; }
        get { return m_data.CurrentConsecutiveHealed; }
    }
    
    /// <summary>
    /// max consec wbcèÔéî
    /// </summary>
    public int MaxcurrentConsecutiveHealed
    {
        set { m_data.MaxcurrentConsecutiveHealed = value; }
        get { return m_data.MaxcurrentConsecutiveHealed; }
    }
    
    /// <summary>
    /// active hp failure
    /// </summary>
    public int ActiveDefeat
    {
        set { m_data.ActiveDefeat = value; }
        get { return m_data.ActiveDefeat; }
    }
    
    /// <summary>
    /// inactive hp failure
    /// </summary>
    public int InactiveDefeat
    {
        set { m_data.InactiveDefeat = value; }
        get { return m_data.InactiveDefeat; }
    }
    
    /// <summary>
    /// patient kills
    /// </summary>
    public int PatientKills
    {
        set { m_data.PatientKills = value; }
        get { return m_data.PatientKills; }
    }

    /// <summary>
    /// n times body part hp fail
    /// </summary>
    public int[] BodyFailed
    {
        // Load reads back exactly 4 elements, so an array of any other length will not round-trip.
        set { m_data.BodyFailed = value; }
        get { return m_data.BodyFailed; }
    }

    /// <summary>
    /// n times body part full hp while general hp below 50%
    /// </summary>
    public int[] BodyAccomplished
    {
        set { m_data.BodyAccomplished = value; }
        get { return m_data.BodyAccomplished; }
    }
    
    /// <summary>
    /// max n times body part full hp while general hp below 50%
    /// </summary>
    public int[] MaxBodyAccomplished
    {
        set { m_data.MaxBodyAccomplished = value; }
        get { return m_data.MaxBodyAccomplished; }
    }

    /// <summary>
    /// n wbc spawned
    /// </summary>
    public int[] WBCSummoned
    {
        // Load reads back exactly 5 elements, which matches the length SetDefault allocates.
        set { m_data.WBCSummoned = value; }
        get { return m_data.WBCSummoned; }
    }

    /// <summary>
    /// max n n wbc spawned
    /// </summary>
    public int[] MaxWBCSummoned
    {
        set { m_data.MaxWBCSummoned = value; }
        get { return m_data.MaxWBCSummoned; }
    }

    /// <summary>
    /// n wbc enemies killed consecutively
    /// </summary>
    public int[] ConsecEnemyKilled
    {
        set { m_data.ConsecEnemyKilled = value; }
        get { return m_data.ConsecEnemyKilled; }
    }

    /// <summary>
    /// max n consec enemies killed
    /// </summary>
    public int[] MaxConsecEnemyKilled
    {
        set { m_data.MaxConsecEnemyKilled = value; }
        get { return m_data.MaxConsecEnemyKilled; }
    }

    /// <summary>
    /// last n spawned
    /// </summary>
    public int LastSummoned
    {
        set { m_data.LastSummoned = value; }
        get { return m_data.LastSummoned; }
    }

    /// <summary>
    /// last n wbc killed
    /// </summary>
    public int LastKilled
    {
        set { m_data.LastKilled = value; }
        get { return m_data.LastKilled; }
    }

    /// <summary>
    /// true or false for all wbc used
    /// </summary>
    public bool IsAllWBCUsed
    {
        set { m_data.IsAllWBCUsed = value; }
        get { return m_data.IsAllWBCUsed; }
    }

    /// <summary>
    /// true or false for murph uses(?)
    /// </summary>
    public bool IsUnderDog
    {
        set { m_data.IsUnderDog = value; }
        get { return m_data.IsUnderDog; }
    }

    /// <summary>
    /// wbc spawn count for kurt
    /// </summary>
    public int SpawnCount
    {
        set { m_data.SpawnCount = value; }
        get { return m_data.SpawnCount; }
    }

    /// <summary>
    /// patient level
    /// </summary>
    public int PatientLevel
    {
        set { m_data.PatientLevel = value; }
        get { return m_data.PatientLevel; }
    }

    /// <summary>
    /// infection rate of patient
    /// </summary>
    public float InfectionRate
    {
        set { m_data.InfectionRate = value; }
        get { return m_data.InfectionRate; }
    }

    /// <summary>
    /// wbc avg percentage while and hp to oxander
    /// </summary>
    public float[] BodyStatus
    {
        // Load reads back exactly 6 elements.
        set { m_data.BodyStatus = value; }
        get { return m_data.BodyStatus; }
    }

    /// <summary>
    /// Check if patient is chosen
    /// </summary>
    public bool IsPatientChosen
    {
        set { m_data.IsPatientChosen = value; }
        get { return m_data.IsPatientChosen; }
    }

    /// <summary>
    /// Name of the patient
    /// </summary>
    public string PatientName
    {
        // Write is handed this string, so a null value from the setter reaches the writer;
        // SetDefault uses string.Empty.
        set { m_data.PatientName = value; }
        get { return m_data.PatientName; }
    }
    

    /// <summary>
    /// Save player data struct
    /// </summary>
    struct DATA : ILoadTool, ISaveTool
    {
        /// <summary>
        /// If player's tutorial is checked
        /// </summary>
        public bool isTutorialEnabled;
        
        /// <summary>
        /// If player muted the SFX
        /// </summary>
        public bool isSFXMuted;
        
        /// <summary>
        /// If player muted the BGM
        /// </summary>
        public bool isBGMMuted;
        
        /// <summary>
        /// Player's level
        /// </summary>
        public int playerLevel;
        
        /// <summary>
        /// Player's current experience
        /// </summary>
        public int playerExperience;

        /// <summary>
        /// How many enemies have been defeated by sort
        /// </summary>
        public int[] EnemiesKilled;

        /// <summary>
        /// Total enemies killed in overall gameplay
        /// </summary>
        public int TotalEnemiesKilled;

        /// <summary>
        /// current consecutive wbc healings
        /// </summary>
        public int CurrentConsecutiveHealed;

        /// <summary>
        /// max current consecutive wbc healings
        /// </summary>
        public int MaxcurrentConsecutiveHealed;

        /// <summary>
        /// total active hp failures
        /// </summary>
        public int ActiveDefeat;

        /// <summary>
        /// total inactive hp failures
        /// </summary>
        public int InactiveDefeat;

        /// <summary>
        /// total patient kills
        /// </summary>
        public int PatientKills;

        /// <summary>
        /// nth point part have failed (array 4)
        /// </summary>
        public int[] BodyFailed;

        /// <summary>
        /// nth point part's hp was full while general HP is below 50% (array 4)
        /// </summary>
        public int[] BodyAccomplished;

        /// <summary>
        /// max nth point part's hp was full while general HP is below 50% (array 4)
        /// </summary>
        public int[] MaxBodyAccomplished;

        /// <summary>
        /// nth wbc summons (array 5)
        /// </summary>
        public int[] WBCSummoned;

        /// <summary>
        /// max nth wbc summons (array 5)
        /// </summary>
        public int[] MaxWBCSummoned;

        /// <summary>
        /// n wbc (nth point) enemies killed consecutively (array 5)
        /// </summary>
        public int[] ConsecEnemyKilled;

        /// <summary>
        /// max n wbc (nth point) enemies killed consecutively (array 5)
        /// </summary>
        public int[] MaxConsecEnemyKilled;

        /// <summary>
        /// last wbc nth point summoned
        /// </summary>
        public int LastSummoned;

        /// <summary>
        /// last wbc nth point killed
        /// </summary>
        public int LastKilled;

        /// <summary>
        /// All wbc used in the last battle
        /// </summary>
        public bool IsAllWBCUsed;

        /// <summary>
        /// MURPH USES(?)
        /// </summary>
        public bool IsUnderDog;

        /// <summary>
        /// total wbc spawns for kurt's ultimate
        /// </summary>
        public int SpawnCount;

        /// <summary>
        /// last patient level
        /// </summary>
        public int PatientLevel;

        /// <summary>
        /// infection rate(?) of last patient
        /// </summary>
        public float InfectionRate;

        /// <summary>
        /// wbc percentage played by patient while our hp is above 50% (array 6)
        /// </summary>
        public float[] BodyStatus;

        /// <summary>
        /// If the patient is already chosen
        /// </summary>
        public bool IsPatientChosen;

        /// <summary>
        /// Name of the patient
        /// </summary>
        public string PatientName;

        /// <summary>
        /// initialize all the values
        /// </summary>
        public void SetDefault()
        {
            isTutorialEnabled = true;
            isSFXMuted = false;
            isBGMMuted = false;

            playerLevel = 1;
            playerExperience = 0;

            TotalEnemiesKilled = 0;
            CurrentConsecutiveHealed = 0;
            MaxcurrentConsecutiveHealed = 0;
            ActiveDefeat = 0;
            InactiveDefeat = 0;
            PatientKills = 0;
            LastSummoned = 0;
            LastKilled = 0;
            IsAllWBCUsed = false;
            IsUnderDog = false;
            SpawnCount = 0;
            PatientLevel = 0;
            InfectionRate = 0.0f;
            PatientName = string.Empty;

            EnemiesKilled = new int[5];
            BodyFailed = new int[4];
            BodyAccomplished = new int[4];
            MaxBodyAccomplished = new int[4];
            WBCSummoned = new int[5];
            MaxWBCSummoned = new int[5];
            ConsecEnemyKilled = new int[5];
            MaxConsecEnemyKilled = new int[5];
            BodyStatus = new float[6];
            IsPatientChosen = false;
        }

        /// <summary>
        /// The order of fields here is the file format: Read must follow the same order field for
        /// field, and reordering either one breaks existing save files. isTutorialEnabled is
        /// written near the end and not first, even though it is declared first.
        /// </summary>
        public void Write(System.IO.BinaryWriter writer)
        {
            SaveTool.Write(writer, isSFXMuted);
            SaveTool.Write(writer, isBGMMuted);
            SaveTool.Write(writer, playerLevel);
            SaveTool.Write(writer, playerExperience);
            // SaveTool decides how arrays are encoded, while Read takes a fixed element count, so
            // changing these array sizes changes the file format.
            SaveTool.Write(writer, EnemiesKilled);
            SaveTool.Write(writer, TotalEnemiesKilled);
            SaveTool.Write(writer, CurrentConsecutiveHealed);
            SaveTool.Write(writer, MaxcurrentConsecutiveHealed);
            SaveTool.Write(writer, ActiveDefeat);
            SaveTool.Write(writer, InactiveDefeat);
            SaveTool.Write(writer, PatientKills);
            SaveTool.Write(writer, BodyFailed);
            SaveTool.Write(writer, BodyAccomplished);
            SaveTool.Write(writer, MaxBodyAccomplished);
            SaveTool.Write(writer, WBCSummoned);
            SaveTool.Write(writer, MaxWBCSummoned);
            SaveTool.Write(writer, ConsecEnemyKilled);
            SaveTool.Write(writer, MaxConsecEnemyKilled);
            SaveTool.Write(writer, LastSummoned);
            SaveTool.Write(writer, LastKilled);
            SaveTool.Write(writer, IsAllWBCUsed);
            SaveTool.Write(writer, IsUnderDog);
            SaveTool.Write(writer, SpawnCount);
            SaveTool.Write(writer, PatientLevel);
            SaveTool.Write(writer, InfectionRate);
            SaveTool.Write(writer, BodyStatus);
            SaveTool.Write(writer, IsPatientChosen);
            SaveTool.Write(writer, isTutorialEnabled);
            // PatientName is the last field written; any new field added after it needs the same
            // place in Read, and older files will then fail to load.
            SaveTool.Write(writer, PatientName);
        }

        /// <summary>
        /// Must mirror Write exactly, field for field and in the same order, with array counts
        /// equal to the lengths SetDefault allocates.
        /// </summary>
        public void Read(System.IO.BinaryReader reader)
        {
            LoadTool.Read(reader, out isSFXMuted);
            LoadTool.Read(reader, out isBGMMuted);
            LoadTool.Read(reader, out playerLevel);
            LoadTool.Read(reader, out playerExperience);
            // The 5 here must match the length of EnemiesKilled that was written, or every field
            // after it is read at the wrong offset.
            LoadTool.Read(reader, ref EnemiesKilled, 5);
            LoadTool.Read(reader, out TotalEnemiesKilled);
            LoadTool.Read(reader, out CurrentConsecutiveHealed);
            LoadTool.Read(reader, out MaxcurrentConsecutiveHealed);
            LoadTool.Read(reader, out ActiveDefeat);
            LoadTool.Read(reader, out InactiveDefeat);
            LoadTool.Read(reader, out PatientKills);
            LoadTool.Read(reader, ref BodyFailed, 4);
            LoadTool.Read(reader, ref BodyAccomplished, 4);
            LoadTool.Read(reader, ref MaxBodyAccomplished, 4);
            LoadTool.Read(reader, ref WBCSummoned, 5);
            LoadTool.Read(reader, ref MaxWBCSummoned, 5);
            LoadTool.Read(reader, ref ConsecEnemyKilled, 5);
            LoadTool.Read(reader, ref MaxConsecEnemyKilled, 5);
            LoadTool.Read(reader, out LastSummoned);
            LoadTool.Read(reader, out LastKilled);
            LoadTool.Read(reader, out IsAllWBCUsed);
            LoadTool.Read(reader, out IsUnderDog);
            LoadTool.Read(reader, out SpawnCount);
            LoadTool.Read(reader, out PatientLevel);
            LoadTool.Read(reader, out InfectionRate);
            LoadTool.Read(reader, ref BodyStatus, 6);
            LoadTool.Read(reader, out IsPatientChosen);
            LoadTool.Read(reader, out isTutorialEnabled);
            LoadTool.Read(reader, out PatientName);
        }
    }
}
