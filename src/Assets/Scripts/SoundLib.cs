/*
 * Holds the game's audio clips assigned in the inspector and hands them out through a static
 * instance set in Awake. Most getters return one fixed clip. The omnom and rope getters pick a
 * random clip from an array on each call, and the two music clips are public fields read directly.
 */
using UnityEngine;

public class SoundLib : MonoBehaviour
{
	public static SoundLib inst;

	[SerializeField] AudioClip startBtnSfx;
	[SerializeField] AudioClip menuBtnSfx;
	[SerializeField] AudioClip buySfx;
	[SerializeField] AudioClip noMoneySfx;
	[SerializeField] AudioClip applauseSfx;
	[SerializeField] AudioClip newBestSfx;
	[SerializeField] AudioClip newIngredientSfx;
	[SerializeField] AudioClip gameOverSfx;
	[SerializeField] AudioClip[] omnomSfx;
	[SerializeField] AudioClip[] ropeSfx;
	[SerializeField] AudioClip birdDeathSfx;
	[SerializeField] AudioClip shootSfx;
	[SerializeField] public AudioClip mainThemeMsc;
	[SerializeField] public AudioClip pauseThemeMsc;
	[SerializeField] AudioClip newScoreSfx;
	[SerializeField] AudioClip lostHealthSfx;

	private void Awake ()
	{
		inst = this;
	}

	public AudioClip getStartBtnSfx ()
	{
		return startBtnSfx;
	}

	public AudioClip getMenuBtnSfx ()
	{
		return menuBtnSfx;
	}

	public AudioClip getBuySfx ()
	{
		return buySfx;
	}

	public AudioClip getNoMoneySfx ()
	{
		return noMoneySfx;
	}

	public AudioClip getApplauseSfx()
	{
		return applauseSfx;
	}

	public AudioClip getNewBestSfx ()
	{
		return newBestSfx;
	}

	public AudioClip getNewIngredientSfx ()
	{
		return newIngredientSfx;
	}

	public AudioClip getGameOverSfx ()
	{
		return gameOverSfx;
	}

	public AudioClip getOmnomSfx ()
	{
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can
		// come out; the array needs at least one clip.
		return omnomSfx[UnityEngine.Random.Range(0, omnomSfx.Length)];
	}

	public AudioClip getRopeSfx ()
	{
		// Same uniform pick as getOmnomSfx.
		return ropeSfx[UnityEngine.Random.Range(0, ropeSfx.Length)];
	}

	public AudioClip getBirdDeathSfx()
	{
		return birdDeathSfx;
	}

	public AudioClip getShootSfx()
	{
		return shootSfx;
	}

	public AudioClip getNewScoreSfx()
	{
		return newScoreSfx;
	}

	public AudioClip getLostHealthSfx()
	{
		return lostHealthSfx;
	}
}
