/*
 * Links a scene object to its ScrObj_Background shop asset.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour {

	public ScrObj_Background bkgInfo;
}
