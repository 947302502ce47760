/*
 * Base for chainable steps. The enabled components of this type on one GameObject form a sequence
 * in component order. Each step's Enter does its work and calls Exit, which starts the next step
 * if that step is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace People
{
    public abstract class PeopleBase : MonoBehaviour
    {

        PeopleBase Next;
        private void Awake()
        {
            // Links only components enabled at Awake, so the order is fixed then; Exit still
            // checks that the next step is enabled.
            PeopleBase[] all = GetComponents<PeopleBase>().Where(q => q.enabled).ToArray();
            for(int i = 0; i < all.Length; i++)
            {
                if (all[i] == this)
                {
                    if (i+1 < all.Length)
                    {
                        Next = all[i + 1];
                    }
                    break;
                }
            }

        }
        void Start()
        {
            
        }

        public virtual void Enter()
        {

        }
        protected virtual void Exit()
        {
            if(Next != null && Next.enabled)
            {
                Next.Enter();
            }
        }
        /// <summary>
        /// Moves selectCount random elements from tar into a new list and replaces tar with it. For
        /// example, 5 items with a count of 2 leaves 2 picked items, in pick order. selectCount
        /// must not exceed tar.Count.
        /// </summary>
        protected void RandomSelect<T>(ref List<T> tar , int selectCount)
        {
            List<T> ret = new List<T>();
            //从旧数据随机 移动到新的
            for (int i = 0; i < selectCount; i++)
            {
                int ind = UnityEngine.Random.Range(0, tar.Count);
                ret.Add(tar[ind]);
                tar.RemoveAt(ind);
            }
            tar = ret;
        }

    }

}
