// The start: plays the engine's part for the loading scene, the real-name check after it and the quit. Arguments: a name and an ID number to type into the real-name panel.
using UnityEngine;
using UnityEngine.UI;

LoadingScene.Build();
Host.RunUntil(() => Host.LoadedScenes.Contains("GameMenu"), 30f);
// The game's first scene after loading creates AuthMgr, so its panels stay in the scene the player plays in.
AuthMgr.CreateAuthMgr();

Host.RunUntil(() => GameObject.Find("Auth_SubBtn") != null, 5f);
if (GameObject.Find("Auth_SubBtn") != null) Debug.Log("Showing: Tour_ForceAuthPanel (real-name verification)");
if (args.Length >= 2 && GameObject.Find("Auth_SubBtn") != null)
{
    GameObject.Find("Auth_InputName").GetComponent<InputField>().text = args[0];
    GameObject.Find("Auth_InputId").GetComponent<InputField>().text = args[1];
    Debug.Log("Typed " + args[0] + " / " + args[1] + ", pressing Auth_SubBtn");
    GameObject.Find("Auth_SubBtn").GetComponent<Button>().onClick.Invoke();
}
Host.Run(3f);
Host.WaitForRequests();

foreach (var name in new[] { "PopUpPanel", "PopUpTwoButtonPanel", "PrivacyPopUp", "Tour_ForceAuthPanel(Clone)", "ErrorGroup", "PopuPanel(Clone)" })
{
    var go = GameObject.Find(name);
    if (go == null) continue;
    string text = "";
    foreach (Transform child in go.transform)
        if (child.GetComponent<Text>() != null) text += " [" + child.GetComponent<Text>().text + "]";
    Debug.Log("Showing: " + name + text);
}

// The player closes the game: OnApplicationQuit sends the play report, and the player lets it go out before it exits.
Application.Quit();
Host.Frame();
Host.WaitForRequests();
