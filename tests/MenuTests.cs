using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
	[Fact]
	public void startShowsMenuAndPromoWithMutedMusic ()
	{
		Assert.Contains ("Video: VideoPlayer.Play", started);
		Assert.True (PromoScreen.inst.contentTr.gameObject.activeSelf);
		Assert.Equal (0, SoundManager.instance.musicSource.volume);
		Assert.Equal ("0", MainMenuScreen.inst.coinsText.text);
		Assert.True (MainMenuScreen.inst.instagramCoinTr.gameObject.activeInHierarchy);
	}
}
