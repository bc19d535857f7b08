/*
 * Creates its own GameSoundManager on Start and requests the MainMenu track, looping from zero.
 */
using UnityEngine;


public class SampleSound : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameSoundManager sampleSoundMgr = new GameSoundManager();
        sampleSoundMgr.PlayBGM(GameSoundManager.GameSoundName.MainMenu, 0f, true);
    }
}
