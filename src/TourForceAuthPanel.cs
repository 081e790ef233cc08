/*
 * The forced real-name form. OnInit takes the verification callback and shows the input group.
 * Submitting passes the typed name and ID with two callbacks: one destroys the panel on success,
 * the other swaps to the error group. The re-enter button swaps back to the input group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TourForceAuthPanel : PanelClass
{
    private System.Action<string, string, System.Action, System.Action> veryCB;
    protected override void OnInitFunc(params object[] args)
    {
        veryCB = (System.Action<string, string, System.Action, System.Action>) (args[0]);
        dic["AuthGroup"].gameObject.SetActive(true);
        dic["ErrorGroup"].gameObject.SetActive(false);
    }

    protected override void Register(System.Collections.Generic.Dictionary<string, System.Action> buttonFunc)
    {
        buttonFunc.Add("Auth_SubBtn", () =>
        {
            // The fields are read when the button is clicked, so whatever text is current at
            // submit time gets sent.
            veryCB(dic["Auth_InputName"].GetComponent<InputField>().text, 
                dic["Auth_InputId"].GetComponent<InputField>().text, 
                () =>
                {
                    GameObject.Destroy(this.gameObject);
                }, 
                () =>
                {
                    dic["AuthGroup"].gameObject.SetActive(false);
                    dic["ErrorGroup"].gameObject.SetActive(true);
                });
        });
        
        buttonFunc.Add("Error_ReinputBtn", () =>
        {
            dic["AuthGroup"].gameObject.SetActive(true);
            dic["ErrorGroup"].gameObject.SetActive(false);
        });
    }
}
