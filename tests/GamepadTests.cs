/*
 * Drives the shared pad singleton frame by frame through SetFrame, then checks that the static
 * BXJoystick queries report presses, holds, releases, stick axes and one-shot menu directions for
 * each player index.
 */
using UnityEngine;
using Xunit;
using Key = BXjoystickKey.BX_KEY;

public class GamepadTests
{
    [Fact]
    public void ButtonsSticksAndMenuDirectionsFollowThePadOverFrames()
    {
        BXJoystickManage pad = BXJoystickManage.Instance;
        // Instance is shared, so Players is cleared first to keep pads set up by earlier tests out
        // of this one.
        pad.Players.Clear();
        BXJoystick.initSdk(2);
        Assert.Equal(1, BXJoystick.getPlayerById(1).id);

        pad.SetFrame(0, new[] { Key.KEY_A }, new Vector2(0.2f, 0), new Vector2(0, 1));
        // A key reads as down only on its first frame and as held on every frame it stays pressed;
        // up appears on the first frame after it is let go.
        Assert.Equal((true, true, false), (BXJoystick.GetButtonDown(Key.KEY_A, 0), BXJoystick.GetButton(Key.KEY_A, 0), BXJoystick.GetButtonUp(Key.KEY_A, 0)));
        Assert.False(BXJoystick.GetButton(Key.KEY_A, 1));
        Assert.Equal((0.2f, 1f), (BXJoystick.GetLeftStickAxis(0).x, BXJoystick.GetRightStickAxis(0).y));
        pad.SetFrame(0, new[] { Key.KEY_A }, Vector2.zero, Vector2.zero);
        Assert.Equal((false, true, false), (BXJoystick.GetButtonDown(Key.KEY_A, 0), BXJoystick.GetButton(Key.KEY_A, 0), BXJoystick.GetButtonUp(Key.KEY_A, 0)));
        pad.SetFrame(0, new Key[0], Vector2.zero, Vector2.zero);
        Assert.Equal((false, false, true), (BXJoystick.GetButtonDown(Key.KEY_A, 0), BXJoystick.GetButton(Key.KEY_A, 0), BXJoystick.GetButtonUp(Key.KEY_A, 0)));
        // releaseKeyUp clears a pending up at once; the B case shows that an up otherwise lasts
        // one frame.
        BXJoystick.releaseKeyUp();
        Assert.False(BXJoystick.GetButtonUp(Key.KEY_A, 0));
        pad.SetFrame(0, new[] { Key.KEY_B }, Vector2.zero, Vector2.zero);
        pad.SetFrame(0, new Key[0], Vector2.zero, Vector2.zero);
        pad.SetFrame(0, new Key[0], Vector2.zero, Vector2.zero);
        Assert.False(BXJoystick.GetButtonUp(Key.KEY_B, 0));

        // updateUIAxis reads menu directions from the left stick, and a second call on the same
        // input does not repeat left; positive y counts as down, and at (0.6, -0.9) up and right
        // fire together.
        pad.SetFrame(0, new Key[0], new Vector2(-0.8f, 0), Vector2.zero);
        BXJoystick.updateUIAxis();
        Assert.Equal((true, false), (BXJoystick.isUIKeyLeft(0), BXJoystick.isUIKeyRight(0)));
        BXJoystick.updateUIAxis();
        Assert.False(BXJoystick.isUIKeyLeft(0));
        pad.SetFrame(0, new Key[0], new Vector2(0, 0.9f), Vector2.zero);
        BXJoystick.updateUIAxis();
        Assert.Equal((true, false), (BXJoystick.isUIKeyDown(0), BXJoystick.isUIKeyUp(0)));
        pad.SetFrame(0, new Key[0], new Vector2(0.6f, -0.9f), Vector2.zero);
        BXJoystick.updateUIAxis();
        Assert.Equal((true, true, false), (BXJoystick.isUIKeyUp(0), BXJoystick.isUIKeyRight(0), BXJoystick.isUIKeyDown(0)));
    }
}
