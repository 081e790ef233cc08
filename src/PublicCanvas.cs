using UnityEngine;
using Oblador.Template;

/// <summary>
/// Shared holder of the popups; their static Show helpers reach them through Instance.
/// </summary>
public class PublicCanvas : SingletonMonoBehaviour<PublicCanvas> {

	public PopUpPanel popUpPanel;

	public PopUpTwoButtonPanel popUpTwoButtonPanel;

	public RoundPopup roundPopup;

	public GameObject noNetworkPopup;

	public LightShakePopup lightShakePopup;

	public TipPanel tipPanel;

	public static bool IsNoNetWork;

	private float nonetworkTime;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}


}
