using UnityEngine;

public class SizeHelper : SingleMono<SizeHelper> {

    public Transform One;
    /// <summary>
    /// Horizontal distance to One, set in Start. It is static, so it is 0 before any Start runs.
    /// </summary>
    public static float OneLength;
    public float v;
    // Use this for initialization
    void Start () {
        // 进行赋值  
        OneLength = Mathf.Abs(transform.position.x - One.position.x);
        v = OneLength;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
