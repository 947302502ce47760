/*
 * A chain step that applies the listed operations to each Animation: play the default clip, play a
 * named clip, or stop. It then passes control to the next step at once, without waiting for any
 * clip to finish.
 */
using UnityEngine;

namespace People
{
    public class PeopleAnimation : PeopleBase
    {
        public OperStr[] opers;
        [ArrayEx]
        public Animation[] animations = new Animation[1];

        public override void Enter()
        {
            base.Enter();
            // Every animation runs the whole operation list in order, so a Stop listed after a
            // Play leaves that animation stopped.
            foreach (Animation animation in animations)
            {
                foreach (var oper in opers)
                {
                    switch (oper.oper)
                    {
                        case Oper.Play:
                            animation.Play();
                            break;
                        case Oper.PlayByName:
                            animation.Play(oper.PlayByName);
                            break;
                        case Oper.Stop:
                            animation.Stop();
                            break;
                        default:
                            break;
                    }
                }
                
            }
            Exit();
        }

        [System.Serializable]
        public class OperStr
        {
            public Oper oper;
            /// <summary>
            /// Clip name, read only by the PlayByName operation.
            /// </summary>
            public string PlayByName;
        }
        public enum Oper
        {
            Play,
            PlayByName,
            Stop,
        }
    }

}
