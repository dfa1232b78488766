/*
 * Drives one player on the ground with keys. Left for 10 frames moves it to negative x and sets r
 * false. freezeX keeps VelX at 0, and Up jumps at jumpSpeed. Releasing Up in the air halves VelY
 * only once. X uses the tool only after equippedTool is "flipper".
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void MovesJumpsAndUsesItsTool()
    {
        GameObject ground = null;
        var man = Play.Scene(() => ground = World.Thing("Ground", 0, -1));
        var feet = GroundCheck.GetGroundCheck(man.gameObject, 1);
        // The feet sensor is side 1 of GroundCheck. Touching the ground allows the first jump, and
        // the later untouch puts the player in the air.
        Host.Touch(feet.gameObject, ground);

        Host.Press(KeyCode.LeftArrow);
        Host.Step(10);
        Assert.True(man.PosX < 0);
        Assert.False(man.r);
        Host.Release(KeyCode.LeftArrow);
        man.freezeX = true;
        Host.Press(KeyCode.RightArrow);
        Host.Step();
        Assert.Equal(0, man.VelX);
        Host.Release(KeyCode.RightArrow);
        man.freezeX = false;

        Host.Press(KeyCode.UpArrow);
        Host.Step();
        Assert.Equal(man.jumpSpeed, man.VelY);
        Host.Untouch(feet.gameObject, ground);
        Host.Release(KeyCode.UpArrow);
        Host.Step();
        Assert.Equal(man.jumpSpeed / 2, man.VelY);
        // No air jump without a stomp, a spring or JumpBoost.
        Host.Press(KeyCode.UpArrow);
        Host.Step();
        Assert.Equal(man.jumpSpeed / 2, man.VelY);
        // The jump was cut once already.
        Host.Release(KeyCode.UpArrow);
        Host.Step();
        Assert.Equal(man.jumpSpeed / 2, man.VelY);
        man.doubleJump = true;
        Play.Tap(KeyCode.UpArrow);
        Assert.False(man.doubleJump);

        // A bounce is not cut short.
        man.normJump = false;
        // With normJump false, the Jump(0) bounce keeps the full jumpSpeed through a tap of Up.
        man.Jump(0);
        Play.Tap(KeyCode.UpArrow);
        Assert.Equal(man.jumpSpeed, man.VelY);

        var tool = Extras.GetInstance<FlipperTool>();
        Play.Tap(KeyCode.X);
        Assert.False(tool.Collidy.enabled);
        man.equippedTool = "flipper";
        Host.Press(KeyCode.X);
        Host.Step();
        Assert.True(tool.Collidy.enabled);
        Assert.True(man.freezeX);
        Host.Release(KeyCode.X);
    }
}
