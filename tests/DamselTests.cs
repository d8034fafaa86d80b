using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DamselTests : SceneTest
{
	readonly List<string> _events = new List<string>();

	public DamselTests()
	{
		Messenger<Vector3, int>.AddListener("DAMSEL_COLLECTED_EVENT", (at, sprite) => _events.Add("collected " + at + " " + sprite));
		Messenger<Damsel>.AddListener("DAMSEL_KILLED_EVENT", d => _events.Add("killed " + d.transform.position));
		Messenger<Treasure>.AddListener("TREASURE_COLLECTED_EVENT", t => _events.Add("treasure " + t.transform.position));
		Messenger<Fire>.AddListener("FIRE_EXTINGUISHED_EVENT", f => _events.Add("fire " + f.transform.position));
	}

	/// <summary>
	/// The speech bubble is found by name among the owner's direct children, since the stub's
	/// FindChild searches no deeper.
	/// </summary>
	static SpeeachBubble SpeechBubble(Component owner)
	{
		return owner.transform.FindChild(SpeeachBubble.NameOfTransform).GetComponent<SpeeachBubble>();
	}

	[Fact]
	public void RescuedDamselHandsOverHerTreasureAndGoes()
	{
		GameObject holder = Build.Object("Holder", new Vector3(1f, 0f, 0f));
		holder.AddComponent<Collider>();
		Damsel damsel = Build.Damsel(new Vector3(1f, 0f, 0f));
		// The stub's parent setter keeps localPosition, so the damsel at local (1,0,0) under the
		// holder at (1,0,0) ends up at world (2,0,0). That is the position in the collected event.
		damsel.transform.parent = holder.transform;
		Treasure treasure = Build.Treasure(new Vector3(0f, 1f, 0f));
		Host.Step(0.05f);
		// attachTreasure succeeds on a damsel with no treasure. The later call, after the rescue,
		// is expected to return false.
		Assert.True(damsel.attachTreasure(treasure));
		GameObject player = Build.Body("Player", "Player", Vector3.zero, Vector3.zero);
		Build.Touch(damsel, player);
		Build.Touch(damsel, player);
		Host.Step(0.05f);
		Sprite sprite = damsel.GetComponent<EasySprite>().sprite;
		// The number in the collected event is this sprite name's index in Build.DamselSprites.
		int index = System.Array.IndexOf(Build.DamselSprites, sprite.name);
		// The treasure is reported first, at its own position (0,1,0), and the damsel after it.
		Assert.Equal(new[] { "treasure (0.00, 1.00, 0.00)", "collected (2.00, 0.00, 0.00) " + index }, _events);
		Assert.False(treasure);
		Assert.True(sprite.hidden);
		Assert.False(damsel.GetComponent<Collider>().enabled);
		// Both the damsel's collider and her parent holder's collider are expected to be off after
		// the rescue.
		Assert.False(holder.GetComponent<Collider>().enabled);
		Assert.False(SpeechBubble(damsel).SpriteIsShowing());
		Assert.False(damsel.attachTreasure(Build.Treasure(Vector3.zero)));
	}

	[Fact]
	public void CrushedDamselSplashesAndDies()
	{
		Damsel damsel = Build.Damsel(new Vector3(1f, 2f, 0f));
		Treasure treasure = Build.Treasure(Vector3.zero);
		Host.Step(0.05f);
		damsel.attachTreasure(treasure);
		float crushed = PlayerPrefs.GetFloat("grp.crush100damsels", 0f);
		// The key starts 1 above the damsel and moves at (0,-3,0).
		Build.Touch(damsel, Build.Body("Key", "Key", new Vector3(1f, 3f, 0f), new Vector3(0f, -3f, 0f)));
		Host.Step(0.05f);
		GameObject splash = Slot(ParticleSystemType.DAMSEL_SPLASH, 0);
		Assert.True(splash.active);
		// 270 is where Quaternion.Euler puts -90, the angle of the key's velocity (0,-3). The
		// splash also sits at the damsel's position.
		Assert.Equal(270f, splash.transform.rotation.eulerAngles.z, 3);
		Assert.Equal(new Vector3(1f, 2f, 0f), splash.transform.position);
		Assert.True(Slot(ParticleSystemType.DAMSEL_CRUSHED, 0).active);
		Assert.Equal("crushed", damsel.GetComponent<EasySprite>().sprite.animation);
		Assert.Equal(new[] { "killed (1.00, 2.00, 0.00)" }, _events);
		Assert.False(treasure);
		Assert.Equal(crushed + 1f, PlayerPrefs.GetFloat("grp.crush100damsels", 0f));
		AudioSource voice = damsel.GetComponent<PlaysSoundsAdvanced>()._audioSource;
		Assert.StartsWith("damsel_crushed", voice.clip.name);
		Assert.True(voice.isPlaying);
	}

	[Fact]
	public void DamselsTakeTheirSpritesInTurn()
	{
		// Five damsels are placed in a row at x 0 to 4.
		Damsel[] damsels = Enumerable.Range(0, 5).Select(i => Build.Damsel(new Vector3(i, 0f, 0f))).ToArray();
		Host.Step(0.05f);
		string[] names = damsels.Select(d => d.GetComponent<EasySprite>().sprite.name).ToArray();
		int first = System.Array.IndexOf(Build.DamselSprites, names[0]);
		// Sprites follow Build.DamselSprites in order from wherever the static counter stood,
		// wrapping after four. For example, a first index of 2 gives 2, 3, 0, 1, 2.
		Assert.Equal(Enumerable.Range(first, 5).Select(i => Build.DamselSprites[i % 4]), names);
	}

	[Fact]
	public void DamselsAndCagesCallForHelpUntilRescued()
	{
		Damsel damsel = Build.Damsel(Vector3.zero);
		Cage cage = Build.Cage(new Vector3(3f, 0f, 0f));
		Host.Step(0.05f);
		SpeeachBubble[] bubbles = { SpeechBubble(damsel), SpeechBubble(cage) };
		List<float>[] changes = { new List<float>(), new List<float>() };
		// Runs about 600 frames of 0.05 s, noting the time of each frame in which a speech bubble
		// switches between shown and hidden.
		for (float t = 0.05f; t < 30f; t += 0.05f)
		{
			bool[] wasShowing = bubbles.Select(b => b.SpriteIsShowing()).ToArray();
			Host.Step(0.05f);
			for (int i = 0; i < 2; i++)
			{
				if (bubbles[i].SpriteIsShowing() != wasShowing[i]) changes[i].Add(t);
				Vector3 at = bubbles[i].transform.localPosition;
				// While shown, a speech bubble must sit within 1.22 of its owner in x, above 0.55
				// in y and at z -1.
				Assert.True(!bubbles[i].SpriteIsShowing() || (System.Math.Abs(at.x) <= 1.22f && at.y > 0.55f && at.z == -1f));
			}
		}
		foreach (List<float> shown in changes)
		{
			// Expects the first change between 5 and 11.1 s, a first showing of 1.95 to 2.1 s, and
			// at least four changes in 30 s.
			Assert.InRange(shown[0], 5f, 11.1f);
			Assert.InRange(shown[1] - shown[0], 1.95f, 2.1f);
			Assert.True(shown.Count >= 4);
		}
		// After the player touches the damsel, her bubble must stay hidden for the next 30 s. The
		// cage is not touched.
		Build.Touch(damsel, Build.Body("Player", "Player", Vector3.zero, Vector3.zero));
		for (int i = 0; i < 300; i++)
		{
			Host.Step(0.1f);
			Assert.False(SpeechBubble(damsel).SpriteIsShowing());
		}
	}

	[Fact]
	public void KeyOpensTheCage()
	{
		Cage cage = Build.Cage(new Vector3(0f, 3f, 0f));
		Host.Step(0.05f);
		GameObject sleepingKey = Build.Body("Key", "Key", Vector3.zero, Vector3.zero);
		// An inactive key colliding with the cage must not open it or raise any event.
		sleepingKey.active = false;
		Build.Collide(cage, sleepingKey);
		Host.Step(0.05f);
		Assert.True(cage);
		Assert.Empty(_events);
		GameObject key = Build.Body("Key", "Key", new Vector3(1f, 3f, 0f), Vector3.zero);
		// The cage's damsel is expected to take the sprite after the current one, wrapping at
		// _numberOfDamselSprites.
		int next = (Damsel.GetDamselIndex() + 1) % Damsel._numberOfDamselSprites;
		Build.Collide(cage, key);
		Host.Step(0.05f);
		Assert.Equal(new[] { "collected (0.00, 3.00, 0.00) " + next }, _events);
		// Slot 0 of CAGE_OPEN is placed at the key and slot 1 at the cage.
		Assert.Equal(new Vector3(1f, 3f, 0f), Slot(ParticleSystemType.CAGE_OPEN, 0).transform.position);
		Assert.Equal(new Vector3(0f, 3f, 0f), Slot(ParticleSystemType.CAGE_OPEN, 1).transform.position);
		Assert.False(key);
		Assert.False(cage);
	}

	[Fact]
	public void BlockPutsOutTheFire()
	{
		Fire fire = Build.Fire(new Vector3(0f, -3f, 0f));
		Host.Step(0.05f);
		float putOut = PlayerPrefs.GetFloat("grp.extinguish500fires", 0f);
		GameObject block = Build.Body("Block", "Block", Vector3.zero, Vector3.zero);
		// The block touches the fire twice, and only one fire event is expected.
		Build.Touch(fire, block);
		Build.Touch(fire, block);
		Host.Step(0.05f);
		Assert.Equal(new[] { "fire (0.00, -3.00, 0.00)" }, _events);
		// Smoke appears 0.5 above the fire at (0,-3,0).
		Assert.Equal(new Vector3(0f, -2.5f, 0f), Slot(ParticleSystemType.SMOKE, 0).transform.position);
		Assert.False(fire._fireEmitter.gameObject.active);
		Assert.Null(fire._fireEmitter.transform.Find("Flames 0"));
		Assert.False(fire.transform.Find("Hurt collider").GetComponent<Collider>().enabled);
		Assert.Equal("fire_extinguished", fire.GetComponent<AudioSource>().clip.name);
		// The fire object survives 1.3 s with the counter unchanged. By 1.6 s the fire is gone,
		// and only then is the counter one higher.
		Build.Run(1.3f);
		Assert.True(fire);
		Assert.Equal(putOut, PlayerPrefs.GetFloat("grp.extinguish500fires", 0f));
		Build.Run(0.3f);
		Assert.False(fire);
		Assert.Equal(putOut + 1f, PlayerPrefs.GetFloat("grp.extinguish500fires", 0f));
	}
}
