/*
 * Tests the building level end to end by starting it through the Play base class and issuing tap,
 * touch, drag, pinch, hold, slide and wait commands. Pieces are found by their "(Clone)" names.
 * Mat reads a piece's material name, and Touch turns a piece's position into screen pixels for a
 * touch command. Most checks compare positions with Near, the mode button sprites, UI texts, and
 * SaveLoad or LevelManager state after each step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildingTests : Play
{
    static Transform Piece(string name)
    {
        return Get<Transform>(name + "(Clone)");
    }

    static string Mat(Transform t)
    {
        // In the stub, the first read of material gives the renderer its own copy named with an "
        // (Instance)" suffix unless one was assigned. This read itself can therefore change which
        // material the renderer holds.
        return t.GetComponent<Renderer>().material.name;
    }

    static string Touch(Transform t)
    {
        // WorldToScreenPoint returns pixel x and y with the depth in z. Only x and y are used,
        // truncated to whole pixels, so the touch lands on the piece's centre to within a pixel.
        Vector3 p = Get<Camera>("BuildCamera").WorldToScreenPoint(t.position);
        return "touch " + (int)p.x + " " + (int)p.y;
    }

    [Fact]
    public void LibraryListsTheAvailablePiecesAndPlacesOneSelectedAtTheViewCentre()
    {
        StartLevel();
        Run("tap Library");
        Assert.Equal(11, Object.FindObjectsOfType<LibraryItem>().Length);

        Run("tap Canon", "tap Edit");
        Transform canon = Piece("Canon");
        Near(new Vector3(17.2f, 1.7f, 0), canon.position);
        Assert.Equal("Selected", Mat(canon));
        Assert.Equal("ObjectModeOn", Sprite("ObjectMode"));
        Assert.Equal("CameraModeOff", Sprite("CameraMode"));
        Assert.Equal("10", Text("PowerValue"));

        Run("tap Library");
        // Tapping Library a second time closes the list, and every LibraryItem is gone.
        Assert.Empty(Object.FindObjectsOfType<LibraryItem>());
    }

    [Fact]
    public void ATimeCapsuleCostsOneAndCannotBePlacedAtZero()
    {
        SaveLoad.sl.TimeCapsuleCount = 1;
        StartLevel();
        // With a count of one, the second tap places nothing. Only one capsule exists, and both
        // the label and the saved count read 0.
        Run("tap Library", "tap TimeCapsule", "tap TimeCapsule");

        Assert.Single(Object.FindObjectsOfType<TimeCapsule>());
        Assert.Equal("0", Text("LimitedCount"));
        Assert.Equal(0, SaveLoad.sl.TimeCapsuleCount);

        Run("tap Library", "tap Options", "tap RewardsOpen", "tap PowerAd", "wait 1", "tap Library");
        // Taking the PowerAd reward raises the capsule count shown in the library to 3.
        Assert.Equal("3", Text("LimitedCount"));
    }

    [Fact]
    public void APoolGrowsWhenAllItsPiecesAreInUseAndGivesBackARemovedOne()
    {
        StartLevel();
        Run("tap Library", "tap Cube", "tap Cube", "tap Cube");
        Piece[] cubes = Object.FindObjectsOfType<Piece>().Where(p => p.myName == "Cube").ToArray();
        Assert.Equal(3, cubes.Length);

        Run("tap Edit", "tap Remove");
        // Remove deactivates exactly one of the three cubes instead of destroying it. The next
        // Cube tap brings that same object back.
        Piece removed = cubes.Single(p => !p.gameObject.activeSelf);
        Run("tap Cube");
        Assert.True(removed.gameObject.activeSelf);
    }

    [Fact]
    public void ADoubleTapSelectsAPieceAndOnTheWorldReturnsToCameraMode()
    {
        StartLevel();
        Run("tap Library", "tap Cube", "tap Library", "tap CameraMode", "drag 640 360 600 360", "wait 2");
        Transform cube = Piece("Cube");
        Near(new Vector3(27.2f, 1.7f, -35.5f), Get<Transform>("BuildCamera").position);
        Near(new Vector3(17.2f, 1.7f, 0), cube.position);
        Assert.Equal("CameraModeOn", Sprite("CameraMode"));
        Assert.Equal("ObjectModeOff", Sprite("ObjectMode"));

        // A single touch followed by a one-second wait must not leave camera mode; only two
        // touches in quick succession select the piece.
        Run(Touch(cube), "wait 1");
        Assert.Equal("CameraModeOn", Sprite("CameraMode"));

        Run(Touch(cube), Touch(cube));
        Assert.Equal("ObjectModeOn", Sprite("ObjectMode"));
        Assert.Equal("Selected", Mat(cube));

        // A double touch on empty screen space drops the selection: the mode returns to camera and
        // the cube's material goes back to its own instance.
        Run("touch 100 600", "touch 100 600");
        Assert.Equal("CameraModeOn", Sprite("CameraMode"));
        Assert.Equal("Cube (Instance)", Mat(cube));

        Run("tap ObjectMode");
        Assert.Equal("ObjectModeOn", Sprite("ObjectMode"));
    }

    [Fact]
    public void ADragPansTheCameraWithinItsBordersAndAPinchZoomsIt()
    {
        StartLevel();
        Transform cam = Get<Transform>("BuildCamera");
        Run("drag 640 360 540 320", "wait 2");
        Near(new Vector3(42.2f, 11.7f, -35.5f), cam.position);

        // A large drag stops at the borders x 80 and y 36.7, so the next horizontal drag, at the x
        // limit and with no vertical motion, leaves the camera where it is.
        Run("drag 640 300 100 200", "wait 2");
        Near(new Vector3(80, 36.7f, -35.5f), cam.position);

        Run("drag 640 60 100 60", "wait 2");
        Near(new Vector3(80, 36.7f, -35.5f), cam.position);

        Run("pinch 640 360 100 600", "wait 2");
        // Pinching outward moves the camera forward from z -35.5 to -17.5. After that, a 70-pixel
        // drag moves it 20 units in x.
        Near(new Vector3(80, 36.7f, -17.5f), cam.position);
        Run("drag 640 360 710 360", "wait 2");
        Near(new Vector3(60, 36.7f, -17.5f), cam.position);

        Run("pinch 640 360 1200 100 2", "wait 3");
        // The pinch with a trailing 2 moves the camera back to z -70.
        Near(new Vector3(60, 36.7f, -70), cam.position);
    }

    [Fact]
    public void InObjectModeADragMovesAndAPinchTurnsThePieceButNotDuringPlay()
    {
        StartLevel();
        Run("tap Library", "tap Cube", "tap Library");
        Transform cube = Piece("Cube");
        Run("drag 640 360 690 410", "wait 1");
        // A 50 by 50 pixel drag moves the selected cube 10 units in x and y, from 17.2, 1.7 to
        // 27.2, 11.7.
        Near(new Vector3(27.2f, 11.7f, 0), cube.position);

        Run("pinch 640 360 300 100", "wait 1");
        Assert.InRange(cube.eulerAngles.z, 10, 40);

        Run("tap Play", "drag 640 360 690 410", "tap Pause", "wait 1");
        // While play runs, the same drag leaves the cube where it is.
        Near(new Vector3(27.2f, 11.7f, 0), cube.position);

        Run(Touch(cube), Touch(cube));
        Assert.Equal("ObjectModeOn", Sprite("ObjectMode"));
        Run("drag 640 360 590 310", "wait 1");
        // After a double-touch reselects the cube, the opposite drag brings it back to 17.2, 1.7.
        Near(new Vector3(17.2f, 1.7f, 0), cube.position);
    }

    [Fact]
    public void TheEditButtonsFlipTurnResizeAndRemoveThePiece()
    {
        StartLevel();
        Run("tap Library", "tap Cube", "tap Library", "tap Edit", "tap Flip");
        Transform cube = Piece("Cube");
        Assert.Equal(180, cube.eulerAngles.y, 1);

        Run("tap Flip", "hold TurnLeft 1");
        // A second Flip undoes the first, and holding TurnLeft for one second turns the cube by 40
        // to 41 degrees about z.
        Assert.InRange(cube.eulerAngles.z, 40, 41);

        Run("hold Bigger 30");
        Near(new Vector3(3, 3, 1), cube.localScale, 0.01f);
        Run("hold Smaller 40");
        // Holding Bigger for 30 seconds stops at scale 3, and holding Smaller for 40 seconds stops
        // at 0.5. Both limits are checked with a tolerance of 0.01.
        Near(new Vector3(0.5f, 0.5f, 1), cube.localScale, 0.01f);

        Run("tap SecondViewToggle", "hold Higher 5", "hold Wider 3");
        // With the second view open, Higher and Wider change the axes separately, giving x 0.8 and
        // y 1 from the 0.5 scale.
        Near(new Vector3(0.8f, 1, 1), cube.localScale, 0.01f);
        Run("tap SecondViewToggle");
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "SecondView");

        Run("tap Remove");
        Assert.False(cube.gameObject.activeSelf);
        // A removed piece is only deactivated, and its material is no longer the selected one.
        Assert.Equal("Cube (Instance)", Mat(cube));
        Assert.Equal("CameraModeOn", Sprite("CameraMode"));
    }

    [Fact]
    public void TheCannonsPowerShootsTheTryOutDummyAndTheBall()
    {
        SaveLoad.sl.PowerTryOut = 1;
        StartLevel();
        Run("tap Library", "tap Canon", "tap Library", "tap Edit", "slide PowerSlider 20");
        Assert.Equal("20", Text("PowerValue"));
        Assert.Equal("1", Text("TryOutCount"));

        Run("hold TurnLeft 2.25", "tap TryOut");
        Rigidbody dummy = Get<Rigidbody>("DummyPl(Clone)");
        Assert.InRange(dummy.velocity.x, -401, -399);
        // The single try-out is spent. The dummy leaves the cannon at about -400 units per second
        // in x, and both the save and the label drop to 0.
        Assert.Equal(0, SaveLoad.sl.PowerTryOut);
        Assert.Equal("0", Text("TryOutCount"));
        Run("wait 10");
        Assert.False(dummy.gameObject.activeSelf);
        Run("tap TryOut");
        // With no try-outs left, tapping TryOut spawns no dummy.
        Assert.Empty(Object.FindObjectsOfType<DeactMe>());

        Run("tap Play", "wait 0.5", "begin CanonMouth");
        Rigidbody ball = Get<Rigidbody>("Ball");
        Assert.InRange(ball.velocity.x, -401, -399);
        // The ball must leave with the same speed, and its position is checked with a tolerance of
        // 0.3.
        Near(new Vector3(16.2f - 400 / 60f, 1.7f, 0), ball.transform.position, 0.3f);
    }

    [Fact]
    public void ASavedLayoutIsRebuiltFromItsSlotAfterARestart()
    {
        StartLevel();
        Run("tap Library", "tap Canon", "tap Edit", "slide PowerSlider 20", "tap Flip", "hold Bigger 1");
        Run("drag 640 360 690 360", "wait 1", "tap Cube", "tap Cube");
        Run("tap Play", "tap TryAgain", "begin AntiZone Cube(Clone)#2");
        Run("tap Options", "tap Saves", "tap SaveOne");
        Assert.Equal("Has been saved to savegame 1", Text("Feedback"));
        // Saving to slot one shows the feedback text and sets LevelManager's Load1 flag, which the
        // later load relies on.
        Assert.True(LevelManager.lm.Load1);

        Restart();
        Run("tap Campaign", "tap Entry", "tap LoadOne");
        Transform canon = Piece("Canon");
        // The rebuilt cannon keeps its dragged position, its flip, its 1.1 scale from one second
        // of Bigger, and its power of 20.
        Near(new Vector3(27.2f, 1.7f, 0), canon.position);
        Assert.Equal(180, canon.eulerAngles.y, 1);
        Near(new Vector3(1.1f, 1.1f, 1), canon.localScale, 0.01f);
        Assert.Equal(20, canon.GetComponent<Piece>().GetPower());
        Assert.Single(Object.FindObjectsOfType<Piece>(), p => p.myName == "Cube");
        // Only one of the two cubes returns, and the tries counter restored from the save is 2.
        Assert.Equal(2, EndCredits.ec.MyTries);

        Run("tap Options", "tap Saves");
        Assert.Equal("Current Save Slot", Text("SaveOneText"));
        Assert.Equal("Save Slot Two is empty", Text("SaveTwoText"));
        Run("tap SaveTwo", "tap Saves", "tap Saves");
        Assert.Equal("Save Slot One has a savegame", Text("SaveOneText"));
        // After saving to slot two, slot two is marked current and slot one is reported as holding
        // a savegame.
        Assert.Equal("Current Save Slot", Text("SaveTwoText"));
    }
}
