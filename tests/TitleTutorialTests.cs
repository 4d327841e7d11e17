/*
 * Drives the Title and Tutorial scenes through the Game harness. It covers the title intro and its
 * dialog choice, each tutorial step through to Main, a broken-flower detour, the skip path, the
 * practice dummy and the dialog pause. Tests press buttons by label, hold keys for counted frames,
 * and assert on the Shown lines, captured sounds and world state.
 */
using Bralerix;
using Prototype;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TitleTutorialTests
    {
        /// <summary>
        /// Shorthand for asserting that a line appears in Game.Shown.
        /// </summary>
        static void Sees(string text) => Assert.Contains(text, Game.Shown);

        [Fact]
        public void TitleIntroKicksThenReachDownAsksForTutorial()
        {
            Game.Load("Title");
            // The attack sound must not play in the first 115 frames but must play within the next
            // 10, and the title text appears only with the kick.
            Assert.DoesNotContain("sfx_hero_attack", Game.Heard(() => Game.Run(115)));
            Assert.DoesNotContain("Glass Flowers", Game.Shown);
            Assert.Contains("sfx_hero_attack", Game.Heard(() => Game.Run(10)));
            Sees("anim Title_Screen");
            string kick = Game.Heard(() => Game.Run(14));
            Assert.Contains("Gardening Angel Drums", kick);
            Sees("text Title: Glass Flowers");
            Assert.NotEqual(new Vector3(0, 1.5f, -6), Camera.main.transform.position);
            Assert.DoesNotContain("Begin", Game.Shown);
            Game.Run(60);
            Sees("button Begin");
            // X dismisses the Begin button. Sixty-two frames later a white fade covers the screen
            // and the tutorial question appears.
            Game.Run(1, KeyCode.X);
            Assert.DoesNotContain("Begin", Game.Shown);
            Game.Run(62);
            Sees("fader (1.00, 1.00, 1.00, 1.00)");
            Sees("play the tutorial?\\nIt takes less than a minute.\" [Yes] [No]");
        }

        /// <summary>
        /// Each answer loads its own scene: Yes loads Tutorial and No loads Main.
        /// </summary>
        [Theory]
        [InlineData("Yes", "Tutorial")]
        [InlineData("No", "Main")]
        public void TitleDialogLoadsTheChosenScene(string answer, string scene)
        {
            Game.Load("Title");
            // 4.5 s lets the intro finish so that Begin can be pressed.
            Game.Seconds(4.5f);
            Game.Press("Begin");
            Game.Run(60);
            Game.Press(answer);
            Sees("scene " + scene);
        }

        [Fact]
        public void TutorialWalksThroughToMain()
        {
            Game.Load("Tutorial");
            Game.Run(1);
            Sees("dialog \"Gardening Angel\"");
            Game.Press("Yes?");
            Sees("dialog \"Kung Fu?\"");
            Game.Press("K");
            Sees("dialog \"Gather Seeds\"");
            Game.Press("Yup");
            Game.Run(40);
            // Walking up for 45 frames collects the first seed.
            Game.Run(45, KeyCode.UpArrow);
            Game.Run(30);
            Sees("dialog \"Plant Flowers\"");
            Assert.Equal(1, Hero.Instance.Seeds);
            Game.Press("Hmm");
            // Twenty frames of X plant a flower, and after 5.5 s another 30 frames of X raise the
            // score.
            Game.Run(20, KeyCode.X);
            Sees("dialog \"Harvest Flowers\"");
            Assert.Equal(1, FlowerManager.Instance.FlowerCount);
            Game.Press("Sure");
            Game.Seconds(5.5f);
            Game.Run(30, KeyCode.X);
            Assert.True(Session.Instance.Score > 0);
            Sees("dialog \"Open Crates\"");
            Game.Press("Yeehaw!");
            // Moved to x = 1.5 so that three 40-frame Z bursts open the crates and leave 6 seed
            // pickups.
            Hero.Instance.transform.position = new Vector3(1.5f, 0, 0);
            Game.Run(8);
            for (int i = 0; i < 3; i++) Game.Run(40, KeyCode.Z);
            Assert.Equal(6, Game.All<PickupSeeds>().Length);
            Game.Seconds(3.2f);
            Sees("dialog \"You're Ready\"");
            Game.Press("Aliens?");
            // The final line fades to black while still in Tutorial, and Main loads 20 frames
            // later.
            Game.Run(70);
            Sees("fader (0.00, 0.00, 0.00, 1.00)");
            Sees("scene Tutorial");
            Game.Run(20);
            Sees("scene Main");
        }

        [Fact]
        public void TutorialBrokenFlowerGivesNoScoreAndANewPacket()
        {
            Game.Tutorial();
            Game.Run(50);
            // Placed just below a seed pickup so that the hero collects it.
            Hero.Instance.transform.position = Game.All<PickupSeeds>()[0].transform.position - Vector3.up * 0.15f;
            Game.Run(30);
            Game.Press("Hmm");
            Game.Run(20, KeyCode.X);
            Game.Press("Sure");
            Game.Seconds(5.2f);
            // Shift with Down removes the planted flower. No score is given, a Careful dialog
            // appears, and one new pickup is provided.
            Game.Run(10, KeyCode.LeftShift, KeyCode.DownArrow);
            Assert.Equal(0, FlowerManager.Instance.FlowerCount);
            Game.Seconds(1.2f);
            Assert.Equal(0, Session.Instance.Score);
            Sees("dialog \"Careful!\"");
            Game.Press("OK");
            Assert.Single(Game.All<PickupSeeds>());
            // Walking down regains a seed and returns to the planting step.
            Game.Run(35, KeyCode.DownArrow);
            Game.Run(30);
            Assert.Equal(1, Hero.Instance.Seeds);
            Sees("dialog \"Plant Flowers\"");
        }

        [Fact]
        public void TutorialSkipFadesOutToMain()
        {
            Game.Load("Tutorial");
            Game.Run(1);
            // Skip hides the dialog and button at once, and the fade and Main load follow.
            Game.Press("Skip");
            Assert.DoesNotContain("dialog", Game.Shown);
            Assert.DoesNotContain("button Skip", Game.Shown);
            Game.Run(60);
            Sees("fader (0.00, 0.00, 0.00, 1.00)");
            Sees("scene Tutorial");
            Game.Run(25);
            Sees("scene Main");
        }

        [Fact]
        public void PracticeDummyCracksThenBreaks()
        {
            Game.Tutorial();
            var dummy = Game.All<PracticeDummy>()[0];
            // Three 40-frame Z bursts: after the first the normal look remains, after the second
            // it shows cracked, and the third kills and leaves 4 rigidbody pieces.
            Hero.Instance.transform.position = new Vector3(-1.5f, 0, 0);
            Game.Run(40, KeyCode.Z);
            Assert.True(dummy._normal.activeSelf);
            Game.Run(40, KeyCode.Z);
            Assert.False(dummy._normal.activeSelf);
            Assert.True(dummy._cracked.activeSelf && dummy.IsAlive());
            Game.Run(40, KeyCode.Z);
            Assert.False(dummy.IsAlive());
            Assert.Equal(4, dummy._cracked.GetComponentsInChildren<Rigidbody>().Length);
        }

        [Fact]
        public void DialogPausesTheWorldButNotTheUi()
        {
            Game.Load("Tutorial");
            Game.Run(1);
            // While a dialog is up, deltaTime is 0 and holding Up does not move the hero, yet a
            // 0.25 s UI fade still completes within 15 frames.
            Game.Run(20, KeyCode.UpArrow);
            Assert.Equal(0, Time.deltaTime);
            Assert.Equal(Vector3.zero, Hero.Instance.transform.position);
            CanvasFader.Instance.FadeOutToColor(Color.black, 0.25f);
            Game.Run(15);
            Sees("fader (0.00, 0.00, 0.00, 1.00)");
            Game.Press("Yes?");
            Sees("dialog \"Kung Fu?\"");
            // Once the dialogs close, movement works again.
            Game.Press("K", "Yup");
            Game.Run(20, KeyCode.UpArrow);
            Assert.True(Hero.Instance.transform.position.z > 1);
        }
    }
}
