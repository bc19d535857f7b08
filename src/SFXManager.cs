using UnityEngine;

/// <summary>
/// Keeps a playing flag for each effect named by SFXID. Created by Main, which calls Reset once;
/// the sounds the game plays go through GameSoundManager.
/// </summary>
public class SFXManager : MonoBehaviour
{
	private bool[] m_isPlaying = null;

	/// <summary>
	/// Starts over with every effect marked as not playing.
	/// </summary>
	public void Reset()
	{
		m_isPlaying = new bool[(int)SFXID.Size];
	}
}
