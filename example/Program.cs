// The host's part: builds the objects a scene would hold, steps frames, delivers the contacts and
// prints each event the scripts broadcast, then the state that shows each job's result.
using UnityEngine;

// Listeners are added once at the start. Host.Clear empties only the scene, so broadcasts from
// every later section are still printed.
Messenger<Vector3, bool>.AddListener("BUBBLE_HURT_EVENT", (at, died) => Debug.Log("event BUBBLE_HURT_EVENT at " + at + ", died " + died));
Messenger<Vector3, int>.AddListener("DAMSEL_COLLECTED_EVENT", (at, sprite) => Debug.Log("event DAMSEL_COLLECTED_EVENT at " + at + ", sprite " + sprite));
Messenger<Damsel>.AddListener("DAMSEL_KILLED_EVENT", d => Debug.Log("event DAMSEL_KILLED_EVENT " + d.transform.position));
Messenger<Treasure>.AddListener("TREASURE_COLLECTED_EVENT", t => Debug.Log("event TREASURE_COLLECTED_EVENT " + t.transform.position));
Messenger<Fire>.AddListener("FIRE_EXTINGUISHED_EVENT", f => Debug.Log("event FIRE_EXTINGUISHED_EVENT " + f.transform.position));

Debug.Log("== Fading decal");
GameObject wall = Build.Object("Wall", Vector3.zero);
// The decal is a child of the wall, and the later checks find it through
// wall.transform.Find("Decal").
FadingStickySprite decal = Build.Decal(wall.transform);
decal.SetSprite("bubbleSticky", "splat");
Sprite decalSprite = decal.GetComponent<EasySprite>().sprite;
Debug.Log("shows " + decalSprite.name + ", playing " + decalSprite.animation);
Build.Run(2.5f);
Debug.Log("tint at 2.5 of 5 s: " + decalSprite.color);
Build.Run(2.6f);
// This reads the components through Find, so it expects the Decal object itself to remain under
// the wall while its two components are gone.
Debug.Log("after 5.1 s: sprite hidden " + decalSprite.hidden + ", decal and its sprite removed " + (wall.transform.Find("Decal").gameObject.GetComponent<FadingStickySprite>() == null
	&& wall.transform.Find("Decal").gameObject.GetComponent<EasySprite>() == null));

Debug.Log("== Level collections");
foreach (string file in new[] { "floor2", "liteFloor1", "Floor1" })
{
	LevelCollection floor = GeneratedLevelCollectionHelper.GenerateFrom(file);
	// A null result prints "none". Otherwise the log reads levels[0] and the last level, so it
	// relies on a non-empty list.
	Debug.Log(floor == null ? file + ": none" : file + ": '" + floor.name + "', floor " + floor.floor + ", theme " + floor.menuTheme
		+ ", lite " + floor.lite + ", " + floor.levels.Count + " levels from " + floor.levels[0] + " to " + floor.levels[floor.levels.Count - 1]);
}

Debug.Log("== Damsels, cage and fire");
// Clears the decal scene and resets gravity and Time.timeScale before the next objects are built.
Host.Clear();
Damsel rescued = Build.Damsel(new Vector3(-2f, 0f, 0f));
Damsel crushed = Build.Damsel(new Vector3(2f, 0f, 0f));
Cage cage = Build.Cage(new Vector3(0f, 3f, 0f));
Fire fire = Build.Fire(new Vector3(0f, -3f, 0f));
// One frame runs Awake and Start of everything built, so each damsel's sprite exists before its
// name is read.
Host.Step(0.05f);
Debug.Log("damsel sprites in turn: " + rescued.GetComponent<EasySprite>().sprite.name + ", " + crushed.GetComponent<EasySprite>().sprite.name);
SpeeachBubble help = crushed.transform.FindChild(SpeeachBubble.NameOfTransform).GetComponent<SpeeachBubble>();
bool wasShowing = false;
// Runs 15 seconds of 0.05 frames and logs only when showing changes. SpeeachBubble hides itself
// after _showTime, 2 seconds unless changed, and the log records the offset Show placed it at.
for (float t = 0f; t < 15f; t += 0.05f)
{
	Host.Step(0.05f);
	if (help.SpriteIsShowing() != wasShowing)
	{
		wasShowing = !wasShowing;
		Debug.Log(string.Format("{0:F2} s: damsel's speech bubble {1} at {2}", t, wasShowing ? "shows" : "hides", help.transform.localPosition));
	}
}
Debug.Log("treasure attached: " + rescued.attachTreasure(Build.Treasure(new Vector3(-2f, 1f, 0f))));
// A body tagged Player touches the rescued damsel. After one frame, attachTreasure is asked again
// to compare with the answer before the rescue.
Build.Touch(rescued, Build.Body("Player", "Player", Vector3.zero, Vector3.zero));
Host.Step(0.05f);
Debug.Log("rescued: sprite hidden " + rescued.GetComponent<EasySprite>().sprite.hidden + ", collider on " + rescued.GetComponent<Collider>().enabled
	+ ", treasure attached now: " + rescued.attachTreasure(Build.Treasure(Vector3.zero)));
// A Block placed 1 unit above the damsel falls at 3 units per second. PiecesSocial keeps
// achievement progress such as grp.crush100damsels in PlayerPrefs under its id, which is read back
// here.
Build.Touch(crushed, Build.Body("Block", "Block", new Vector3(2f, 1f, 0f), new Vector3(0f, -3f, 0f)));
Host.Step(0.05f);
Debug.Log("crushed: playing " + crushed.GetComponent<EasySprite>().sprite.animation + ", sound " + crushed.GetComponent<AudioSource>().clip.name
	+ ", grp.crush100damsels " + PlayerPrefs.GetFloat("grp.crush100damsels", 0f));
Build.Collide(cage, Build.Body("Key", "Key", new Vector3(0f, 4f, 0f), Vector3.zero));
Host.Step(0.05f);
// A destroyed component compares as false, so !cage is true once the Cage is gone.
Debug.Log("cage opened: " + !cage);
Build.Touch(fire, Build.Body("Block", "Block", new Vector3(0f, -2f, 0f), Vector3.zero));
Host.Step(0.05f);
Debug.Log("fire put out: flames active " + fire._fireEmitter.gameObject.active + ", hurt collider on "
	+ fire.transform.Find("Hurt collider").GetComponent<Collider>().enabled + ", sound " + fire.GetComponent<AudioSource>().clip.name);
// Runs 1.6 seconds, just past the 1.5 second fire_extinguished clip that Build.Fire gives, before
// checking the fire.
Build.Run(1.6f);
Debug.Log("fire destroyed: " + !fire + ", grp.extinguish500fires " + PlayerPrefs.GetFloat("grp.extinguish500fires", 0f));

Debug.Log("== The bubble boss");
Host.Clear();
Build.Camera();
Bubble bubble = Build.Bubble(Vector3.zero, 2f);
Transform doctor = bubble._doctor.transform;
Build.Object("Wall", new Vector3(2f, 0f, 0f)).AddComponent<Collider>();
Build.Run(1f);
Debug.Log("wall push: bubble velocity " + bubble.rigidbody.velocity + ", wall sound playing " + bubble.GetComponent<AudioSource>().isPlaying);
Sprite doctorSprite = doctor.GetComponent<EasySprite>().sprite;
// Both start at 0, the doctor's starting local y, so the logged range always includes 0.
float lowest = 0f, highest = 0f;
bool laughing = false;
// Starts at 1 because the first Run has already taken a second; laughing holds the previous
// frame's state, so each laugh is logged once, on the frame it begins.
for (float t = 1f; t < 13f; t += 0.05f)
{
	Host.Step(0.05f);
	lowest = System.Math.Min(lowest, doctor.localPosition.y);
	highest = System.Math.Max(highest, doctor.localPosition.y);
	if (doctorSprite.animation == "laugh" && !laughing)
	{
		Debug.Log(string.Format("{0:F2} s: the doctor laughs, {1}", t, bubble._doctor.GetComponent<PlaysSoundsAdvanced>()._audioSource.clip.name));
	}
	laughing = doctorSprite.animation == "laugh";
}
Debug.Log(string.Format("the doctor hovers from {0:F2} to {1:F2}", lowest, highest));
Physics.gravity = new Vector3(-9.81f, 0f, 0f);
// Sideways gravity acts on the bubble only after _isAffectedByGravity is switched on.
bubble._isAffectedByGravity = true;
Build.Run(5f);
Debug.Log("gravity to the left: doctor turned to " + doctor.rotation.eulerAngles.z + ", hovering at " + doctor.localPosition + ", bubble velocity " + bubble.rigidbody.velocity);
Physics.gravity = new Vector3(0f, -9.81f, 0f);
Build.Run(5f);
Debug.Log("gravity down again: doctor turned to " + doctor.rotation.eulerAngles.z);
Treasure lost = Build.Treasure(Vector3.zero);
Build.Touch(bubble, lost.gameObject);
Host.Step(0.05f);
Debug.Log("treasure touching the bubble destroyed: " + !lost);
// setOtherAttributes wraps the text in a LevelObject element and parses its attributes, so the
// saved text must be well-formed name='value' pairs.
string saved = bubble.getOtherAttributes();
Bubble other = Build.Bubble(new Vector3(10f, 0f, 0f), 1f);
other.setOtherAttributes(saved);
Debug.Log("saved '" + saved + "', restored scale " + other.transform.localScale);
GameObject laser = Build.Object("Laser", new Vector3(-3f, 0f, 0f));
Build.Object("Beam", Vector3.zero, "LaserBeam", laser.transform).AddComponent<Collider>();
// Each hit is one touch, one frame and 0.45 seconds more, so hits come 0.5 seconds apart.
for (int hit = 1; hit <= 3; hit++)
{
	Build.Touch(bubble, laser.transform.Find("Beam").gameObject);
	Host.Step(0.05f);
	Debug.Log("hit " + hit + ": doctor plays " + doctor.GetComponent<EasySprite>().sprite.animation + ", sound "
		+ bubble._doctor.GetComponent<PlaysSoundsAdvanced>()._audioSource.clip.name + ", camera at " + Camera.main.transform.position);
	Build.Run(0.45f);
}
Build.Run(0.5f);
Debug.Log("burst: whole bubble hidden " + bubble.transform.Find("WholeBubble").GetComponent<EasySprite>().sprite.hidden
	+ ", burst animation over and hidden " + bubble.transform.Find("BurstBubble").GetComponent<EasySprite>().sprite.hidden
	+ ", helicopter playing " + doctor.GetComponent<AudioSource>().isPlaying + ", grp.beatDrBubbleOnce " + PlayerPrefs.GetFloat("grp.beatDrBubbleOnce", 0f));
// With timeScale 0, Host.Step sets Time.deltaTime to 0 while unscaledDeltaTime, which RealTime
// returns, stays at each frame's 0.05. Only code timed by RealTime moves in these 3 seconds.
Time.timeScale = 0f;
Build.Run(3f);
Debug.Log("doctor escapes while the game is paused: at " + doctor.localPosition + ", camera back at " + Camera.main.transform.position);

Debug.Log("== Buy-coins menu");
Host.Clear();
ShopMenu shop = Build.Shop();
GameObject title = Build.Object("Title", Vector3.zero);
BuyCoinsMenu menu = Build.BuyCoinsMenu(shop, title);
// One frame runs the menu's Awake and Start before its starting state is read.
Host.Step(0.05f);
Debug.Log("starts hidden: " + !menu.gameObject.active);
menu.Show();
Debug.Log("shown: menu " + menu.gameObject.active + ", shop " + shop.gameObject.active + ", title " + title.active);
menu.gameObject.SendMessage("OnBuyCoinsSmall");
menu.gameObject.SendMessage("OnBuyCoinsBig");
// AppStore answers each purchase unpaid unless AnswerNextPurchasePaid was called just before,
// which this program never does.
Debug.Log("bought both packs unpaid: coins " + PlayerPrefs.GetInt("coins", 0));
// Escape counts as pressed in this frame only; Host.Step clears the keys at its end.
Host.Step(0.05f, KeyCode.Escape);
Debug.Log("after Escape: menu " + menu.gameObject.active + ", shop " + shop.gameObject.active + ", title " + title.active);
