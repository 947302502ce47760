/*
 * At Start, turns this AudioSource on only while voice is on.
 */
using UnityEngine;

public class AudioControl2 : MonoBehaviour
{
    private void Start()
    {
        GetComponent<AudioSource>().
            enabled = SingleMono<GameManager>.Instance.saveData.VoiceOn;
    }
}
