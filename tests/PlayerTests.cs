/*
 * Drives the player that Scene.Player builds through simulated frames and checks walking, camera
 * orbit and zoom, cursor lock, jumps, the punch combo, the damage trigger, interaction prompts,
 * machines, hearts and enemy hits. Every test begins with the cleared scene from SceneTest;
 * Player() applies any wiring before the player's first 0.1 s of frames. Each test then sets input
 * and advances time with Run, in 0.02 s frames, or with Press, which takes one frame. The tests
 * treat an axis set through Input.SetAxis as held until it is set again.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void WalkMovesAtRunSpeedAlongTheCameraHeadingAndTurnsThePlayer()
    {
        // The wiring sets the holder's yaw to 90 before the first frame. Forward input must then
        // carry the player along +x, because forward turned 90 degrees about y is +x. After 50
        // frames the expected 5.5 units equal one second at run speed.
        var move = Player(m => m.HolderStartRotateon = new Vector3(0f, 90f, 0f));
        Input.SetAxis("HorizontalY", 1f);
        Run(1f);
        Near(new Vector3(5.5f, 0f, 0f), move.transform.position);
        Near(90f, move.transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void DiagonalWalkIsNoFasterThanStraight()
    {
        var move = Player();
        Input.SetAxis("HorizontalX", 1f);
        Input.SetAxis("HorizontalY", 1f);
        Run(1f);
        // Unscaled input of (1, 1) has length √2, about 1.41, which would give about 7.8 units in
        // a second; the expected 5.5 means the diagonal input counts as length 1.
        Near(5.5f, move.transform.position.magnitude);
    }

    [Fact]
    public void NoWalkWhileLockedInADialogOrDead()
    {
        var move = Player();
        Input.SetAxis("HorizontalY", 1f);
        // Each blocker gets 10 frames with forward input held, and the position must still be zero
        // after all three; the death registered last stays in place at the end.
        move.LockMove = true;
        Run(0.2f);
        move.LockMove = false;
        move.DialogWindowOpen = true;
        Run(0.2f);
        move.DialogWindowOpen = false;
        move.DeathRegistry(true);
        Run(0.2f);
        Assert.Equal(Vector3.zero, move.transform.position);
    }

    [Fact]
    public void MouseOrbitsTheCameraHolderWithPitchHeldBetweenLimits()
    {
        var move = Player();
        Input.SetAxis("Mouse X", 1f);
        Run(1f);
        // One second of Mouse X at 1 is expected to turn the holder 60 degrees, within half a
        // degree.
        Near(60f, move.CameraHolder.rotation.eulerAngles.y, 0.5f);
        Input.SetAxis("Mouse X", 0f);
        // At -10 for 25 frames the pitch would go far past any sensible angle, so x must rest
        // exactly on the upper limit of 90. The opposite input then drives it down to the lower
        // limit of -30.
        Input.SetAxis("Mouse Y", -10f);
        Run(0.5f);
        Assert.Equal(90f, move.HolderStartRotateon.x);
        Input.SetAxis("Mouse Y", 10f);
        Run(0.5f);
        Assert.Equal(-30f, move.HolderStartRotateon.x);
    }

    [Fact]
    public void VWithTheScrollWheelZoomsWithinTheLimits()
    {
        var move = Player();
        // Distance is measured from one unit above the holder, which is where the camera is
        // expected to aim.
        float Distance() => Vector3.Distance(Camera.main.transform.position, move.CameraHolder.position + Vector3.up);
        Near(5.5f, Distance(), 0.01f);
        // The scroll axis alone changes nothing over 10 frames; the zoom moves only on a V press.
        Input.SetAxis("Mouse ScrollWheel", -5f);
        Run(0.2f);
        Near(5.5f, Distance(), 0.01f);
        // With the scroll at -5, each V press adds 0.8, so 5.5 becomes 6.3. Five more presses
        // would reach 10.3, but the distance stops at 8, and a scroll of 50 drives it down to the
        // lower limit of 3.
        Press(KeyCode.V);
        Near(6.3f, Distance(), 0.01f);
        for (int i = 0; i < 5; i++) Press(KeyCode.V);
        Near(8f, Distance(), 0.01f);
        Input.SetAxis("Mouse ScrollWheel", 50f);
        Press(KeyCode.V);
        Near(3f, Distance(), 0.01f);
    }

    [Fact]
    public void EscapeTogglesTheCursorLockWhenThereIsNoMenu()
    {
        // No menu object is built here, so Escape changes the cursor directly: the first press
        // locks and hides it, the second frees it.
        Player();
        Press(KeyCode.Escape);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Press(KeyCode.Escape);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void SpaceJumpsAlongTheCurveAndGravityBringsThePlayerBack()
    {
        var move = Player();
        Press(KeyCode.Space);
        Assert.True(move.GetComponent<Animator>().GetBool("Jump"));
        Run(0.5f);
        Assert.True(move.transform.position.y > 3f);
        Run(2f);
        // The exact 0 comes from the CharacterController.Move shown in Physics.cs, which snaps any
        // position below y = 0 back to 0 and sets isGrounded.
        Assert.Equal(0f, move.transform.position.y);
        Assert.True(move.GetComponent<CharacterController>().isGrounded);
    }

    [Fact]
    public void ASecondJumpInTheAirNeedsTheSkill()
    {
        var move = Player();
        // The first pass runs without the skill and the second with it. The second Space comes 0.3
        // s after the first, while the player is in the air. Only the second pass may be above 1
        // after another 0.8 s, and Run(3f) lands the player before the next pass.
        for (int skill = 0; skill < 2; skill++)
        {
            move.dubleJumpSkull = skill == 1;
            Press(KeyCode.Space);
            Run(0.3f);
            Press(KeyCode.Space);
            Run(0.8f);
            Assert.Equal(skill == 1, move.transform.position.y > 1f);
            Run(3f);
        }
    }

    [Fact]
    public void Mouse0PunchesThroughTheComboAndWraps()
    {
        var animator = Player().GetComponent<Animator>();
        // Five presses step AttackTupe through 0, 1, 2 and 3 and then wrap back to 0.
        foreach (int step in new[] { 0, 1, 2, 3, 0 })
        {
            Press(KeyCode.Mouse0);
            Assert.Equal(step, animator.GetInteger("AttackTupe"));
        }
        Assert.True(animator.GetBool("Punch"));
    }

    [Fact]
    public void TheComboFallsBackToZeroOnceItsTimeRunsOut()
    {
        var move = Player();
        Press(KeyCode.Mouse0);
        // The combo timer is ended directly and then given 0.6 s, so the next press starts again
        // at step 0 instead of step 1.
        move.TimeForNextPunch();
        Run(0.6f);
        Press(KeyCode.Mouse0);
        Assert.Equal(0, move.GetComponent<Animator>().GetInteger("AttackTupe"));
    }

    [Fact]
    public void NoPunchWithoutTheSwordOrInTheAir()
    {
        // The sword is taken away before the first frame for the first click. The second click
        // comes after the sword is back, but 0.2 s into a jump; neither click may set Punch.
        var move = Player(m => m.GetComponent<SwordController>().SwordInHand = false);
        Press(KeyCode.Mouse0);
        move.GetComponent<SwordController>().SwordInHand = true;
        Press(KeyCode.Space);
        Run(0.2f);
        Press(KeyCode.Mouse0);
        Assert.False(move.GetComponent<Animator>().GetBool("Punch"));
    }

    [Fact]
    public void TheSwingsTriggerDamagesTheEnemyAheadOnceAndIsGoneEvenOnAMiss()
    {
        var move = Player();
        // The enemy is level 1 with 30 health, 1.5 ahead of the player; one swing must take
        // exactly 10.
        var enemy = Scene.Enemy(new Vector3(0f, 0f, 1.5f), 1, 30);
        move.gameObject.SendMessage("CreateDammageDetector", 0);
        Run(0.1f);
        Assert.Equal(20, enemy.Health);
        Assert.Null(GameObject.Find("DetectionTrigger"));

        // The enemy is moved out of reach; on a miss the trigger must still be removed within 0.2
        // s.
        enemy.transform.position = new Vector3(0f, 0f, 9f);
        move.gameObject.SendMessage("CreateDammageDetector", 0);
        Run(0.2f);
        Assert.Null(GameObject.Find("DetectionTrigger"));
    }

    [Fact]
    public void TheKeyPromptShowsOverTheNearestUsableObjectInRange()
    {
        var move = Player();
        var check = move.GetComponent<CheckInteractObject>();
        var machine = Scene.LockMachine(new Vector3(0f, 0f, 2f), LockMachine.Tupe.horizontal);
        machine.RequiredLevel = 3;
        // The machine, 2 ahead, is nearer than the tree, 2.2 behind, so it wins the prompt. The
        // prompt is placed at the machine's screen point 1.5 above its base.
        Scene.Tree(new Vector3(0f, 0f, -2.2f));
        Run(0.02f);
        Assert.True(check.KeyInfo.gameObject.activeSelf);
        Near(Camera.main.WorldToScreenPoint(new Vector3(0f, 1.5f, 2f)), check.KeyInfo.position);
        Assert.True(check.RequiredLevelInfo.activeSelf);
        Assert.Equal("3", check.RequiredLevel.text);
        Assert.Same(machine, move.currentLockMachine);

        // At a distance of 3 the machine no longer counts: its level panel hides and
        // currentLockMachine clears, although the key prompt stays up.
        machine.transform.position = new Vector3(0f, 0f, 3f);
        Run(0.02f);
        Assert.True(check.KeyInfo.gameObject.activeSelf);
        Assert.False(check.RequiredLevelInfo.activeSelf);
        Assert.Null(move.currentLockMachine);

        // At x = 10 nothing is in range, so the key prompt hides.
        move.transform.position = new Vector3(10f, 0f, 0f);
        Run(0.02f);
        Assert.False(check.KeyInfo.gameObject.activeSelf);
    }

    [Fact]
    public void TheEnemyPromptShowsTheLevelOfTheNearestLivingEnemyAtItsOffset()
    {
        var check = Player().GetComponent<CheckInteractObject>();
        var enemy = Scene.Enemy(new Vector3(0f, 0f, 4f), 2, 30);
        Run(0.02f);
        Assert.True(check.EnemyRequiredInfo.activeSelf);
        Assert.Equal("2", check.EnemyRequiredLevel.text);
        // The enemy's panel is placed 2.5 above the enemy.
        Near(Camera.main.WorldToScreenPoint(new Vector3(0f, 2.5f, 4f)), check.EnemyRequiredInfo.transform.position);

        enemy.Death = true;
        Run(0.02f);
        Assert.False(check.EnemyRequiredInfo.activeSelf);

        enemy.Death = false;
        // A living enemy shows at 4 ahead but not at 6, so the enemy prompt's range lies between
        // these distances.
        enemy.transform.position = new Vector3(0f, 0f, 6f);
        Run(0.02f);
        Assert.False(check.EnemyRequiredInfo.activeSelf);
    }

    /// <summary>
    /// One frame lets the prompt code pick the machine up as the current one before E is pressed.
    /// </summary>
    static LockMachine Machine(LockMachine.Tupe type)
    {
        var machine = Scene.LockMachine(new Vector3(0f, 0f, 2f), type);
        Run(0.02f);
        return machine;
    }

    [Fact]
    public void ETogglesAMachineAtTheSwordsLevelAndSnapsThePlayerToIt()
    {
        var move = Player();
        var machine = Machine(LockMachine.Tupe.horizontal);
        Press(KeyCode.E);
        Assert.True(machine.Status);
        Assert.True(move.GetComponent<Animator>().GetBool("UnlockHorizontal"));
        Run(0.1f);
        // The player is snapped to half a unit beyond the machine and turned to 180 degrees,
        // facing back along -z toward it. The controller must be enabled again after the snap.
        Near(new Vector3(0f, 0f, 2.5f), move.transform.position);
        Near(180f, move.transform.rotation.eulerAngles.y);
        Assert.True(move.GetComponent<CharacterController>().enabled);
        Press(KeyCode.E);
        Assert.False(machine.Status);
    }

    [Fact]
    public void AMachineOpensOnlyAtExactlyItsLevelWithItsOwnAnimation()
    {
        // With the sword at level 2 the vertical machine stays shut. At level 1 it opens, and only
        // the vertical unlock flag is set.
        var move = Player(m => m.GetComponent<SwordController>().SwordLevel = 2);
        var machine = Machine(LockMachine.Tupe.vertical);
        Press(KeyCode.E);
        Assert.False(machine.Status);
        move.GetComponent<SwordController>().SwordLevel = 1;
        Press(KeyCode.E);
        Assert.True(machine.Status);
        Assert.True(move.GetComponent<Animator>().GetBool("UnlockVertical"));
        Assert.False(move.GetComponent<Animator>().GetBool("UnlockHorizontal"));
    }

    [Fact]
    public void AHeartHealsUpToMaxHealthAndIsUsedUp()
    {
        var health = Player().GetComponent<CharacterHealth>();
        health.CurrentHealth = 90;
        var heart = Scene.Heart(new Vector3(0f, 0f, 0.5f));
        Run(0.04f);
        // 90 plus the heart is capped at the maximum of 100. The heart reads as null because a
        // destroyed Object compares equal to null.
        Assert.Equal(100, health.CurrentHealth);
        Assert.True(heart == null);

        heart = Scene.Heart(new Vector3(0f, 0f, 0.5f));
        Run(0.04f);
        // At full health a second heart is not used up.
        Assert.False(heart == null);
    }

    [Fact]
    public void AHeartCannotBringThePlayerBackFromZero()
    {
        var health = Player().GetComponent<CharacterHealth>();
        health.CurrentHealth = 0;
        var heart = Scene.Heart(new Vector3(0f, 0f, 0.5f));
        Run(0.04f);
        // A player at 0 health is not healed, yet the heart is still consumed.
        Assert.Equal(0, health.CurrentHealth);
        Assert.True(heart == null);
    }

    [Fact]
    public void AnEnemyAttackHurtsThePlayerOnceAndAtZeroMovementRegistersTheDeath()
    {
        var move = Player();
        var health = move.GetComponent<CharacterHealth>();
        var spikes = Scene.Spikes(new Vector3(0f, 0f, 0.5f));
        Run(0.1f);
        // The spikes take 30 from 100 once and are destroyed.
        Assert.Equal(70, health.CurrentHealth);
        Assert.True(spikes == null);

        Scene.Spikes(new Vector3(0f, 0f, 0.5f)).Dammage = 100;
        Run(0.04f);
        Assert.Equal(0, health.CurrentHealth);
        Assert.True(move.GetComponent<Animator>().GetBool("Death"));
        // Once dead, the player must not move under 10 frames of forward input.
        Input.SetAxis("HorizontalY", 1f);
        Run(0.2f);
        Assert.Equal(Vector3.zero, move.transform.position);
    }
}
