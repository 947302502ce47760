/*
 * Continues the chain with probability passChance; otherwise the chain ends here.
 */
using UnityEngine;
using People;

public class PeopleBreaker : PeopleBase
{
    [Range(0f,1f)]
    public float passChance = 0.5f;

    public override void Enter()
    {
        base.Enter();
        if (UnityEngine.Random.Range(0f, 1f) < passChance)
        {
            Exit();
        }
    }
}
