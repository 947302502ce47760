/*
 * Destroys every target after a random delay between delayRandom.x and delayRandom.y seconds of
 * scaled time.
 */
using UnityEngine;

public class RandomDestroy : MonoBehaviour
{
    public Vector2 delayRandom;
    public Object[] targets;
    private System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(Random.Range(delayRandom.x, delayRandom.y));
        foreach (var item in targets)
            Destroy(item);
    }
}
