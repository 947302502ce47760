/*
 * Plays GameManager's click sound, which stays silent while voice is off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioControl3 : MonoBehaviour
{
    public void ClickAudioPlay()
    {
        SingleMono<GameManager>.Instance.ClickAudioPlay();
    }
}
