using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Expandaball;
using Xunit;

public class PlayJobTests
{
	const string L1 = "First Roll(Clone)", L2 = "Portal Hop(Clone)", L3 = "Big Push(Clone)";

	/// <summary>Main menu, the Demo collection, then level n of it through the keyboard (level 2 has a start splash).</summary>
	static string[] Play(int n)
	{
		var c = new List<string> { "frames 60", "click UI/MainMenu/Play", "frames 30", "click UI/LevelGroupMenu/MainButton", "frames 30" };
		for (int i = 1; i < n; i++) c.AddRange(new[] { "key RightArrow", "frames 1", "release RightArrow", "frames 30" });
		c.AddRange(new[] { "key Return", "frames 1", "release Return", "frames 5" });
		if (n == 2) c.AddRange(new[] { "click UI/SplashMenu/Close", "frames 1" });
		return c.ToArray();
	}

	static Player PlayerOf(string level) { return Session.Get<Player>(level + "/Player"); }

	[Fact]
	public void PlayRollsScalesBrakesFollowsAndEnds()
	{
		Session s = new Session(Play(3));
		Player p = PlayerOf(L3);
		Transform cam = Session.Find(L3 + "/Camera").transform;

		// Idle: no input, the camera stays and the timer waits.
		s.Do("frames 60");
		Assert.Equal(new Vector3(0, 0, -10), cam.position);
		Assert.Equal(10f, cam.camera.orthographicSize);
		Assert.Equal(0f, LevelTimer.Instance.Elapsed);

		string sounds = s.Do("joystick", "key RightArrow", "frames 40", "sounds");
		Assert.True(p.rigidbody.angularVelocity.z < -3);	// rolls right: clockwise
		Assert.True(p.firstMoveDone && LevelTimer.Instance.Elapsed > 0.6f);
		Assert.Contains("SFXManager(Clone): rollLoop", sounds);

		s.Do("release RightArrow", "key W", "frames 90");
		Assert.Equal(2f, p.Scale);	// maxScale
		s.Do("release W", "key S", "frames 120", "release S", "frames 1");
		Assert.Equal(0.5f, p.Scale);	// minScale

		// Brake: the tilt scheme's left-half touch.
		Assert.True(p.rigidbody.angularVelocity.z < -3);
		s.Do("gui TiltControlScheme", "frames 1", "touch 0 100 300 Began", "frames 60", "touch 0 100 300 Ended", "gui StandardControlScheme", "frames 1");
		Assert.True(Mathf.Abs(p.rigidbody.angularVelocity.z) < 0.1f);

		// Focused on the player (size 10 * 0.8 * scale), then following a fast player closely.
		Assert.Equal(4f, cam.camera.orthographicSize, 1);
		s.Do("enter " + L3 + "/Force Area " + L3 + "/Player", "frames 120");
		float lag = p.transform.position.y - cam.position.y;
		Assert.True(p.rigidbody.velocity.y > 13 && lag > 1 && lag < 5, "lag " + lag);	// damping 1 would lag ~12

		// Reaching the End, after a restart so the camera idles at its start.
		s.Do("key R", "frames 1", "release R", "frames 1");
		p = PlayerOf(L3);
		cam = Session.Find(L3 + "/Camera").transform;
		sounds = s.Do("enter " + L3 + "/End " + L3 + "/Player", "frames 1", "sounds");
		Assert.True(p.ended && !p.enabled && p.rigidbody.isKinematic);
		Assert.Equal(new Vector3(20, 0, 0), p.transform.position);
		Assert.NotEqual(new Vector3(0, 0, -10), cam.position);	// shaking
		Assert.Contains("TempAudio: End", sounds);
		Assert.True(Session.Get<ParticleSystem>(L3 + "/End/Particles").isPlaying);
		Assert.False(Session.Find("UI/InGameButtons").activeSelf);
		s.Do("frames 30");
		Assert.Equal(new Vector3(0, 0, -10), cam.position);	// the shake is over
		s.Do("frames 180");	// 3.5 s after the End
		Assert.False(Session.Find("UI/InGameCompletedMenu").activeSelf);
		s.Do("frames 40");
		Assert.True(Session.Find("UI/InGameCompletedMenu").activeSelf);
		Assert.True(LevelManager.Instance.CurrentLevel.Completed);
	}

	[Fact]
	public void CloudNetAndSpikes()
	{
		Session s = new Session(Play(1));
		Transform cloud = Session.Find(L1 + "/Cloud").transform;
		PlayerOf(L1).transform.position = Session.Find(L1 + "/End").transform.position;	// nothing rolls there here
		s.Do("frames 1");
		Assert.Equal(-385f, cloud.position.x);
		s.Do("frames 300");	// the camera idles, focuses, then follows the player
		Assert.Equal(215f, cloud.position.x);

		Player old = PlayerOf(L1);
		s.Do("enter " + L1 + "/Vangnet " + L1 + "/Player", "frames 1");
		Assert.True(old.Died);
		Assert.True(old == null);	// the level was loaded again
		Assert.False(PlayerOf(L1).Died);

		s.Do("enter " + L1 + "/Spike/Spike 1 " + L1 + "/Player", "frames 5");
		Assert.Null(Session.Find(L1));	// the scene was reloaded: back at the main menu
		Assert.True(Session.Find("UI/MainMenu").activeInHierarchy);
	}

	[Fact]
	public void PortalsThenForceAreaPlatformMotorSizeLimitAndIgnorePair()
	{
		Session s = new Session(Play(2));
		Player p = PlayerOf(L2);
		s.Do("frames 40");
		Assert.Equal(1.25f, Session.Find(L2 + "/Portal A/Flash").transform.localScale.x, 3);	// 5 away
		Assert.Equal(0.5f, Session.Find(L2 + "/Portal C/Flash").transform.localScale.x, 3);	// 17 away

		// The stand-in has no ground contacts, so the ball is given its speed here.
		p.rigidbody.velocity = new Vector3(2, 0, 0);
		string sounds = s.Do("enter " + L2 + "/Portal A " + L2 + "/Player", "exit " + L2 + "/Portal A " + L2 + "/Player",
			"exit " + L2 + "/Portal B " + L2 + "/Player", "frames 1", "sounds");
		Assert.Equal(new Vector3(12, 0, 0), p.transform.position);	// at B, which is turned 90 degrees
		Assert.Equal(0f, p.rigidbody.velocity.x, 3);
		Assert.Equal(2f, p.rigidbody.velocity.y, 3);
		Assert.Contains("TempAudio: Portal", sounds);
		Assert.Equal(50, Session.Get<ParticleSystem>(L2 + "/Portal A/Burst").emitted);
		s.Do("exit " + L2 + "/Portal C " + L2 + "/Player");
		Assert.Equal(-2f, p.rigidbody.velocity.y, 3);	// reflected
		// So is the body of a collider on the player's child, once the portal's inactive time is over.
		new GameObject("Part").AddComponent<SphereCollider>().transform.parent = p.transform;
		s.Do("frames 40", "exit " + L2 + "/Portal C " + L2 + "/Player/Part");
		Assert.Equal(2f, p.rigidbody.velocity.y, 3);

		// Completed, then Next: Big Push.
		s.Do("enter " + L2 + "/End " + L2 + "/Player", "frames 245", "click UI/InGameCompletedMenu/MainButton", "frames 1");
		p = PlayerOf(L3);
		Transform platform = Session.Find(L3 + "/Platform").transform, motor = Session.Find(L3 + "/Motor").transform;
		float angle = motor.localEulerAngles.z;
		sounds = s.Do("enter " + L3 + "/Force Area " + L3 + "/Player", "frames 90", "sounds");
		Assert.Equal(angle + 45 * 1.5f, motor.localEulerAngles.z, 0);
		Assert.Contains("SFXManager(Clone): Rotor", sounds);
		Assert.Contains("SFXManager(Clone): Elevator", sounds);
		Assert.InRange(platform.position.y, 0.5f, 5.5f);
		Assert.InRange(p.rigidbody.velocity.y, 14f, 14.5f);	// pushed up to the top speed
		sounds = s.Do("frames 60", "sounds");
		Assert.Equal(6f, platform.position.y, 2);
		Assert.DoesNotContain("Elevator", sounds);
		Assert.InRange(p.rigidbody.velocity.y, 14f, 14.5f);

		// Emitters fit the 4 x 6 area: lifetime = height / (speed 2 + random 2 / 2).
		ParticleEmitter emitter = Session.Get<ParticleEmitter>(L3 + "/Force Area/Emitter 1");
		Assert.Equal(2f, emitter.minEnergy, 3);
		Assert.Equal(0.1f / 6, emitter.transform.localScale.z, 4);
		float size = emitter.minSize;

		s.Do("enter " + L3 + "/Size Limit " + L3 + "/Player", "joystick", "key W", "frames 30");
		Assert.Equal(0.8f, p.Scale, 3);	// shrunk to the zone's cap, grow input or not
		Assert.NotEqual(size, emitter.minSize);	// emitters follow the player's scale
		s.Do("exit " + L3 + "/Size Limit " + L3 + "/Player", "frames 30");
		Assert.True(p.Scale > 1.1f);

		// The ghost wall, made deadly, still never touches the player.
		Session.Find(L3 + "/Ghost Wall").AddComponent<Vangnet>();
		s.Do("collide " + L3 + "/Ghost Wall " + L3 + "/Player");
		Assert.False(p.Died);

		// The restarted copy's motor sounds once the old copy has gone.
		Assert.Contains("SFXManager(Clone): Rotor", s.Do("key R", "frames 1", "release R", "frames 2", "sounds"));

		// So does the copy loaded from the list between frames, once its preview has gone.
		s = new Session(Play(1)[..5]);
		Assert.Contains("SFXManager(Clone): Rotor", s.Do("send UI/LevelSelectMenu OnNext", "frames 30", "send UI/LevelSelectMenu OnNext",
			"frames 30", "send UI/LevelSelectMenu OnConfirm", "frames 5", "sounds"));
	}

	[Fact]
	public void JoystickKeyboardOrTouchButtonsDriveThePlayer()
	{
		Session s = new Session("joystick");
		s.Do(Play(1));
		Assert.False(Session.Find("UI/InGameButtons/Pause").activeSelf);	// no touch: buttons hidden
		Player p = PlayerOf(L1);
		Assert.IsType<StandardControlScheme>(iO.InputManager.Instance.ActiveControlScheme);
		s.Do("key A", "frames 20", "release A");
		Assert.True(p.rigidbody.angularVelocity.z > 1);	// A rolls left

		// Touch: the preferred scheme's buttons; the mouse hits the right one below and beside its picture.
		string drawn = s.Do("nojoystick", "frames 2", "drawn");
		Assert.IsType<TouchButtons>(iO.InputManager.Instance.ActiveControlScheme);
		Assert.Contains("texture arrow_right 172.8 633.6 64 64", drawn);
		s.Do("mouse 400 760 down", "frames 40");
		Assert.True(p.rigidbody.angularVelocity.z < -1);
		s.Do("mouse 400 760 up", "frames 1", "mouse 5 300 down", "frames 1");
		Assert.Equal(-1f, iO.InputManager.Instance.ActiveControlScheme.GetTorqueAxis());	// left, above its picture
	}

	[Fact]
	public void ControlsMenuKeepsTheChosenSchemeAndThePanelSwitches()
	{
		Session s = new Session("frames 60", "click UI/MainMenu/Controls", "frames 2");
		Assert.NotNull(Session.Find("Controls Level(Clone)/Player"));
		Assert.Contains("texture help_TouchButtons 0 0 1024 768", s.Do("drawn"));
		GameObject[] items = Session.Find("UI/ControlsSelectionMenu").GetComponentsInChildren<UIButton>()
			.Select(b => b.gameObject).Where(g => g.name == "Item(Clone)").ToArray();
		Assert.Equal(4, items.Length);

		UICamera.Click(items[2]);
		Assert.Contains("controls-preferred = 2", s.Do("prefs"));
		Assert.Contains("texture help_TiltControlScheme", s.Do("frames 1", "drawn"));

		s.Restart("frames 60");
		Assert.Equal(2, iO.InputManager.Instance.PreferredControlScheme);
		Assert.IsType<TiltControlScheme>(iO.InputManager.Instance.ActiveControlScheme);
		s.Do("click UI/MainMenu/Controls", "frames 2", "send UI/ControlsSelectionMenu Forward");
		Assert.Equal(3, iO.InputManager.Instance.PreferredControlScheme);	// one on from the stored scheme
		s.Do("gui SwipeControls", "frames 1");
		Assert.IsType<SwipeControls>(iO.InputManager.Instance.ActiveControlScheme);
	}

	[Fact]
	public void ShapeBuildsCurvedMeshResetsAndKeepsMeshOnBadPath()
	{
		Session s = new Session(Play(1));
		Shape shape = Session.Get<Shape>(L1 + "/Shape");
		s.Do("send " + L1 + "/Shape UpdateMesh");
		Mesh mesh = shape.GetComponent<MeshFilter>().sharedMesh;
		// Five points; the two segments at the curved one get ten points each.
		Assert.Equal(25, mesh.vertices.Length);
		Assert.Equal(23 * 3, mesh.triangles.Length);
		Assert.Same(mesh, shape.GetComponent<MeshCollider>().sharedMesh);

		s.Do("send " + L1 + "/Shape Reset");
		mesh = shape.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new[] { new Vector3(1, 1), new Vector3(-1, 1), new Vector3(-1, -1), new Vector3(1, -1) }, mesh.vertices);
		Assert.Equal(6, mesh.triangles.Length);

		shape.path = new Path(new[] { new Vector3(1, -1), new Vector3(-1, -1), new Vector3(-1, 1) });	// clockwise
		string log = s.Do("send " + L1 + "/Shape UpdateMesh");
		Assert.Contains("Misformed Polygon!", log);
		Assert.Same(mesh, shape.GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(mesh, shape.GetComponent<MeshCollider>().sharedMesh);
	}

	// ---- Rules ----

	static float Area(Vector2 a, Vector2 b, Vector2 c) { return ((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2; }

	[Fact]
	public void EarClippingTriangulatesConcaveAndRejectsClockwise()
	{
		// A counter-clockwise "M": two reflex notches, area 4 * 4 - 2 * (1 * 3 / 2) = 13.
		Vector2[] m = { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 4), new Vector2(3, 4), new Vector2(2, 1), new Vector2(1, 4), new Vector2(0, 4) };
		Vector2[] verts;
		int[] tris;
		Polygon.EarClipping(new Polygon(m), out verts, out tris);
		Assert.Equal((m.Length - 2) * 3, tris.Length);
		float total = 0;
		for (int i = 0; i < tris.Length; i += 3)
		{
			float a = Area(verts[tris[i]], verts[tris[i + 1]], verts[tris[i + 2]]);
			Assert.True(a < 0);	// every triangle wound the same way (next, ear, previous)
			total -= a;
		}
		Assert.Equal(13f, total, 3);	// no triangle outside the notches, none overlapping

		Assert.Throws<ArgumentOutOfRangeException>(() => Polygon.EarClipping(new Polygon(m.Reverse()), out verts, out tris));
	}

	[Fact]
	public void SwipeDeadZoneReversalAndUpwardScale()
	{
		Session s = new Session("frames 60", "gui SwipeControls", "frames 1");
		SwipeControls swipe = Session.Get<SwipeControls>("InputManager");
		// Full axis at 240 pixels (3 inches at 160 dpi, halved).
		s.Do("touch 0 500 400 Began", "frames 1", "touch 0 530 400 Moved 30 0", "frames 1");
		Assert.Equal(0f, swipe.GetTorqueAxis());	// 0.125: inside the dead zone
		s.Do("touch 0 620 400 Moved 90 0", "frames 1");
		Assert.Equal(0.5f, swipe.GetTorqueAxis(), 3);
		s.Do("touch 0 560 400 Moved -60 0", "frames 1");
		Assert.Equal(0f, swipe.GetTorqueAxis());	// reversed: starts again from here
		s.Do("touch 0 500 400 Moved -60 0", "frames 1");
		Assert.Equal(-0.25f, swipe.GetTorqueAxis(), 3);
		s.Do("touch 0 500 520 Moved 0 3", "frames 1");	// up the screen, slowly
		Assert.Equal(0.5f, swipe.GetScaleAxis(), 3);
		s.Do("touch 0 500 520 Ended", "frames 1");
		Assert.Equal(0f, swipe.GetScaleAxis());
	}

	[Fact]
	public void TiltMapsKeptOrientationsAndTouchHalvesBrakeOrScale()
	{
		Session s = new Session("frames 60", "gui TiltControlScheme", "tilt 0 -0.5 -0.8", "frames 1");
		TiltControlScheme tilt = Session.Get<TiltControlScheme>("InputManager");
		Assert.Equal(0f, tilt.GetTorqueAxis());	// unknown orientation: no mapping
		s.Do("orientation LandscapeLeft", "frames 1");
		Assert.Equal(2.5f, tilt.GetTorqueAxis(), 3);	// -y * sensitivity 5
		s.Do("orientation Portrait", "tilt 0 0.5 -0.8", "frames 1");
		Assert.Equal(-2.5f, tilt.GetTorqueAxis(), 3);	// portrait keeps the landscape mapping
		s.Do("tilt 0 -0.03 -1", "frames 1");
		Assert.Equal(0f, tilt.GetTorqueAxis());	// 0.15: dead zone

		s.Do("tilt 0 0.5 -0.8", "touch 0 100 600 Began", "frames 1");
		Assert.Equal(1f, tilt.GetBrakeAxis());
		Assert.Equal(0f, tilt.GetTorqueAxis());	// braking holds the tilt
		s.Do("touch 0 100 600 Ended", "frames 1", "touch 1 900 600 Began", "frames 1");
		Assert.Equal(0f, tilt.GetBrakeAxis());
		Assert.Equal(1f, tilt.GetScaleAxis());	// right half, top
		s.Do("touch 1 900 100 Moved", "frames 1");
		Assert.Equal(-1f, tilt.GetScaleAxis());	// right half, bottom
	}

	[Fact]
	public void SylanoTurnButtonsTurnAloneAndBrakeTogetherAndTopAndBottomScale()
	{
		// The bottom row: left at x 10-110, right at 120-220, top at 230-330, bottom at 340-440, 10-110 pixels above the bottom.
		Session s = new Session("frames 60", "gui SylanoControls2", "frames 1", "touch 0 50 50 Began", "frames 1");
		SylanoControls2 sylano = Session.Get<SylanoControls2>("InputManager");
		Assert.Equal(-1f, sylano.GetTorqueAxis());
		s.Do("touch 1 170 50 Began", "frames 1");
		Assert.Equal(0f, sylano.GetTorqueAxis());
		Assert.Equal(1f, sylano.GetBrakeAxis());
		s.Do("touch 0 50 50 Ended", "frames 1");
		Assert.Equal(1f, sylano.GetTorqueAxis());
		Assert.Equal(0f, sylano.GetBrakeAxis());

		string drawn = s.Do("touch 1 170 50 Ended", "touch 2 280 50 Began", "frames 1", "drawn");
		Assert.Equal(1f, sylano.GetScaleAxis());
		Assert.Contains("box 230 658 100 100 button_grow", drawn);
		Assert.Contains("box 340 658 100 100 button_shrink", drawn);
		s.Do("touch 2 280 50 Ended", "touch 3 390 50 Began", "frames 1");
		Assert.Equal(-1f, sylano.GetScaleAxis());
	}
}
