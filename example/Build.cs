/*
 * Builds the scene objects the example drives and delivers contacts and frames to them. Object is
 * the base of every builder: it names, tags, parents and places a new GameObject. The other
 * builders add the components, child objects, sprites and clips that each script reads, adding the
 * script itself after the parts it looks up. Touch and Collide send the engine's contact messages
 * by name. Run repeats Host.Step, which gives each component its Awake and Start before the first
 * Update.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds the objects as their prefabs would be, and delivers contacts.
/// </summary>
public static class Build
{
	/// <summary>
	/// Handed to every built Damsel as _damselSprites; Program logs which of these two damsels show
	/// after their first frame.
	/// </summary>
	public static readonly string[] DamselSprites = { "damsel1", "damsel2", "damsel3", "damsel4" };

	/// <summary>
	/// The position is set after the parent and as localPosition, so it is relative to the parent
	/// when one is given and is a world position for a root object.
	/// </summary>
	public static GameObject Object(string name, Vector3 position, string tag = "Untagged", Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// EasySprite's Awake makes a sprite only from a non-empty _spriteName, so the name, and any
	/// _drawLayer a caller sets on the result, must be in place before that Awake runs.
	/// </summary>
	public static EasySprite Sprite(GameObject go, string spriteName)
	{
		EasySprite sprite = go.AddComponent<EasySprite>();
		sprite._spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// Also adds the AudioSource that _audioSource plays on. PlaysSoundsAdvanced groups clips by
	/// name prefix, so "damsel_crushed" picks between both crushed clips and never the help clip.
	/// </summary>
	public static PlaysSoundsAdvanced Sounds(GameObject go, params AudioClip[] clips)
	{
		PlaysSoundsAdvanced sounds = go.AddComponent<PlaysSoundsAdvanced>();
		sounds._audioSource = go.AddComponent<AudioSource>();
		sounds._audioClips = clips;
		return sounds;
	}

	/// <summary>
	/// Gives the other party of a contact the Collider that Touch sends and a Rigidbody moving at
	/// velocity; Program's crushing Block falls at 3 units per second.
	/// </summary>
	public static GameObject Body(string name, string tag, Vector3 position, Vector3 velocity)
	{
		GameObject go = Object(name, position, tag);
		go.AddComponent<Collider>();
		go.AddComponent<Rigidbody>().velocity = velocity;
		return go;
	}

	public static Camera Camera()
	{
		// Tagged MainCamera so that Program can read it back through Camera.main, and placed 10
		// units back along z.
		return Object("Main Camera", new Vector3(0f, 0f, -10f), "MainCamera").AddComponent<Camera>();
	}

	public static FadingStickySprite Decal(Transform parent)
	{
		// The EasySprite is left without a name, so its Awake makes no sprite; Program gives it
		// one afterwards through SetSprite.
		GameObject go = Object("Decal", Vector3.zero, "Untagged", parent);
		go.AddComponent<EasySprite>();
		return go.AddComponent<FadingStickySprite>();
	}

	static SpeeachBubble SpeechBubble(Transform parent)
	{
		// Named by NameOfTransform so its parent can find it by that name, as Program does with
		// FindChild. Sprite comes first because SpeeachBubble requires an EasySprite.
		GameObject go = Object(SpeeachBubble.NameOfTransform, Vector3.zero, "Untagged", parent);
		Sprite(go, "speechBubble");
		return go.AddComponent<SpeeachBubble>();
	}

	public static Damsel Damsel(Vector3 position)
	{
		GameObject go = Object("Damsel", position);
		go.AddComponent<EasySprite>();
		// Three clips in two prefix groups: crushed clips of 0.5 and 0.7 seconds, and a help clip
		// of 1 second.
		Sounds(go, new AudioClip("damsel_crushed1", 0.5f), new AudioClip("damsel_crushed2", 0.7f), new AudioClip("damsel_help", 1f));
		go.AddComponent<Collider>();
		SpeechBubble(go.transform);
		Damsel damsel = go.AddComponent<Damsel>();
		damsel._damselSprites = DamselSprites;
		return damsel;
	}

	public static Treasure Treasure(Vector3 position)
	{
		GameObject go = Object("Treasure", position, "Treasure");
		go.AddComponent<Collider>();
		return go.AddComponent<Treasure>();
	}

	public static Cage Cage(Vector3 position)
	{
		GameObject go = Object("Cage", position);
		Sprite(go, "cage");
		go.AddComponent<Collider>();
		SpeechBubble(go.transform);
		return go.AddComponent<Cage>();
	}

	public static Fire Fire(Vector3 position)
	{
		GameObject go = Object("Fire", position);
		Sounds(go, new AudioClip("fire_extinguished", 1.5f));
		GameObject flames = Object("Flames", new Vector3(0f, 0.5f, 0f), "Untagged", go.transform);
		// The ring holds three objects, so a fourth emit reuses the first. _numberOfSlots must be
		// set before ObjectCache's Awake sizes the ring from it.
		flames.AddComponent<ObjectCache>()._numberOfSlots = 3;
		Fire fire = go.AddComponent<Fire>();
		fire._fireEmitter = flames.AddComponent<CachedParticleEmitter>();
		GameObject hurt = Object("Hurt collider", Vector3.zero, "Untagged", go.transform);
		// FireHurtCollider switches the Collider on this child, not the fire's own object.
		hurt.AddComponent<FireHurtCollider>();
		hurt.AddComponent<Collider>();
		return fire;
	}

	/// <summary>
	/// A bubble with the doctor in it; withLaughs false leaves the laugh group without clips.
	/// </summary>
	public static Bubble Bubble(Vector3 position, float scale, bool withLaughs = true)
	{
		GameObject go = Object("Bubble", position);
		// Scales x and y only, keeping z at 1; Program restores such a scale on another bubble
		// through the saved attributes.
		go.transform.localScale = new Vector3(scale, scale, 1f);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Collider>();
		// The bubble's own source holds one 0.3 second wall clip, played through the PlaysSounds
		// beside it.
		go.AddComponent<AudioSource>().clip = new AudioClip("bubble_wall", 0.3f);
		go.AddComponent<PlaysSounds>();
		Sprite(Object("WholeBubble", Vector3.zero, "Untagged", go.transform), "bubble");
		Sprite(Object("BurstBubble", Vector3.zero, "Untagged", go.transform), "bubbleBurst");
		GameObject smear = Object("SmearParticleSystem", Vector3.zero, "Untagged", go.transform);
		// Six slots, so a seventh emit reuses the first smear object.
		smear.AddComponent<ObjectCache>()._numberOfSlots = 6;
		smear.AddComponent<CachedParticleEmitter>();

		GameObject doctor = Object("Doctor", Vector3.zero, "Untagged", go.transform);
		Sprite(doctor, "drBubble")._drawLayer = 2;
		// The doctor ends up with two AudioSources. The looping helicopter is added first and
		// starts at once, and Sounds adds a second for PlaysSoundsAdvanced. Program reads the
		// helicopter through GetComponent and the clip groups through _audioSource.
		AudioSource helicopter = doctor.AddComponent<AudioSource>();
		helicopter.clip = new AudioClip("drBubble_helicopter", 1f);
		helicopter.loop = true;
		helicopter.Play();
		doctor.AddComponent<PlaysSounds>();
		Sounds(doctor, new AudioClip("drBubble_hurt1", 0.5f), new AudioClip("drBubble_death1", 2f),
		       new AudioClip(withLaughs ? "drBubble_laugh1" : "drBubble_hiccup1", 1.2f));
		DoctorInBubble drBubble = doctor.AddComponent<DoctorInBubble>();
		drBubble._startEscapeVelocity = 1f;
		drBubble._hoverHeight = 0.1f;
		drBubble._hoverTimeScale = 0.5f;
		drBubble._pauseBeforeEscape = 2f;

		Bubble bubble = go.AddComponent<Bubble>();
		bubble._doctor = drBubble;
		bubble._wallCorrectionForce = 1f;
		return bubble;
	}

	public static ShopMenu Shop()
	{
		GameObject go = Object("Shop", Vector3.zero);
		Object("Shop items", Vector3.zero, "Untagged", go.transform);
		return go.AddComponent<ShopMenu>();
	}

	public static BuyCoinsMenu BuyCoinsMenu(ShopMenu shop, params GameObject[] hiddenOnShow)
	{
		GameObject go = Object("BuyCoinsMenu", Vector3.zero);
		Sprite(Object("Small pack button", Vector3.zero, "Untagged", go.transform), "buttonSmall")._drawLayer = 5;
		Sprite(Object("Big pack button", Vector3.zero, "Untagged", go.transform), "buttonBig")._drawLayer = 3;
		BuyCoinsMenu menu = go.AddComponent<BuyCoinsMenu>();
		menu._shopMenu = shop;
		// Program passes a title object here and logs its state after Show.
		menu._gameObjectsToDeActivateOnShow = hiddenOnShow;
		return menu;
	}

	public static void Touch(Component touched, GameObject other)
	{
		// SendMessage calls OnTriggerEnter on every script of the touched object that has it.
		// other must carry a Collider, as Body, Treasure and the laser's Beam do.
		touched.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
	}

	public static void Collide(Component touched, GameObject other)
	{
		// Wraps other in a Collision for OnCollisionEnter; Program opens the cage this way with a
		// Key body.
		touched.gameObject.SendMessage("OnCollisionEnter", new Collision(other));
	}

	public static void Run(float seconds, float frame = 0.05f)
	{
		// Steps whole frames until seconds are covered. If fifty 0.05 frames sum to just under
		// 2.5, the 0.0001 margin still ends the loop at 50 steps instead of 51.
		for (float t = 0f; t < seconds - 0.0001f; t += frame)
		{
			Host.Step(frame);
		}
	}
}
