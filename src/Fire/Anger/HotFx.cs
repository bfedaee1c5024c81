/*
 * Plays a figure's hot particle effect and sound, muting the sound each frame while sounds are
 * off; turnOff stops both and destroys the object.
 */
using UnityEngine;

public class HotFx : MonoBehaviour
{

	public static HotFx inst;

	[SerializeField]
	private ParticleSystem fx;

	[SerializeField]
	private AudioSource sfx;

	void Awake ()
	{
		inst = this;
	}

	void Update(){
		sfx.volume = SoundManager.instance.IsSoundsOn ? 1f : 0f;
	}

	public void init(Figure owner)
	{
		fx.Play ();
		sfx.Play ();
	}

	public void turnOff()
	{
		fx.Stop ();
		sfx.Stop ();
		Destroy (gameObject);
	}
}
