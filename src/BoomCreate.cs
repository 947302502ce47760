/*
 * Spawns an active copy of boom at the anchor whose name matches, parented here with unit scale.
 * First throws if no entry in strs has that name.
 */
using UnityEngine;
using System;
using System.Linq;

using People;
public class BoomCreate : MonoBehaviour{
    public GameObject boom;
    public Str[] strs;
    [Serializable]
    public class Str
    {
        public string name;
        public Transform pos;
    }
    public void Create(string name)
    {
        var pos = strs.First(a => a.name == name).pos;
        var ins = Instantiate(boom);
        ins.transform.SetParent(this.transform);
        ins.transform.localScale = Vector3.one;
        ins.transform.position = pos.position;
        ins.SetActive(true);
    }
}
