using UnityEngine;
using UnityEngine.UI;
using Oblador.Template;

public class AutoLocalization : ListedMonoBehaviour<AutoLocalization>
{

    public bool isUpdate = false;

    [HideInInspector]
    Text text;

    [HideInInspector]
    public string key;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        if (text == null)
        {
            Destroy(this);
            return;
        }
        // The text typed into the label in the scene is used as the localization key.
        // A key that ResetKey set before this Start stays.
        if (string.IsNullOrEmpty(key))
        {
            key = text.text;
        }
        
        Reflash();
        // A second refresh a moment later picks up a language set after this Start ran.
        Invoke("Reflash", 0.01f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Reflash()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        text.text = Localization.Get(key);

        if(isUpdate)
        {
            // With isUpdate on, each refresh schedules the next, so the label is re-read every 0.5
            // s.
            Invoke("Reflash", 0.5f);
        }
    }

    public static void ReflashAll()
    {
        for (int i = 0; i < All.Count; i++)
        {
            All[i].Reflash();
        }
    }

    public static void ResetKey(Text text, string newKey)
    {
        AutoLocalization local = text.GetComponent<AutoLocalization>();
        if (local == null)
        {
            return;
        }
        // ResetKey can run before Start, so the Text reference is filled in here.
        if (local.text == null)
        {
            local.text = text;
        }
        local.key = newKey;
        local.Reflash();
    }
}
