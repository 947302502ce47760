/*
 * Builds a one-off explosion out of UI pieces around its own position and then destroys itself.
 * The Start coroutine scatters the circles and spawns ShrinkBarCount bars that point outward and
 * drift between two radii while BoomShrink shortens them. It then spawns BlockCount blocks of
 * random size, waits DestroyTime and destroys the object with all its spawned children. Distances
 * are scaled by SizeHelper.OneLength, which stays 0 until SizeHelper.Start sets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Effect
{
	public class Boom : EffectBase
	{
		public Transform[] Cicles;
		[Space(30)]
		public BoomShrink boomShrinkPrefab;
		public int ShrinkBarCount = 12;
		public Vector2 BarLengthRange;
		public float BarMinPos = 30;
		public float BarMovePos = 30;
		[Space(30)]
		public GameObject BlockPrefab;
		public int BlockCount = 12;
		public Vector2 BlockPosRange = new Vector2(0,10);
		public Vector2 BlockSizeRange = new Vector2(20,60);

		public float CirclesOffset = 1f;
        public float DestroyTime = 2;
        IEnumerator Start()
        {
	        transform.localScale = Vector3.one;
            foreach (var c in Cicles)
            {
                c.transform.position = this.transform.position + Tools.RandomDir() * this.CirclesOffset* SizeHelper.OneLength;
            }

            for (int i = 0; i < ShrinkBarCount; i++)
            {
	            // Yields one frame before every third item (i = 0, 3, 6, 9 for 12), spreading the
	            // spawns over four frames.
	            if (i%3==0)
		            yield return null;
	            var ins = Instantiate(boomShrinkPrefab);

	            var rt = ins.GetComponent<RectTransform>();
	            var ss = rt.sizeDelta;
	            ss.x = Random.Range(BarLengthRange.x, BarLengthRange.y);
	            rt.sizeDelta = ss;

	            ins.transform.SetParent(this.transform);
	            ins.transform.localScale = Vector3.one;
	            var dir = Tools.RandomDir();
	            ins.transform.position = transform.position;

	            var mover = ins.GetComponent<Mover>();
	            // With bar length 40, BarMinPos 30 and BarMovePos 30, a bar starts 70 units out
	            // and Mover carries it to 100, both times OneLength.
	            mover.a = transform.position + dir * (ss.x+BarMinPos)*SizeHelper.OneLength;
	            mover.b = transform.position + dir * (ss.x + BarMinPos+BarMovePos) * SizeHelper.OneLength;
	            ins.transform.position = mover.a;

	            // 朝向
	            Vector2 p1 = this.transform.position;
	            Vector2 p2 = this.transform.position +dir* (ss.x+BarMinPos)*SizeHelper.OneLength;
	            // p2 minus p1 is dir scaled, so the angle is the direction's own angle and the
	            // bar's x axis points straight out from the centre.
	            float angle = Mathf.Atan2(p2.y - p1.y, p2.x - p1.x);
	            float theta = angle * Mathf.Rad2Deg;
	            ins.transform.rotation = Quaternion.Euler(Vector3.forward* theta);

	            ins.gameObject.SetActive(true);
            }
            
            for (int i = 0; i < BlockCount; i++)
            {
	            if (i%3==0)
		            yield return null;
	            var ins = Instantiate(BlockPrefab);
	            ins.transform.SetParent(this.transform);
	            ins.transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 180));
	            ins.transform.position = transform.position;
	            var dir = Tools.RandomDir();

	            // 朝向
	            Vector2 p1 = this.transform.position;
	            Vector2 p2 = this.transform.position +dir* SizeHelper.OneLength;
	            float angle = Mathf.Atan2(p2.y - p1.y, p2.x - p1.x);
	            float theta = angle * Mathf.Rad2Deg;
	            ins.transform.rotation = Quaternion.Euler(Vector3.forward* theta);
	            
	            var mover = ins.GetComponent<Mover>();
	            // Blocks only move when the range vector is longer than 10. The default (0, 10)
	            // has magnitude exactly 10, so by default the blocks stay at the centre.
	            if (BlockPosRange.magnitude > 10)
	            {
		            mover.a = transform.position;
		            mover.b = transform.position + dir * Random.Range(BlockPosRange.x,BlockPosRange.y) * SizeHelper.OneLength;
	            }
	            else
	            {
		            mover.enabled = false;
	            }

	            ins.GetComponent<RectTransform>().sizeDelta =
		            Vector2.one * Random.Range(BlockSizeRange.x, BlockSizeRange.y);
	            ins.transform.localScale = Vector3.one;
	            ins.gameObject.SetActive(true);
            }

            // Scaled-time wait, so it stretches with Time.timeScale.
            yield return new WaitForSeconds(DestroyTime);
			Destroy(this.gameObject);
        }
	}
	static class Tools
	{
		/// <summary>
		/// Random.Range(1, 5) gives 1 to 4, which picks a quadrant. Its two bounding axes are
		/// blended by a random fraction and normalized, giving a unit vector on the circle with z
		/// equal to 0.
		/// </summary>
		public static Vector3 RandomDir()
		{
			Vector3 a = Vector3.right, b = Vector3.right;
			int x  = Random.Range(1, 5);
			switch (x)
			{
				case 1:
					a = Vector3.right;b = Vector3.up;
					break;
				case 2:
					a = Vector3.up;b = Vector3.left;
					break;
				case 3:
					a = Vector3.left;b = Vector3.down;
					break;
				case 4:
					a = Vector3.down;b = Vector3.right;
					break;
			}
			return Vector3.Lerp(a, b, UnityEngine.Random.Range(0, 1f)).normalized;
		}
		/// <summary>
		/// Destroys the component's GameObject after destroyTime scaled seconds, using a coroutine
		/// on that same component.
		/// </summary>
		public static void DestroyDelayT(MonoBehaviour m,float destroyTime)
		{
			m.StartCoroutine(Wait(destroyTime , m));
		}
		static IEnumerator Wait(float destroyTime,MonoBehaviour m)
		{
			yield return new WaitForSeconds(destroyTime);
			GameObject.Destroy(m.gameObject);
		}
	}
}
