/*
 * Turns the saved voice setting on or off and saves it at once; at Start, fires the inspector
 * event that matches the current setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioFunc : MonoBehaviour
{
    [SerializeField]
    UnityEngine.Events.UnityEvent VoiceOn_;
    [SerializeField]
    UnityEngine.Events.UnityEvent VoiceOff_;
    public void VoiceOn()
    {
        // Setting VoiceOn also raises VoiceSetChange, so listeners such as AudioControl update
        // before the save.
        SingleMono<GameManager>.Instance.saveData.VoiceOn = true;
        SingleMono<GameManager>.Instance.Save();
    }
    public void VoiceOff()
    {
        SingleMono<GameManager>.Instance.saveData.VoiceOn = false;
        SingleMono<GameManager>.Instance.Save();
    }
    private void Start()
    {
        if (SingleMono<GameManager>.Instance.saveData.VoiceOn)
        {
            VoiceOn_.Invoke();
        }
        else
        {
            VoiceOff_.Invoke();
        }
    }
}
