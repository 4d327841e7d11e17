/*
 * Checks the game's building blocks: the hero's state machine, timers, input bindings and device
 * tracking, target finding and popup dialogs. Input is driven by setting held keys and axes
 * directly and reading PInput, so a key counts as just pressed until one EngineLoop.Frame has run
 * with it held.
 */
using Bralerix;
using Prototype;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// The last trigger sent to the hero's animator, which these tests read as the state the
        /// machine entered.
        /// </summary>
        static string Anim => Hero.Instance.Animation._animator.LastTrigger;

        [Fact]
        public void MachineFollowsOnlyListedTransitions()
        {
            Game.Tutorial();
            var fsm = Hero.Instance.GetComponent<FMachine>();
            fsm.RaiseEvent(HeroTrigger.Relax);
            Assert.Equal("Hover", Anim);
            fsm.RaiseEvent(HeroTrigger.Attack);
            Assert.Equal("Jab_Left", Anim);
            // Plant is not a transition out of the jab, so nothing is triggered; a second Attack
            // then chains on to Cross_Right.
            fsm.RaiseEvent(HeroTrigger.Plant);
            Assert.Equal("Jab_Left", Anim);
            fsm.RaiseEvent(HeroTrigger.Attack);
            Assert.Equal("Cross_Right", Anim);
            fsm.RaiseEvent(HeroTrigger.Relax);
            Assert.Equal("Hover", Anim);
            Assert.True(Hero.Instance.CanBeHurt);
        }

        [Fact]
        public void TimerRunsResetsAndFinishes()
        {
            var timer = new Timer(0.5f);
            // t is the elapsed fraction: 0.25 of 0.5 s gives 0.5, and a further 1 s overruns the
            // timer yet t stays at 1.
            timer.Update(0.25f);
            Assert.Equal(0.5f, timer.t);
            Assert.False(timer.IsComplete);
            timer.Update(1);
            Assert.Equal(1, timer.t);
            Assert.True(timer.IsComplete);
            timer.Reset();
            Assert.Equal(0, timer.t);
            timer.FinishNow();
            Assert.True(timer.IsComplete);
            Assert.True(new Timer(0).IsComplete);
            Assert.Equal(1, new Timer(0).t);
        }

        [Fact]
        public void InputBindingsHeldAndDown()
        {
            Game.Load("Title");
            Input.SetKeys(KeyCode.Z);
            Assert.True(PInput.GetInputDown(PAction.Attack));
            Assert.False(PInput.GetInput(PAction.ReachDown));
            Assert.False(PInput.IsUsingGamepad);
            EngineLoop.Frame();
            Assert.True(PInput.GetInput(PAction.Attack));
            Assert.False(PInput.GetInputDown(PAction.Attack));
            // Changing the held key is a new press: JoystickButton2 is Attack from the gamepad,
            // JoystickButton0 and X are both ReachDown, and X hands the device back to the
            // keyboard.
            Input.SetKeys(KeyCode.JoystickButton2);
            Assert.True(PInput.GetInputDown(PAction.Attack));
            Assert.True(PInput.IsUsingGamepad);
            Assert.False(PInput.GetInput(PAction.ReachDown));
            Input.SetKeys(KeyCode.JoystickButton0);
            Assert.True(PInput.GetInputDown(PAction.ReachDown));
            Input.SetKeys(KeyCode.X);
            Assert.True(PInput.GetInputDown(PAction.ReachDown));
            Assert.False(PInput.IsUsingGamepad);
            Assert.False(PInput.GetInput(PAction.Attack));
        }

        [Fact]
        public void WorldMoveFollowsTheLastDevice()
        {
            Game.Load("Title");
            // With arrows and stick both in use, the stick at (0.9, −0.9) decides, scaled to
            // length 1, its negative y giving world −z.
            Input.SetKeys(KeyCode.UpArrow, KeyCode.RightArrow);
            Input.SetAxis("LeftStickX", 0.9f);
            Input.SetAxis("LeftStickY", -0.9f);
            Vector3 move = PInput.GetWorldMove();
            Assert.Equal(1, move.magnitude, 3);
            Assert.True(move.x > 0 && move.z < 0);
            Assert.True(PInput.IsUsingGamepad);
            Input.SetAxis("LeftStickY", 0);
            // With the stick only 0.2 off centre, the up and right arrows decide: an equal
            // diagonal of length 1.
            Input.SetAxis("LeftStickX", 0.2f);
            move = PInput.GetWorldMove();
            Assert.Equal(1, move.magnitude, 3);
            Assert.True(move.x > 0 && move.x == move.z);
            Assert.False(PInput.IsUsingGamepad);
            Input.SetKeys();
            // With no keys held, a stick value of −0.35 comes through unscaled.
            Input.SetAxis("LeftStickX", -0.35f);
            Assert.Equal(-0.35f, PInput.GetWorldMove().x, 3);
            Assert.True(PInput.IsUsingGamepad);
        }

        [Fact]
        public void TargetIsTheNearestLiveOneInReach()
        {
            Game.Tutorial();
            var near = Object.Instantiate(Scenes.CratePrefab, new Vector3(0, 0.5f, 1.5f), Quaternion.identity).GetComponent<Crate>();
            Object.Instantiate(Scenes.CratePrefab, new Vector3(1.8f, 0.5f, 1.8f), Quaternion.identity);
            Game.Run(1);
            var awareness = Hero.Instance.AwarenessTrigger;
            // The hero hovers at the origin facing −z; the nearer crate is 1.5 away on +z, the
            // other about 2.55 off on the diagonal.
            var (target, direction, distance) = awareness.GetTarget(3);
            Assert.Same(near, target);
            Assert.Equal(Vector3.forward, direction);
            Assert.Equal(1.26f, distance, 2);
            // Three damage finishes the near crate, so the other one, still within 3, becomes the
            // target.
            near.TakeDamage(3, Vector3.forward);
            Assert.NotNull(awareness.GetTarget(3).Item1);
            Assert.NotSame(near, awareness.GetTarget(3).Item1);
            (target, direction, _) = awareness.GetTarget(1.8f);
            Assert.Null(target);
            Assert.Equal(Vector3.back, direction);
        }

        [Fact]
        public void DialogClosesBeforeItsActionRuns()
        {
            Game.Load("Title");
            Game.Run(1);
            // Next's action opens a second dialog, which would be lost as well if First were
            // closed after the action ran.
            PopupDialog.OpenTwoOptions("First", "", "Next", () => PopupDialog.OpenOneOption("Second", "", "Done", null), "Stop", null);
            Assert.Contains("dialog \"First\" \"\" [Next] [Stop]", Game.Shown);
            Game.Click("Next");
            Assert.Contains("dialog \"Second\" \"\" [Done]\n", Game.Shown);
            Game.Click("Done");
            Assert.DoesNotContain("dialog", Game.Shown);
        }
    }
}
