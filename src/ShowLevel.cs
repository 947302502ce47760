using UnityEngine;
using UnityEngine.UI;

public class ShowLevel : MonoBehaviour
{
    public string Head;
    // Start is called before the first frame update
    void Start()
    {
        int level = SingleMono<GameManager>.Instance.curLevel;
        // Levels 0 to 9 get two digits, such as 05. Later levels get three, such as 012.
        GetComponent<Text>().text = Head + (level > 9 ? level.ToString("000"):level.ToString("00"));
    }
}
