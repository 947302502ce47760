/*
 * Empty abstract base that explosion effects such as Boom derive from.
 */
using UnityEngine;

public abstract class EffectBase : MonoBehaviour
{
}
