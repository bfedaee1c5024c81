/*
 * Describes a shop item asset whose ownership is a PlayerPrefs flag under prefsKey. Purchase
 * checks funds, records ownership, takes coins and calls the overridable Apply.
 */
using UnityEngine;

[CreateAssetMenu(fileName="ShopItem",menuName="ScrObj/ShopItem")]
public class ScrObj_ShopItem : ScriptableObject {

	public ShopCategory category;

	public Sprite icon;

	public bool consumable = false;

	[Space(6)]
	public string titleCode;
	public string descCode;

	[Space(10)]
	public string prefsKey;

	public PaymentType paymentType;
	public string inAppCode;

	public int price;

	public void Buy()
	{
		// Consumables never record ownership, so isPurchased stays false for them unless they are
		// free.
		if (consumable) {
			return;
		}
		PlayerPrefs.SetInt (prefsKey, 1);
	}

	public bool Purchase()
	{
		if (!HaveEnoughMoney ()) {
			Debug.Log ("not enough money");
			return false;
		}
		// In-app items return success without recording, charging or applying anything here.
		if (paymentType == PaymentType.InApp) {
			return true;
		}
		Buy ();
		if (paymentType == PaymentType.Coin) {
			MoneyManager.inst.spendCoins (price);
		}
		Apply ();
		return true;
	}

	public virtual void Apply()
	{
	}

	private bool IsPurchased(){
		// Free items that are not sold in-app count as owned without a stored flag.
		if (price == 0 && paymentType!=PaymentType.InApp) {
			return true;
		}
		if (!PlayerPrefs.HasKey (prefsKey)) {
			PlayerPrefs.SetInt (prefsKey, 0);
		}

		int have = PlayerPrefs.GetInt (prefsKey);
		if (have == 0) {
			return false;
		}
		return true;
	}

	private bool HaveEnoughMoney()
	{
		if (paymentType == PaymentType.InApp) {
			return true;
		} else if (paymentType == PaymentType.Coin) {
			return price <= MoneyManager.inst.CoinsAmount;
		} else {
			// Any other payment type can never be afforded.
			return false;
		}
	}

	public string GetPrice(){
		return price.ToString ();
	}

	public void Reset(){
		PlayerPrefs.SetInt (prefsKey, 0);
	}

	public bool isPurchased{
		get{ 
			return IsPurchased ();
		}
	}
}
