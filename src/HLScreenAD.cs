/*
 * Picks and shows a full-screen ad from a list built from values read through HLAnalyst,
 * rate-limited by a stored next-show time. Init scans indices 0 to 99 for image and link pairs and
 * creates one HLScreenADUnit child per non-empty image, each downloading its own texture.
 * ToShowAD, usually reached through the static ShowAD, chooses at random among the units whose
 * texture has arrived. It hands that unit to the canvas and pushes the next allowed time forward.
 */
using System;
using System.Collections.Generic;
using Oblador.Template;
using UnityEngine;

public class HLScreenAD : SingletonMonoBehaviour<HLScreenAD> {
	public List<HLScreenADUnit> adList = new List<HLScreenADUnit>();

    public HLScreenADCanvas canvas;

    public static long NextADTime
    {
        get
        {
            // The value is stored as a string, and the long.MinValue default means no ad has been
            // shown yet, so the first time check passes.
            return long.Parse(PlayerPrefs.GetString("HLADNextADTime", (long.MinValue) + ""));
        }
        set
        {
            PlayerPrefs.SetString("HLADNextADTime", value + "");
			PlayerPrefs.Save ();
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private string imageKey = "HLADImageUrl";
    private string linkKey = "HLADLineUrl";

    public void Init(){
		for (int i = 0; i < 100; i++){
			string linkValue = HLAnalyst.GetStringValue (linkKey + i, "");
			string imageValue = HLAnalyst.GetStringValue (imageKey + i, "");
            if (!string.IsNullOrEmpty(imageValue)){
				GameObject go = new GameObject();
				go.transform.parent = transform;
				HLScreenADUnit adUnit = go.AddComponent<HLScreenADUnit>();
				adUnit.Init(imageValue,linkValue);
				// ID keeps the key index, so gaps in the keys leave gaps in the IDs.
				adUnit.ID = i;
				adList.Add(adUnit);
			}
		}
	}

    public void ToShowAD(){
        if (InterfaceManager.IsFakeGame) {
            return;
        }

        // A missing or zero HLADWaitTime turns ads off entirely.
        if (HLAnalyst.GetFloatValue("HLADWaitTime", 0) == 0)
            return;

		if (adList.Count <= 0)
			return;

		// Seconds since DateTime's epoch, which is the same unit NextADTime stores.
		long nowNum = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
		if (nowNum < NextADTime)
			return;

		List<HLScreenADUnit> tmpUnits = new List<HLScreenADUnit>();
		for (int i = 0; i < adList.Count; i++){
			if(adList[i].texture != null){
				tmpUnits.Add(adList[i]);
			}
		}
		// If no texture has downloaded yet, NextADTime is left unchanged, so the next call tries
		// again.
		if (tmpUnits.Count > 0) {
			int index = UnityEngine.Random.Range (0, tmpUnits.Count);
			canvas.Show (tmpUnits [index]);
			// The wait time is in minutes: a value of 2.5 gives 150 seconds until the next ad.
			long waitTimeNum = (long)(HLAnalyst.GetFloatValue("HLADWaitTime", 0) * 60);
			NextADTime = nowNum + waitTimeNum;
		}
	}

    public static void ShowAD(){
        if (Instance != null)
            Instance.ToShowAD();
    }

}
