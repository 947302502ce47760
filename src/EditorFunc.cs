/*
 * Inspector fields, two of them marked with ExampleAttribute and their text.
 */
using UnityEngine;

public class EditorFunc : MonoBehaviour {
    public ExampleProp propCustom;
    public int[] rList;
    [Example("TryUse[ExampleAttribute1]")]
    public int exampleValue=2;
    [Example("TryUse[ExampleAttribute2]")]
    public int exampleValue2 = 2;
}
