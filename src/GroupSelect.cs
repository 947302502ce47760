/*
 * At Start, enables one randomly chosen behaviour from targets and disables the rest; an empty
 * array leaves nothing to change.
 */
using UnityEngine;

public class GroupSelect : MonoBehaviour
{
    public Behaviour[] targets;
    void Start()
    {
        int r = Random.Range(0, targets.Length);
        for (int i = 0; i < targets.Length; i++)
        {
            if (i == r)
            {
                targets[i].enabled = true;
            }
            else
            {
                targets[i].enabled = false;
            }
        }
    }
}
