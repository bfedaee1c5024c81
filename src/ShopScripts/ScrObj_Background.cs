/*
 * Shop item asset that also records its BackgroundType.
 */
using UnityEngine;

[CreateAssetMenu(fileName="LocationItem",menuName="ScrObj/LocationItem")]
public class ScrObj_Background : ScrObj_ShopItem{

	public BackgroundType type;
}
