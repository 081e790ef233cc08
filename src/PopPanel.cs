/*
 * A message popup whose OnInit expects the text first and a close callback second. The close
 * button destroys the panel before running that callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopPanel : PanelClass
{
    private System.Action cb;
    protected override void OnInitFunc(params object[] args)
    {
        dic["Content"].GetComponent<Text>().text = (string) (args[0]);
        cb = (System.Action) (args[1]);
    }

    protected override void Register(System.Collections.Generic.Dictionary<string, System.Action> buttonFunc)
    {
        buttonFunc.Add("CloseBtn", () =>
        {
            GameObject.Destroy(this.gameObject);
            cb();
        });
    }
}
