/*
 * One entry in a skin list. SetSkinEnable hides the enableDisActive objects and shows the
 * enableActive ones to give the owned look. SelectIcon turns the entry's toggle on, and any
 * pointer click fires OnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SkinIcon : MonoBehaviour, IPointerClickHandler
{
    public Image Icon;
    public Text Price;
    public Toggle SelectToggle;
    public GameObject[] enableDisActive;
    public GameObject[] enableActive;
    public UnityEvent OnClick;
    public void SetSkinEnable() {
        foreach (var item in enableDisActive)
        {
            item.SetActive(false);
        }
        foreach (var item in enableActive)
        {
            item.SetActive(true);
        }
    }

    public void SelectIcon() {
        SelectToggle.isOn = true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick.Invoke();
    }
}
