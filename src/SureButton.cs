/*
 * A singleton confirm dialog. Show opens it and attaches the given actions to Sure and Cancle, and
 * ClickSure and ClickCancle fire them. OnDisable removes all runtime listeners, so actions from
 * one Show do not fire again after a later Show. Start centres the dialog locally and hides it.
 */
using UnityEngine;
using UnityEngine.Events;

public class SureButton : SingleMono<SureButton>
{
    public UnityEvent Sure;
    public UnityEvent Cancle;
    public void Show(UnityAction sure = null,UnityAction cancle = null) {
        gameObject.SetActive(true);
        if (sure != null)
            Sure.AddListener(sure);
        if (cancle != null)
            Cancle.AddListener(cancle);
    }

    private void OnDisable()
    {
        Sure.RemoveAllListeners();
        Cancle.RemoveAllListeners();
    }
    // Start is called before the first frame update
    private void Start()
    {
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    public void ClickSure() {
        Sure.Invoke();
    }
    public void ClickCancle() {
        Cancle.Invoke();
    }
}
