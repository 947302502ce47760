/*
 * Redeems a 12-character gift code typed into an InputField. The first six characters pick a
 * CodeStr entry by head, and the last six must parse to an integer inside that entry's inclusive
 * range. Each head can be redeemed only once per save. A valid code adds coins and randomly
 * unlocks noodle and bowl skins, reports each reward through InfoWindow, then saves.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 兑换码
/// </summary>
public class Code : MonoBehaviour
{
    /// <summary>
    /// 控制金币
    /// 递增的取值范围 xx
    /// </summary>
    [Serializable]
    public class CodeStr
    {
        public string head;

        public int NumberRangeL;
        public int NumberRangeR;

        public int GiveMoney;

        public int GiveSkinNoodle;

        public int GiveSkinWan;
    }
    public CodeStr[] codeStrs;
    public void EnterCode(InputField s)
    {
        string str = s.text;
        if (str.Length != 12)
        {
            ShowInfo("兑换码无效");
            return;
        }
        string head = str.Substring(0, 6);
        int number;
        // int.TryParse accepts a sign, so "-00005" parses as -5 and is judged only by the range.
        if (!int.TryParse(str.Substring(6), out number))
        {
            ShowInfo("兑换码无效");
            return;
        }
        var codeStrJ = codeStrs.FirstOrDefault(q => q.head == head);
        if (codeStrJ == null)
        {
            ShowInfo("兑换码无效");
            return;
        }

        if (number > codeStrJ.NumberRangeR ||
            number < codeStrJ.NumberRangeL)
        {
            ShowInfo("兑换码无效");
            return;
        }

        var codeUsed = SingleMono<GameManager>.Instance.saveData.codeUsed;

        // Heads are tracked, not full codes, so a second code with the same head is refused even
        // with a different number.
        if (codeUsed.Contains(head))
        {
            ShowInfo("已使用该类型兑换码");
            return;
        }
        codeUsed.Add(head);

        if (codeStrJ.GiveMoney > 0)
        {
            SingleMono<GameManager>.Instance.saveData.Money += codeStrJ.GiveMoney;
            ShowInfo($"金币+{codeStrJ.GiveMoney}");
        }
        for (int i = 0; i < codeStrJ.GiveSkinNoodle; i++)
        {
            SingleMono<GameManager>.Instance.UnLockSkinRandom();
            ShowInfo($"新的面条!");
        }
        for (int i = 0; i < codeStrJ.GiveSkinWan; i++)
        {
            SingleMono<GameManager>.Instance.UnLockSkinRandom(false);
            ShowInfo($"新的碗!");
        }
        SingleMono<GameManager>.Instance.Save();
    }

    private void ShowInfo(string info)
    {
        SingleMono<InfoWindow>.Instance.ShowInfo(info);
    }
}
