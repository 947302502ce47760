/*
 * Builds the skin list for one of two skin kinds and handles choosing or buying a skin. Awake
 * publishes the instance in the static field for its kind. Each OnEnable clones the hidden prefab
 * once per skin info entry, marks owned skins from the save data, hooks up each toggle, and
 * switches on the current skin's toggle. OnDisable destroys the clones, so the next enable
 * rebuilds them and listeners do not pile up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinSelect : MonoBehaviour
{
    public enum InstanceType
    {
        InstanceNoodle,
        InstanceWan,
    }
    public static SkinSelect InstanceNoodle;
    public static SkinSelect InstanceWan;
    public InstanceType instanceType;
    public SkinIcon skinIconPrefab;
    List<SkinIcon> skinIcons = new List<SkinIcon>();
    private void Awake()
    {
        switch (instanceType)
        {
            case InstanceType.InstanceNoodle:
                InstanceNoodle = this;
                break;
            case InstanceType.InstanceWan:
                InstanceWan = this;
                break;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // The prefab stays under the list's parent as the template for clones, so it must not show
        // itself.
        skinIconPrefab.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        var gameInstance = SingleMono<GameManager>.Instance;
        var skinInfos = instanceType == InstanceType.InstanceNoodle ? gameInstance.skinInfosNoodle : gameInstance.skinInfosWan;
        var enableList = instanceType == InstanceType.InstanceNoodle ? gameInstance.saveData.skinInfosNoodle : gameInstance.saveData.skinInfosWan;
        for (int i = 0; i < skinInfos.Length; i++)
        {
            // The save list can be shorter than the skin array; an index past its end counts as
            // not owned.
            var enable = i >= enableList.Count ? false: enableList[i];
            var skinInfo = skinInfos[i];
            var ins = Instantiate(skinIconPrefab);
            ins.gameObject.SetActive(true);
            ins.transform.SetParent(skinIconPrefab.transform.parent);
            ins.transform.localScale = Vector3.one;
            skinIcons.Add(ins);
            ins.Icon.sprite = skinInfo.icon;
            ins.Price.text = skinInfo.price.ToString();
            if (enable)
            {
                ins.SetSkinEnable();
            }
            // Copying the loop index gives each listener its own skin number instead of the shared
            // for-loop variable.
            var skinIndex = i;
            var toggle = ins.GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(b => {
                // Only the toggle being switched on acts; the one being switched off is ignored.
                if (!b)
                    return;
                //enableList.count虽然是通过扩大来判断的，但也能保证皮肤房子的顺序
                var owned = skinIndex >= enableList.Count ? false : enableList[skinIndex];
                if (owned)
                {
                    SingleMono<GameManager>.Instance.SetSkin(skinIndex, instanceType == InstanceType.InstanceNoodle);
                }
                else
                {
                    // An unowned skin does not stay marked: the mark returns to the current skin
                    // before the purchase prompt opens.
                    ResetMark();
                    // The purchase runs only if the prompt's confirm fires. On success the icon
                    // takes its owned look, but the current skin is not changed here.
                    SingleMono<SureButton>.Instance.Show(() => {
                        var buy = SingleMono<GameManager>.Instance.BuySkin(skinIndex , instanceType == InstanceType.InstanceNoodle);
                        if (buy)
                        {
                            SingleMono<InfoWindow>.Instance.ShowInfo("购买了皮肤");
                            ins.SetSkinEnable();
                        }
                        else
                        {
                            SingleMono<InfoWindow>.Instance.ShowInfo("钱不够啊");
                        }
                    });
                }
            });
        }
        ResetMark();
    }

    void ResetMark() {
        if (skinIcons.Count > 0)
        {
            // The saved current-skin index picks the icon, so it must be below the number of icons
            // built.
            var skin = instanceType == InstanceType.InstanceNoodle ? SingleMono<GameManager>.Instance.saveData.curSkinNoodle : SingleMono<GameManager>.Instance.saveData.curSkinWan;
            skinIcons[skin].GetComponent<Toggle>().isOn = true;
        }
    }
    public void OnSkinSelect(int skin) {
        skinIcons[skin].SelectIcon();
    }


    private void OnDisable()
    {
        foreach (var item in skinIcons)
        {
            Destroy(item.gameObject);
        }
        skinIcons.Clear();
    }
}
