/*
 * Mutes or unmutes this object's AudioSource each time the saved voice setting changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioControl : MonoBehaviour
{
    private void Start()
    {
        SingleMono<GameManager>.Instance.
            saveData.VoiceSetChange
            += (state) =>
            {
                GetComponent<AudioSource>().mute = !state;
            };
    }
}
