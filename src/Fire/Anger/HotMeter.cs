/*
 * Shows the meter only while hot mode is on and fills its bar each frame with HotMaker's remaining
 * hot fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class HotMeter : MonoBehaviour
{
	[SerializeField]
	private Transform content;

	[SerializeField]
	private Image barImg;
	
	void Start ()
	{
		HotMaker.inst.hotChangeEvent += onHotChange;
	}

	private void onHotChange(bool state)
	{
		content.gameObject.SetActive (state);
	}

	void Update ()
	{
		barImg.fillAmount = HotMaker.inst.HotPercentage;
	}


}
