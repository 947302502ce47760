/*
 * Switches a level icon between finished and current looks by toggling three groups of objects.
 */
using UnityEngine;

/// <summary>
/// 已完成的关卡图标
/// </summary>
public class LevelIcon : MonoBehaviour
{
    public GameObject[] FinishOn;
    public GameObject[] FinishOff;
    public GameObject[] Cur;
    /// <summary>
    /// Finished look: only the FinishOn objects are shown.
    /// </summary>
    public void OnFinish()
    {
        foreach (var item in FinishOn)
        {
            item.SetActive(true);
        }
        foreach (var item in FinishOff)
        {
            item.SetActive(false);
        }
        foreach (var item in Cur)
        {
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Current look: only the Cur objects are shown; both methods hide FinishOff.
    /// </summary>
    public void OnCur()
    {
        foreach (var item in FinishOn)
        {
            item.SetActive(false);
        }
        foreach (var item in FinishOff)
        {
            item.SetActive(false);
        }
        foreach (var item in Cur)
        {
            item.SetActive(true);
        }
    }
}
