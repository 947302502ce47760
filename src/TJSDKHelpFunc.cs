/*
 * Sends an analytics event whose id is the given string.
 */
using UnityEngine;

public class TJSDKHelpFunc : MonoBehaviour
{
    public void AnalyzeEvent(string s)
    {
        TJGsa.Event(new TJGsa.Param { id = s });
    }
}
