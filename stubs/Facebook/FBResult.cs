// Stands in for the Facebook SDK for Unity (6.x API): FBResult, the outcome handed to a FacebookDelegate.

/// <summary>
/// Text is the response body (JSON); Error is null on success and holds the message on failure.
/// </summary>
public class FBResult
{
    private readonly string m_text;
    private readonly string m_error;

    public FBResult(string text, string error = null)
    {
        m_text = text;
        m_error = error;
    }

    public string Text { get { return m_text; } }
    public string Error { get { return m_error; } }
}
