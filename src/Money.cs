/*
 * Mirrors the saved coin count into a label. It shows the value on Awake, updates on each
 * MoneyChange event, and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Money : MonoBehaviour
{
    public Text text;
    // Start is called before the first frame update
    void Awake()
    {
        var gameData = SingleMono<GameManager>.Instance.saveData;
        OnMoneyChange(gameData.Money);
        gameData.MoneyChange += OnMoneyChange;
    }

    void OnMoneyChange(int targetValue)
    {
        text.text = targetValue.ToString();
    }

    private void OnDestroy()
    {
        var gameData = SingleMono<GameManager>.Instance.saveData;
        gameData.MoneyChange -= OnMoneyChange;
    }
}
