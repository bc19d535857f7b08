/// <summary>
/// Holds a cell type's name, capacity and locked state, fixed at construction and exposed only
/// through read-only properties, so an instance never changes after creation. Its nested enums also
/// name the index positions for summoned cell kinds and defeated enemy kinds.
/// </summary>
public class WhiteBloodCell
{
    /// <summary>
    /// Array indices used by LevelManager for its per-body-part, per-cell and per-pathogen counters.
    /// </summary>
    public enum WBC_INDEX_TARGET { HEAD, TORSO, ARMS, LEGS }
    public enum WBC_INDEX_SUMMONED { NEUTRO, LYMPHO, BASO, EOS, MONO }
    public enum WBC_INDEX_ENEMY_DEFEATED { BACTERIA, INVASION, ALLERGEN, PARASITE, HIDDEN_VIRUS }

    private int m_capacity;
    private string m_name = string.Empty;

    private bool m_isLocked = true;

    public WhiteBloodCell(string name, int cap, bool isLocked)
    {
        m_name = name;
        m_capacity = cap;
        m_isLocked = isLocked;
    }

    public string Name
    {
        get { return m_name; }
    }

    public int Capacity
    {
        get { return m_capacity; }
    }

    public bool IsLocked
    {
        get { return m_isLocked; }
    }
}
