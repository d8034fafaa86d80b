using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BubbleTests : SceneTest
{
	/// <summary>
	/// Counts bubbleCollision calls on the laser object. The beam the test touches is the laser's
	/// child, and one call is expected after the first touch.
	/// </summary>
	class LaserReceiver : MonoBehaviour
	{
		public int hits;

		void bubbleCollision() { hits++; }
	}

	readonly Camera _camera;
	readonly Bubble _bubble;
	/// <summary>
	/// Entries read like "(-3.00, 0.00, 0.00) False", since the stub Vector3 prints two decimals
	/// and the bool prints False or True.
	/// </summary>
	readonly List<string> _hurts = new List<string>();

	public BubbleTests()
	{
		_camera = Build.Camera();
		_bubble = Build.Bubble(Vector3.zero, 2f);
		Messenger<Vector3, bool>.AddListener("BUBBLE_HURT_EVENT", (at, died) => _hurts.Add(at + " " + died));
	}

	Transform Doctor { get { return _bubble._doctor.transform; } }
	Sprite DoctorSprite { get { return _bubble._doctor.GetComponent<EasySprite>().sprite; } }
	Sprite Part(string name) { return _bubble.transform.Find(name).GetComponent<EasySprite>().sprite; }

	[Fact]
	public void ThreeLaserHitsBurstTheBubbleAndTheDoctorEscapes()
	{
		GameObject laser = Build.Object("Laser", new Vector3(-3f, 0f, 0f));
		LaserReceiver receiver = laser.AddComponent<LaserReceiver>();
		GameObject beam = Build.Object("Beam", Vector3.zero, "LaserBeam", laser.transform);
		beam.AddComponent<Collider>();
		Host.Step(0.05f);
		_bubble.rigidbody.velocity = new Vector3(1f, 0f, 0f);
		// PlayerPrefs is a static in-memory store that keeps values across tests, so the counter
		// is read first and later expected to be exactly one higher.
		float beaten = PlayerPrefs.GetFloat("grp.beatDrBubbleOnce", 0f);
		Build.Touch(_bubble, beam);
		Assert.Equal(1, receiver.hits);
		Assert.Equal("hurt", DoctorSprite.animation);
		Assert.Equal("drBubble_hurt1", _bubble._doctor.GetComponent<PlaysSoundsAdvanced>()._audioSource.clip.name);
		// The bubble moves at +1 in x, away from the laser at x -3, and is expected to leave the
		// first hit moving at -1.
		Assert.Equal(new Vector3(-1f, 0f, 0f), _bubble.rigidbody.velocity);
		// The event carries the laser's position, not the bubble's, and False because the bubble
		// survives the first hit.
		Assert.Equal(new[] { "(-3.00, 0.00, 0.00) False" }, _hurts);
		Host.Step(0.05f);
		// Expects the camera not to be at (0,0,-10) one frame after the hit.
		Assert.NotEqual(new Vector3(0f, 0f, -10f), _camera.transform.position);
		Build.Touch(_bubble, beam);
		Build.Touch(_bubble, beam);
		// The third hit is the first whose died flag is True. It also hides the whole-bubble
		// sprite and shows the burst one playing burst.
		Assert.Equal("(-3.00, 0.00, 0.00) True", _hurts[2]);
		Assert.True(Part("WholeBubble").hidden);
		Assert.False(Part("BurstBubble").hidden);
		Assert.Equal("burst", Part("BurstBubble").animation);
		// Expects all six children, "SmearParticleSystem 0" to "SmearParticleSystem 5", under the
		// child named SmearParticleSystem to be active.
		for (int i = 0; i < 6; i++)
		{
			Assert.True(_bubble.transform.Find("SmearParticleSystem").Find("SmearParticleSystem " + i).gameObject.active);
		}
		Assert.Equal("outro", DoctorSprite.animation);
		Assert.False(Doctor.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("drBubble_death1", _bubble._doctor.GetComponent<PlaysSoundsAdvanced>()._audioSource.clip.name);
		// A fourth touch after the burst is expected to raise no hurt event.
		Build.Touch(_bubble, beam);
		Assert.Equal(3, _hurts.Count);
		Assert.Equal(beaten + 1f, PlayerPrefs.GetFloat("grp.beatDrBubbleOnce", 0f));
		// Gravity is turned to -x and enabled on the burst bubble, to check that neither the
		// bubble nor the doctor follows it.
		Physics.gravity = new Vector3(-9.81f, 0f, 0f);
		_bubble._isAffectedByGravity = true;
		float height = Doctor.localPosition.y;
		Vector3 velocity = _bubble.rigidbody.velocity;
		// After 1.1 s the burst sprite is hidden, but the doctor has not moved in local y. By 2.6
		// s he has climbed more than 0.5.
		Build.Run(1.1f);
		Assert.True(Part("BurstBubble").hidden);
		Assert.Equal(height, Doctor.localPosition.y);
		Build.Run(1.5f);
		Assert.True(Doctor.localPosition.y > height + 0.5f);
		// The bubble's velocity is unchanged under the new gravity, and the doctor stays upright.
		Assert.Equal(velocity, _bubble.rigidbody.velocity);
		Assert.Equal(0f, Doctor.rotation.eulerAngles.z);
	}

	[Fact]
	public void NearWallPushesTheBubbleAwayOnceASecond()
	{
		// The near wall at x 1.9 is close to the scale-2 bubble at the origin. The far wall at x
		// -3 is expected to cause no push.
		Build.Object("Wall", new Vector3(1.9f, 0f, 0f)).AddComponent<Collider>();
		Build.Object("Far wall", new Vector3(-3f, 0f, 0f)).AddComponent<Collider>();
		// No push is expected before 0.95 s. The first comes by 1.05 s, adds -1 in x away from the
		// near wall, and plays the bubble's sound.
		Build.Run(0.95f);
		Assert.Equal(Vector3.zero, _bubble.rigidbody.velocity);
		Build.Run(0.1f);
		Assert.Equal(new Vector3(-1f, 0f, 0f), _bubble.rigidbody.velocity);
		Assert.True(_bubble.GetComponent<AudioSource>().isPlaying);
		// The next push lands between 1.95 and 2.05 s and adds to the velocity rather than
		// replacing it, so -1 becomes -2.
		Build.Run(0.9f);
		Assert.Equal(new Vector3(-1f, 0f, 0f), _bubble.rigidbody.velocity);
		Build.Run(0.1f);
		Assert.Equal(new Vector3(-2f, 0f, 0f), _bubble.rigidbody.velocity);
	}

	[Fact]
	public void GravityPullsTheBubbleAndTheDoctorSettlesUprightThenHovers()
	{
		// One frame runs under default gravity before the pull is turned to -x, so only the
		// following step is measured.
		Host.Step(0.02f);
		Physics.gravity = new Vector3(-9.81f, 0f, 0f);
		_bubble._isAffectedByGravity = true;
		Host.Step(0.02f);
		// The expected x velocity after one 0.02 s step is -9.82 × 0.02 × 9.81 ≈ -1.927, checked
		// to 3 decimals.
		Assert.Equal(-9.82f * 0.02f * 9.81f, _bubble.rigidbody.velocity.x, 3);
		Build.Run(0.2f, 0.02f);
		// The doctor's local position is taken 0.2 s later and must not change over the next 0.3 s
		// while he turns.
		Vector3 held = Doctor.localPosition;
		Build.Run(0.3f, 0.02f);
		// Turning below 0 reads just under 360, since Quaternion.Euler wraps angles into 0 to 360:
		// for example, -30 reads as 330.
		Assert.InRange(Doctor.rotation.eulerAngles.z, 300f, 359.9f);
		Assert.Equal(held, Doctor.localPosition);
		Build.Run(8f, 0.25f);
		// After 8 s in 0.25 s frames the doctor is expected at 270. He should then move in local x
		// only, with y held at 0.
		Assert.Equal(270f, Doctor.rotation.eulerAngles.z, 2);
		Build.Run(0.5f, 0.25f);
		Assert.NotEqual(0f, Doctor.localPosition.x);
		Assert.Equal(0f, Doctor.localPosition.y);
	}

	[Fact]
	public void DoctorHoversAlongGravityAndLaughsNowAndThen()
	{
		// This bubble is built with false as the third argument, and its doctor is expected never
		// to play laugh, unlike the first bubble's.
		Bubble quiet = Build.Bubble(new Vector3(10f, 0f, 0f), 1f, false);
		bool laughed = false, quietLaughed = false;
		float lowest = 0f, highest = 0f;
		// 600 frames of 0.05 s cover 30 s. Under default gravity the doctor must stay at local x
		// 0, and his y must span exactly -0.1 to 0.1 at 3 decimals.
		for (int i = 0; i < 600; i++)
		{
			Host.Step(0.05f);
			// A laugh counts only when the sprite plays laugh and the sound clip's name starts
			// with drBubble_laugh.
			laughed |= DoctorSprite.animation == "laugh" && _bubble._doctor.GetComponent<PlaysSoundsAdvanced>()._audioSource.clip.name.StartsWith("drBubble_laugh");
			quietLaughed |= quiet._doctor.GetComponent<EasySprite>().sprite.animation == "laugh";
			Assert.Equal(0f, Doctor.localPosition.x);
			lowest = System.Math.Min(lowest, Doctor.localPosition.y);
			highest = System.Math.Max(highest, Doctor.localPosition.y);
		}
		Assert.True(laughed);
		Assert.False(quietLaughed);
		Assert.Equal(-0.1f, lowest, 3);
		Assert.Equal(0.1f, highest, 3);
	}

	[Fact]
	public void TreasureTouchingTheBubbleIsDestroyed()
	{
		Treasure treasure = Build.Treasure(Vector3.zero);
		// One frame runs before the touch. The check waits one more frame because the stub's
		// Destroy takes effect at the end of a frame.
		Host.Step(0.05f);
		Build.Touch(_bubble, treasure.gameObject);
		Host.Step(0.05f);
		Assert.False(treasure);
		// Touching treasure must raise no hurt event.
		Assert.Empty(_hurts);
	}

	[Fact]
	public void ScaleIsSavedAndRestored()
	{
		Bubble other = Build.Bubble(new Vector3(10f, 0f, 0f), 1f);
		Host.Step(0.05f);
		// The scale-2 bubble saves as scale='2'. Loading that into the scale-1 bubble sets x and y
		// to 2 and leaves z at 1.
		string saved = _bubble.getOtherAttributes();
		Assert.Equal("scale='2'", saved);
		other.setOtherAttributes(saved);
		Assert.Equal(new Vector3(2f, 2f, 1f), other.transform.localScale);
	}
}
