/*
 * Plays whole levels by handing step scripts, one command per line, to Play.Do, then asserts on
 * the scene objects, labels, recorded GUI draws, blitted materials, prefs and saved mission state
 * the game leaves behind. Every test starts from one of three starters: Contract opens a hand-made
 * menu contract by number after unlocking vehicles in PlayerPrefs, Saved rewrites the first saved
 * mission's steps and scene before opening it, and Crane finishes the excavator step of contract 3
 * so the crane step is live. Later Do calls on the same Play continue the same level, so their
 * order is the level's timeline and the asserts between them check each stage.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

/// <summary>
/// The level jobs (5-13, 21-23) played from the menu's hand-made contracts, then the rules the steps rest on.
/// </summary>
public class LevelTests {
	/// <summary>
	/// Taps and lifts a finger near the top-left of the default 1280x720 screen; Job09 expects the
	/// UnlockFromGround control to be drawn afterwards and the accelerate button to be gone.
	/// </summary>
	const string Lock = "touch 95 625\nrelease";
	/// <summary>
	/// Enters and leaves the shovel-on-pile contact with no wait in between;
	/// DirtMountain_DropsStepsAskedWhileItMoves expects several of these in one moment to lower the
	/// pile only once.
	/// </summary>
	const string Scoop = "trigger Shovel DirtMountain\nleave Shovel DirtMountain";
	/// <summary>
	/// Finger 0 holds the drive button near the bottom-right while finger 1 touches the left half;
	/// the tests then expect a speed of 10 and FreeLookCam.x of -1, so panning does not stop
	/// driving. Finger 1 has to be lifted separately with "release 1".
	/// </summary>
	const string DriveWhilePanning = "touch 1175 85\ntouch 300 400 1\nwait 0.1";
	/// <summary>
	/// Rolls both street pieces of contract 2, which completes the steamroller step (Job08 shows
	/// "1/2" after the first).
	/// </summary>
	const string Streets = "trigger StreetPiece(Clone)#1 Roller\ntrigger StreetPiece(Clone)#2 Roller\nwait 0.1";
	/// <summary>
	/// Drops three different boxes into the area, matching its MaterialObjective of 3 from Job05;
	/// the wait lets the game react to the last one.
	/// </summary>
	const string Boxes = "trigger DropArea(Clone) Box(Clone)#1\ntrigger DropArea(Clone) Box(Clone)#2\ntrigger DropArea(Clone) Box(Clone)#3\nwait 0.1";

	/// <summary>
	/// Each named vehicle is unlocked by setting its "Vehicle" key to 1 before the first Do runs,
	/// then the script waits 3.1 s, clicks the number-th Mission(Clone) button and Play.
	/// Contract(1) unlocks nothing.
	/// </summary>
	static Play Contract(int number, params string[] vehicles) {
		Play play = new Play("");
		foreach (string vehicle in vehicles) {
			PlayerPrefs.SetInt("Vehicle" + vehicle, 1);
		}
		return play.Do("wait 3.1\nclick Mission(Clone)#" + number + "\nclick Play\nwait 0.1");
	}

	/// <summary>
	/// Contract 3 starts with the excavator: the shovel scoops for 1.5 s, the finger is lifted and
	/// 100 FallingDirt particles reach the container, the amount Job09 shows completes Steps[0],
	/// leaving the crane step active.
	/// </summary>
	static Play Crane() {
		return Contract(3, "EXCAVATOR", "CRANE").Do(Lock + "\ntrigger Shovel DirtMountain\ntouch 995 265\nwait 1.5\nleave Shovel DirtMountain"
			+ "\nwait 0.5\nrelease\nparticles Container(Clone) FallingDirt 100\nwait 0.1");
	}

	/// <summary>Plays the first saved contract, given these steps, in the given scene.</summary>
	static Play Saved(string scene, params Step[] steps) {
		// A throwaway Play only supplies Folder; mission0 is loaded, its steps and scene replaced
		// and written back before the second Play opens that folder, so the first Mission(Clone)
		// button plays the edited mission.
		string folder = new Play().Folder;
		MissionDTO dto = Serializer.LoadSerializableObjectFromFile<MissionDTO>(folder + "/mission0");
		dto.Steps = steps;
		dto.SceneName = scene;
		Serializer.SaveSerializableObjectToFile(dto, folder + "/mission0");
		Play play = new Play("", folder);
		// Vehicles repeated across steps just set the same key again.
		foreach (Step step in steps) {
			PlayerPrefs.SetInt("Vehicle" + step.TypeVehicle, 1);
		}
		return play.Do("wait 3.1\nclick Mission(Clone)#1\nclick Play\nwait 0.1");
	}

	/// <summary>Holds a touch ("X Y\nwait S") and returns the part's local angles in -180..180.</summary>
	static Vector3 Hold(Play play, string touch, string part) {
		// The finger is not lifted here, so consecutive Hold calls in one test keep a touch down
		// and only change where it is.
		play.Do("touch " + touch);
		Vector3 a = Play.Find(part).transform.localEulerAngles;
		return new Vector3(Signed(a.x), Signed(a.y), Signed(a.z));
	}

	/// <summary>
	/// Folds an Euler angle from 0..360 into -180..180: 345 becomes -15, while 180 and anything
	/// below stay unchanged.
	/// </summary>
	static float Signed(float angle) {
		return angle > 180 ? angle - 360 : angle;
	}

	/// <summary>
	/// Passes when the two points are less than 0.001 apart; the message prints both.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 0.001f, expected + " != " + actual);
	}

	/// <summary>
	/// The objective counter, read as "done/needed" such as "0/3".
	/// </summary>
	static string Label() {
		return Play.Text("ObjectiveLabel");
	}

	[Fact]
	public void Job05_LevelPlacesAreasSpawnsTheLoaderAndStartsTheCountdown() {
		Play play = Contract(1);
		GameObject area = Play.Find("DropArea(Clone)");
		Transform slots = Play.Find("MoreBoxesAreas").transform, holder = Play.Find("Box(Clone)#1").transform.parent, grass = Play.Find("GrassGrid").transform;
		// The drop area must sit exactly on one of the MoreBoxesAreas slots.
		Assert.Contains(Enumerable.Range(0, slots.childCount), i => (slots.GetChild(i).position - area.transform.position).magnitude < 0.001f);
		Assert.Equal(3, area.GetComponent<ActionArea>().MaterialObjective);
		// The boxes' holder must sit exactly on one of the GrassGrid cells.
		Assert.Contains(Enumerable.Range(0, grass.childCount), i => (grass.GetChild(i).position - holder.position).magnitude < 0.001f);
		for (int i = 1; i <= 3; i++) {
			// Boxes 1 to 3 are expected at x offsets 1.5*(i-3) from the holder: -3, -1.5 and 0.
			Near(holder.position + new Vector3(1.5f * (i - 3), 0, 0), Play.Find("Box(Clone)#" + i).transform.position);
		}
		// Only three boxes are spawned for an objective of 3.
		Assert.False(Play.Shown("Box(Clone)#4"));
		Assert.True(Play.Shown("Cameras"));
		Assert.Same(Play.Find("Loader(Clone)").transform, Play.Get<FreeLookCam>("Cameras").Target);
		Assert.Equal("01:59", Play.Text("Countdown"));
		Assert.Equal("0/3", Label());
		Assert.Equal("IconLOADER", Play.Get<UI2DSprite>("ObjectiveIcon").sprite2D.name);
		play.Do("wait 2");
		Assert.Equal("01:57", Play.Text("Countdown"));
	}

	[Fact]
	public void Job06_LoaderDrivesLiftsAndCountsBoxes() {
		Play play = Contract(1).Do("touch 1175 85\nwait 0.5");
		Transform loader = Play.Find("Loader(Clone)").transform, lift = Play.Find("Lift").transform;
		// After 0.5 s on the drive button the loader is expected between z -1.8 and -1.7 with a z
		// velocity of 10 to three decimals.
		Assert.InRange(loader.position.z, -1.8f, -1.7f);
		Assert.Equal(10, loader.GetComponent<Rigidbody>().velocity.z, 3);
		// A tilt of 0.5 held for 0.5 s is expected to turn the loader about 7 to 8 degrees.
		play.Do("tilt 0.5\nwait 0.5\ntilt 0");
		Assert.InRange(loader.eulerAngles.y, 7, 8);
		float z = loader.position.z;
		// The button at 995,85 is expected to move the loader back by more than 1 in 0.2 s.
		play.Do("touch 995 85\nwait 0.2");
		Assert.True(loader.position.z < z - 1);
		play.Do("release\ntouch 95 265\nwait 1");
		Assert.Contains("Audio: HydraulicsOn", play.Log);
		Near(new Vector3(0, 2.13f, -1.558f), lift.localPosition);
		play.Do("touch 95 85\nwait 1");
		Near(new Vector3(0, 0.5f, -1.68f), lift.localPosition);
		// No wait follows the trigger, so the label is checked in the same moment the box lands.
		play.Do("release\ntrigger DropArea(Clone) Box(Clone)#1");
		Assert.Equal("1/3", Label());
		play.Do("wait 0.1\n" + DriveWhilePanning);
		Assert.Equal(10, loader.GetComponent<Rigidbody>().velocity.magnitude, 3);
		// The second finger touches at x 300, left of the 640 centre, and gives x -1; lifting it
		// alone resets x to 0.
		Assert.Equal(-1, Play.Get<FreeLookCam>("Cameras").x);
		play.Do("release 1\nwait 0.1");
		Assert.Equal(0, Play.Get<FreeLookCam>("Cameras").x);
	}

	[Fact]
	public void Job07_MixerTurnsItsDrumAndPoursCement() {
		Play play = Contract(2, "STEAMROLLER", "MIXER").Do(Streets);
		Transform drum = Play.Find("Drum").transform;
		// No touch is held, yet the drum's rotation is expected to differ 0.02 s later, so the
		// drum keeps turning without input.
		Quaternion turned = drum.localRotation;
		play.Do("wait 0.02");
		Assert.NotEqual(turned, drum.localRotation);
		play.Do(DriveWhilePanning);
		Assert.Equal(10, Play.Get<Rigidbody>("Mixer(Clone)").velocity.magnitude, 3);
		// Both fingers are lifted before the pour button is held.
		play.Do("release 1\nrelease\nwait 0.1\ntouch 95 265");
		ParticleSystem cement = Play.Get<ParticleSystem>("FallingCement");
		Assert.True(cement.isPlaying);
		Assert.Contains("Audio: CementPourStart", play.Log);
		play.Do("touch 95 85");
		Assert.False(cement.isPlaying);
		// Pouring is restarted before 400 particles reach the fill area, matching the "0/400"
		// target Job11 shows.
		play.Do("touch 95 265\nparticles FillArea(Clone) FallingCement 400");
		Assert.Equal("400/400", Label());
		Assert.True(Play.Shown("WonContainer"));
	}

	[Fact]
	public void Job08_SteamrollerRollsTheStreets() {
		Play play = Contract(2, "STEAMROLLER", "MIXER");
		// Driving for 0.1 s is expected to roll the roller to about 70 degrees around z.
		Assert.InRange(Hold(play, "1175 85\nwait 0.1", "Roller").z, 69, 71);
		play.Do("release\ntrigger StreetPiece(Clone)#1 Roller");
		Assert.Equal("1/2", Label());
		play.Do("trigger StreetPiece(Clone)#2 Roller\nwait 0.02");
		// After the second street piece the steamroller is hidden and the mixer shown within 0.02
		// s.
		Assert.False(Play.Shown("Steamroller(Clone)"));
		Assert.True(Play.Shown("Mixer(Clone)"));
	}

	[Fact]
	public void Job09_ExcavatorDigsAndFillsTheContainer() {
		Play play = Contract(3, "EXCAVATOR", "CRANE").Do(Lock);
		Assert.Contains(GUI.Drawn, d => d.Value.name == "UnlockFromGround");
		Assert.DoesNotContain(GUI.Drawn, d => d.Value.name == "AccelerateButton");
		// Each Hold pair bends a part about 15 degrees one way in 0.5 s, then the opposite button
		// brings it back to within 0.1 of zero.
		Assert.InRange(Hold(play, "275 85\nwait 0.5", "Base").y, 15, 16);
		Assert.InRange(Hold(play, "95 265\nwait 0.5", "Arm1").z, -16, -15);
		Assert.InRange(Hold(play, "275 265\nwait 0.5", "Arm1").z, -0.1f, 0.1f);
		Assert.InRange(Hold(play, "1175 445\nwait 0.5", "Arm2").z, -16, -15);
		Assert.InRange(Hold(play, "1175 265\nwait 0.5", "Arm2").z, -0.1f, 0.1f);
		Assert.InRange(Hold(play, "995 445\nwait 0.5", "Shovel").z, -16, -15);
		Assert.InRange(Hold(play, "995 265\nwait 0.5", "Shovel").z, -0.1f, 0.1f);
		// The shovel is in the pile for 1 s while scooping, then lifted; the pile is expected to
		// drop by about 0.5 and the load to start pouring.
		play.Do("trigger Shovel DirtMountain\ntouch 995 265\nwait 1\nleave Shovel DirtMountain\nwait 1\nrelease");
		Assert.True(Play.Shown("DirtLoad"));
		Assert.InRange(Play.Find("DirtMountain").transform.localPosition.y, -0.51f, -0.45f);
		Assert.True(Play.Get<ParticleSystem>("FallingDirt").isPlaying);
		play.Do("particles Container(Clone) FallingDirt 100");
		Assert.True(GameController.Instance._dto.Steps[0].IsCompleted);
	}

	[Fact]
	public void Job10_CraneTurnsLeansAndDeliversHookedBoxes() {
		Play play = Crane().Do(DriveWhilePanning);
		Assert.Equal(10, Play.Get<Rigidbody>("Crane(Clone)").velocity.magnitude, 3);
		play.Do("release 1\nrelease\nwait 0.1\n" + Lock);
		Assert.InRange(Hold(play, "95 85\nwait 0.5", "Turret").y, -16, -15);
		Assert.InRange(Hold(play, "95 265\nwait 0.5", "Boom").z, -16, -15);
		Assert.InRange(Hold(play, "275 265\nwait 1", "Boom").z, 14.5f, 15.5f);
		play.Do("touch 1175 445\nwait 0.5\nrelease\ntrigger Hook CraneBox(Clone)#1");
		// Extending the arm for 0.5 s is expected to push Stage1 out to about z 3.
		Assert.InRange(Play.Find("Stage1").transform.localPosition.z, 2.9f, 3.1f);
		// Touching a box with the hook joins the box to the hook's rigidbody.
		Assert.Same(Play.Get<Rigidbody>("Hook"), Play.Get<FixedJoint>("CraneBox(Clone)#1").connectedBody);
		play.Do("trigger DropArea(Clone) CraneBox(Clone)#1\ntrigger DropArea(Clone) CraneBox(Clone)#2\nwait 0.1");
		Assert.True(Play.Shown("WonContainer"));
		// Once the level is won no controls are drawn.
		Assert.Empty(GUI.Drawn);
		Assert.Equal(1, PlayerPrefs.GetInt("contract3completed", 0));
		Vector3 turret = Play.Find("Turret").transform.localEulerAngles;
		play.Do("touch 95 85\nwait 0.5");
		// After winning, holding the turret button no longer turns the turret.
		Assert.Equal(turret, Play.Find("Turret").transform.localEulerAngles);
	}

	[Fact]
	public void Job11_StepsMoveOnAndTheLastWinsTheContract() {
		Play play = Contract(2, "STEAMROLLER", "MIXER").Do(Streets + "\nwait 0.5");
		Transform notice = Play.Find("StepNotice").transform;
		// The step notice stays at y 0 at 0.6 s and 1.8 s after the step ends and is at -500 by
		// 2.6 s, so it leaves in that window.
		Assert.Equal(0, notice.localPosition.y);
		Assert.Same(Play.Find("Mixer(Clone)").transform, Play.Get<FreeLookCam>("Cameras").Target);
		Assert.Equal("0/400", Label());
		Assert.Equal("IconMIXER", Play.Get<UI2DSprite>("ObjectiveIcon").sprite2D.name);
		play.Do("wait 1.2");
		Assert.Equal(0, notice.localPosition.y);
		play.Do("wait 0.8");
		Assert.Equal(-500, notice.localPosition.y);
		// A second contract in the same test: all boxes delivered, then 121 s, past the 01:59
		// countdown, must not bring up the lost panel once won.
		Contract(1).Do(Boxes + "\nwait 121");
		Assert.False(Play.Shown("LostPanel"));
		Assert.Equal(new[] { "1500", "5", "1200", "Come back in 1 minutes for the reward" }, new[] { "WonCash", "WonCoin", "WonXP", "WonWait" }.Select(Play.Text));
		Assert.Equal(1, PlayerPrefs.GetInt("contract1completed", 0));
		Assert.True(GameController.Instance._dto.LevelWon && GameController.Instance._dto.Steps[0].IsCompleted);
		Assert.Empty(GUI.Drawn);
		Assert.False(Play.Get<BoxCollider>("Pause").enabled);
	}

	[Fact]
	public void Job12_CountdownRunsOutAndTheLevelCanBePlayedAgain() {
		// Only one box of three is delivered before the countdown runs out.
		Play play = Contract(1).Do("trigger DropArea(Clone) Box(Clone)#1\nwait 121");
		GameObject loader = Play.Find("Loader(Clone)");
		Assert.True(Play.Shown("LostPanel"));
		Assert.Empty(GUI.Drawn);
		play.Do("click PlayAgain\nwait 0.1");
		Assert.Equal("0/3", Label());
		Assert.Equal("01:59", Play.Text("Countdown"));
		Assert.False(Play.Shown("LostPanel"));
		Assert.NotNull(Play.Find("Loader(Clone)"));
		// Playing again is expected to spawn a new loader rather than reuse the old one.
		Assert.NotSame(loader, Play.Find("Loader(Clone)"));
		play.Do("wait 121\nclick LostMenu\nwait 0.1");
		Assert.Equal("Menu", Engine.CurrentScene);
	}

	[Fact]
	public void Job13_PauseFreezesTheLevelUntilResumed() {
		// The short wait after Pause lets the pause take effect before the countdown text is read.
		Play play = Contract(1).Do("click Pause\nwait 0.02");
		string left = Play.Text("Countdown");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Shown("PauseContainer"));
		Assert.False(Play.Get<BoxCollider>("Pause").enabled);
		Assert.Empty(GUI.Drawn);
		play.Do("wait 2");
		// With timeScale 0 the 2 s wait must leave the countdown text unchanged.
		Assert.Equal(left, Play.Text("Countdown"));
		play.Do("click Resume\nwait 0.02");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Play.Shown("PauseContainer"));
		Assert.True(Play.Get<BoxCollider>("Pause").enabled);
		Assert.NotEmpty(GUI.Drawn);
		// Leaving to the menu from the pause screen must also restore timeScale to 1.
		play.Do("click Pause\nclick PauseMenu\nwait 0.1");
		Assert.Equal("Menu", Engine.CurrentScene);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Job21_CameraFollowsPansAndSwitchesToAutoWhenFast() {
		Play play = Contract(1).Do("touch 1175 85\nwait 0.5");
		Transform cameras = Play.Find("Cameras").transform;
		FreeLookCam free = cameras.GetComponent<FreeLookCam>();
		// While the loader drives fast AutoCam is on and FreeLookCam off; 0.1 s after release they
		// swap.
		Assert.True(cameras.GetComponent<AutoCam>().enabled);
		Assert.False(free.enabled);
		play.Do("release\nwait 0.1");
		Assert.False(cameras.GetComponent<AutoCam>().enabled);
		Assert.True(free.enabled);
		Near(Play.Find("Loader(Clone)").transform.position, cameras.position);
		play.Do("touch 300 400");
		Assert.Equal(-1, free.x);
		// A pan to the left is expected to turn the camera rig to between 358 and 359 degrees.
		Assert.InRange(cameras.eulerAngles.y, 358, 359);
		play.Do("touch 900 400");
		Assert.Equal(1, free.x);
		play.Do("release\nwait 0.02");
		Assert.Equal(0, free.x);
	}

	[Fact]
	public void Job22_MouseTurnsTheViewAndAClickPlacesTheTarget() {
		Play play = Contract(1).Do("mouse 1 0.5");
		Transform view = Play.Find("MainCamera").transform, marker = Play.Find("Marker").transform;
		// Mouse input 1, 0.5 gives yaw 15 and pitch 352.5, i.e. -7.5, so 15 degrees per unit with
		// the vertical axis inverted.
		Assert.Equal(15, view.localEulerAngles.y, 2);
		Assert.Equal(352.5f, view.localEulerAngles.x, 2);
		// A click at 640,100, at the screen's horizontal centre, places the marker at y 1.5 and
		// makes it the camera target.
		play.Do("mouseclick 640 100");
		Assert.Equal(1.5f, marker.position.y, 3);
		Assert.Same(marker, Play.Get<FreeLookCam>("Cameras").Target);
		play.Do("mouse 0 10");
		// Ten more vertical units leave the pitch at 300 (-60 degrees) instead of turning 150
		// degrees, so the pitch is held to a limit.
		Assert.Equal(300, view.localEulerAngles.x, 2);
	}

	[Fact]
	public void Job23_ImageEffectsSetTheirMaterialsEachFrame() {
		Contract(1);
		// Single requires exactly one recorded blit with each of these shaders in the frame.
		Material ramp = Graphics.Blitted.Single(m => m.shader.name == "Hidden/Color Correction");
		Assert.Same(Play.Get<ColorCorrectionEffect>("MainCamera").textureRamp, ramp.GetTexture("_RampTex"));
		Assert.Equal(0.04f, Graphics.Blitted.Single(m => m.shader.name == "Hidden/Edge Detect X").GetFloat("_Treshold"), 5);
	}

	[Fact]
	public void ActionArea_CountsOnlyAcceptedTagsAndFinishesOnce() {
		// The loader entering the drop area must not count, since only box tags are accepted.
		Play play = Contract(1).Do("trigger DropArea(Clone) Loader(Clone)");
		Assert.Equal("0/3", Label());
		// Box 1 enters again after the third box; the count must stay at 3/3 and the step finish
		// once.
		play.Do(Boxes + "\ntrigger DropArea(Clone) Box(Clone)#1\nwait 0.1");
		Assert.Equal("3/3", Label());
		Assert.True(Play.Shown("WonContainer"));
		Assert.True(GameController.Instance._dto.Steps[0].IsCompleted);
		Assert.Equal(-500, Play.Find("StepNotice").transform.localPosition.y);
	}

	[Fact]
	public void TaskCount_FinishesAStepExactlyOnce() {
		// The same street piece rolled twice must count only once.
		Play play = Contract(2, "STEAMROLLER", "MIXER").Do("trigger StreetPiece(Clone)#1 Roller\ntrigger StreetPiece(Clone)#1 Roller\nwait 0.1");
		Assert.Equal("1/2", Label());
		Assert.True(Play.Shown("Steamroller(Clone)"));
		Assert.False(Play.Shown("Mixer(Clone)"));
		play.Do("trigger StreetPiece(Clone)#2 Roller\nwait 0.1");
		Assert.False(Play.Shown("Steamroller(Clone)"));
		Assert.True(Play.Shown("Mixer(Clone)"));
		// Finishing the step must spawn exactly one mixer, and the next step stays open.
		Assert.False(Play.Shown("Mixer(Clone)#2"));
		Assert.False(GameController.Instance._dto.Steps[1].IsCompleted);
	}

	[Fact]
	public void Streets_HoldAGeneratedStepOfTheLargestSize() {
		// Two steps of 19 use 38 street pieces, numbered 1 to 38 in the order they are rolled.
		Play play = Saved("Level1", new Step { TypeVehicle = MissionType.STEAMROLLER, Amount = 19 }, new Step { TypeVehicle = MissionType.STEAMROLLER, Amount = 19 });
		for (int i = 1; i <= 38; i++) {
			// The short wait after each piece lets the second step start before its pieces are
			// counted.
			play.Do("trigger StreetPiece(Clone)#" + i + " Roller\nwait 0.02");
		}
		Assert.True(GameController.Instance._dto.LevelWon);
	}

	[Fact]
	public void Areas_AStepWithNoFreeSlotLeftIsSkippedAndTheLevelStillStarts() {
		// Eleven steps, more than the level's slots hold; the test expects the level to start on
		// the first loader step anyway.
		MissionType[] types = { MissionType.LOADER, MissionType.LOADER, MissionType.LOADER, MissionType.LOADER, MissionType.EXCAVATOR,
			MissionType.LOADER, MissionType.MIXER, MissionType.EXCAVATOR, MissionType.CRANE, MissionType.CRANE, MissionType.CRANE };
		Saved("Level2", types.Select(t => new Step { TypeVehicle = t, Amount = 2 }).ToArray());
		Assert.True(Play.Shown("Loader(Clone)"));
		Assert.Equal("0/2", Label());
		Assert.Equal("01:59", Play.Text("Countdown"));
	}

	[Fact]
	public void CraneArm_SecondStageMovesOnlyAfterTheFirstAndBack() {
		Play play = Crane().Do(Lock + "\ntouch 1175 445\nwait 1");
		Transform one = Play.Find("Stage1").transform, two = Play.Find("Stage2").transform;
		// After 1 s of extending, Stage1 is partway out and Stage2 has not moved.
		Assert.InRange(one.localPosition.z, 3, 5);
		Assert.Equal(0, two.localPosition.z);
		play.Do("wait 1.5");
		float end = one.localPosition.z;
		// By 2.5 s Stage1 has stopped at about 6 and Stage2 has started to extend.
		Assert.InRange(end, 6, 6.05f);
		Assert.InRange(two.localPosition.z, 0.5f, 1.5f);
		play.Do("touch 1175 265\nwait 0.2");
		// Retracting moves Stage2 first while Stage1 holds its end position.
		Assert.Equal(end, one.localPosition.z);
		Assert.InRange(two.localPosition.z, 0.1f, 0.9f);
		play.Do("wait 2");
		Assert.InRange(two.localPosition.z, -0.05f, 0);
		// Once Stage2 is back at 0, Stage1 starts to come back in.
		Assert.InRange(one.localPosition.z, 2, 5);
	}

	[Fact]
	public void Shovel_LoadsByScoopAngleAndPoursPastFifty() {
		Play play = Contract(3, "EXCAVATOR", "CRANE").Do(Lock + "\ntrigger Shovel DirtMountain\ntouch 995 265\nwait 1\nleave Shovel DirtMountain");
		Transform load = Play.Get<Shovel>("Shovel").DirtTaken.transform, pile = Play.Find("DirtMountain").transform;
		// A 1 s scoop gives a small load at about y -0.05.
		Assert.InRange(load.localPosition.y, -0.06f, -0.04f);
		play.Do("touch 995 445\nwait 2\ntrigger Shovel DirtMountain\ntouch 995 265\nwait 2\nleave Shovel DirtMountain");
		// Lowering the shovel for 2 s before a 2 s scoop gives a fuller load at about y 0.2.
		Assert.InRange(load.localPosition.y, 0.19f, 0.21f);
		play.Do("wait 1\nrelease\nwait 4");
		// The load is still pouring 5 s later and stops by 6.5 s, when it is hidden.
		Assert.True(Play.Get<ParticleSystem>("FallingDirt").isPlaying);
		Assert.True(load.gameObject.activeSelf);
		play.Do("wait 1.5");
		Assert.False(Play.Get<ParticleSystem>("FallingDirt").isPlaying);
		Assert.False(load.gameObject.activeSelf);
		float y = pile.localPosition.y;
		// A scoop without tilting the shovel takes nothing, and the pile stays where it was.
		play.Do(Scoop + "\nwait 1");
		Assert.False(load.gameObject.activeSelf);
		Assert.Equal(y, pile.localPosition.y);
		// Scooping into a crane box must not fill the shovel.
		play.Do("touch 995 265\nwait 3\ntrigger Shovel CraneBox(Clone)#1\nwait 1\nleave Shovel CraneBox(Clone)#1\nrelease");
		Assert.False(load.gameObject.activeSelf);
	}

	[Fact]
	public void DirtMountain_DropsStepsAskedWhileItMoves() {
		// Two scoops asked while the pile is still moving lower it only once, by about 0.5; a
		// later scoop lowers it again to about -1.
		Play play = Contract(3, "EXCAVATOR", "CRANE").Do(Scoop + "\n" + Scoop + "\nwait 1");
		Transform pile = Play.Find("DirtMountain").transform;
		Assert.InRange(pile.localPosition.y, -0.51f, -0.45f);
		play.Do(Scoop + "\nwait 1");
		Assert.InRange(pile.localPosition.y, -1.01f, -0.95f);
	}
}
