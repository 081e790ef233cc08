/*
 * Base for UI panels. OnInit indexes every descendant by name and asks the subclass to register
 * click handlers keyed by object name. It wires each handler to that object's Button, then passes
 * the arguments to OnInitFunc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class PanelClass : MonoBehaviour
{
    protected abstract void OnInitFunc(params object[] args);
    protected Dictionary<string, Transform> dic;
    private Dictionary<string, System.Action> buttonFunc = new Dictionary<string, Action>();
    protected abstract void Register(Dictionary<string, Action> buttonFunc);

    public void OnInit(params object[] args)
    {
        dic = AuthUtils.GetAllChild(this.transform);
        
        Register(buttonFunc);
        
        foreach (var item in buttonFunc)
        {
            dic[item.Key].GetComponent<Button>().onClick.AddListener(() =>
            {
                item.Value();
            });
        }

        // Runs last, so subclasses can rely on dic being filled.
        OnInitFunc(args);
    }
}
