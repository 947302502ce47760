using UnityEngine;

namespace People
{
    /// <summary>
    /// 游戏开始剧情
    /// </summary>
    public class People_T_Start : PeopleBase
    {
        // Start is called before the first frame update
        [ContextMenu("Start")]
        void Start()
        {
            // Runs once in the object's first Start, then exits at once.
            Enter();
            Exit();
        }

    }
}
