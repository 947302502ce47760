/*
 * Ends the level when an object tagged Noodle touches this one, through either a trigger or a
 * solid 2D collision. Depending on triggerNoodleThen, it calls LevelManager's LevelPass or
 * LevelFail. Only the first such contact counts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 面条碰撞界面即通关;
/// </summary>
public class GamePass : MonoBehaviour
{
    public enum TriggerNoodleThen
    {
        Pass,
        Fail,
    }
    public TriggerNoodleThen triggerNoodleThen;
    bool triggerFinish;
    /// <summary>
    /// 2d 游戏必须为 2d 物体碰撞;
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Check(collision.tag);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Check(collision.gameObject.tag);
    }

    private void Check(string tag)
    {
        if (tag != "Noodle")
        {
            return;
        }
        if (triggerFinish)
        {
            return;
        }
        // Set before calling LevelManager, so a second contact in the same or a later frame cannot
        // pass or fail the level twice.
        triggerFinish = true;

        switch (triggerNoodleThen)
        {
            case TriggerNoodleThen.Pass:
                print("GameFinish");
                SingleMono<LevelManager>
                    .Instance
                    .LevelPass();
                break;
            case TriggerNoodleThen.Fail:
                print("GameFail");
                SingleMono<LevelManager>
                    .Instance
                    .LevelFail();
                break;
        }
    }
}
