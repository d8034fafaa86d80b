using UnityEngine;
using Xunit;

public class SharedTests : SceneTest
{
	[Fact]
	public void FadingDecalTintsOverItsLifeThenRemovesItself()
	{
		FadingStickySprite decal = Build.Decal(Build.Object("Wall", Vector3.zero).transform);
		decal.SetSprite("bubbleSticky", "splat");
		Sprite sprite = decal.GetComponent<EasySprite>().sprite;
		Assert.Equal("bubbleSticky", sprite.name);
		Assert.Equal("splat", sprite.animation);
		Assert.False(sprite.hidden);
		// Alpha is expected at 0.5 after 2.5 s. By 5.1 s the sprite is hidden, dropped from its
		// manager, and both components are removed.
		Build.Run(2.5f);
		Assert.Equal(0.5f, sprite.color.a, 3);
		Build.Run(2.6f);
		Assert.True(sprite.hidden);
		Assert.DoesNotContain(sprite, sprite.manager.sprites);
		Assert.Null(decal.gameObject.GetComponent<FadingStickySprite>());
		Assert.Null(decal.gameObject.GetComponent<EasySprite>());
	}

	[Fact]
	public void DecalWithNoLifetimeKeepsItsTintAndOneLeftWithoutParentGoesAtOnce()
	{
		FadingStickySprite lasting = Build.Decal(Build.Object("Wall", Vector3.zero).transform);
		// With _timeAlive at 0 the tint is expected never to change, so the red start tint
		// remains.
		lasting._timeAlive = 0f;
		lasting._startTint = new Color(1f, 0f, 0f, 1f);
		lasting.SetSprite("stain", "");
		FadingStickySprite orphan = Build.Decal(Build.Object("Wall", Vector3.zero).transform);
		orphan.SetSprite("stain", "");
		Build.Run(1f);
		// Clearing the parent is expected to remove the decal's component within one frame.
		orphan.transform.parent = null;
		Host.Step(0.05f);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), lasting.GetComponent<EasySprite>().sprite.color);
		Assert.Null(orphan.gameObject.GetComponent<FadingStickySprite>());
	}

	[Fact]
	public void HookedSoundCallsItsHookOnceWhenTheClipEndsOrAtOnceWithNoClip()
	{
		PlaysSoundsAdvanced sounds = Build.Sounds(Build.Object("Speaker", Vector3.zero), new AudioClip("pop1", 1f));
		int popped = 0, missing = 0;
		// The hook is not called in the first 0.9 s but has run exactly once by 2.9 s.
		sounds.PlayHookedRandomSound(true, PlaysSoundsAdvanced.HookTimeUpdateFunc.STANDARD, () => popped++, "pop", true, 1f);
		Build.Run(0.9f);
		Assert.Equal(0, popped);
		Build.Run(2f);
		Assert.Equal(1, popped);
		// The only clip is pop1, so no clip name starts with bang, and the hook is expected to run
		// during the call itself.
		sounds.PlayHookedRandomSound(true, PlaysSoundsAdvanced.HookTimeUpdateFunc.STANDARD, () => missing++, "bang", true, 1f);
		Assert.Equal(1, missing);
	}

	[Fact]
	public void OneShotAnimationCallsItsDelegateOnce()
	{
		EasySprite sprite = Build.Sprite(Build.Object("Sign", Vector3.zero), "sign");
		Host.Step(0.05f);
		int ended = 0;
		// The delegate set before playAnim fires once, after 0.9 s and by 3.9 s.
		sprite.sprite.SetAnimCompleteDelegate(() => ended++);
		sprite.playAnim("wave");
		Build.Run(0.9f);
		Assert.Equal(0, ended);
		Build.Run(3f);
		Assert.Equal(1, ended);
	}
}
