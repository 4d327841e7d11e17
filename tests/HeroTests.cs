/*
 * Plays the hero through scripted frames at 60 a second. Each test loads the Tutorial or Main
 * scene, places the hero or spawns objects, holds keys for a number of frames with Game.Run or
 * Game.Seconds, then checks positions, counts, score and what Game.Shown renders. Game.Run lets go
 * of its keys afterwards, but an axis set with Stick stays until set back, hence the Stick(0)
 * calls. Z attacks, X reaches down, and Shift held with a direction walks where the direction
 * alone sprints.
 */
using System.Linq;
using Bralerix;
using Prototype;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HeroTests
    {
        const KeyCode Z = KeyCode.Z, X = KeyCode.X, Shift = KeyCode.LeftShift, Right = KeyCode.RightArrow;

        // Tutorial with its dialogs closed: hero at the origin facing -z, world running.
        static Hero Tut()
        {
            Game.Load("Tutorial");
            Game.Run(1);
            PopupDialog.Close();
            App.Instance.Unpause();
            Game.Run(10);
            return Hero.Instance;
        }

        static int Flowers => FlowerManager.Instance.FlowerCount;
        static Vector3 Pos => Hero.Instance.transform.position;

        static void Stick(float x)
        {
            Input.SetAxis("LeftStickX", x);
        }

        [Fact]
        public void MovementWalksSprintsTurnsStaysInLevelAndCameraFollows()
        {
            var hero = Game.Level().transform;
            // Half a second at 2.5/s adds about 1.25 on x.
            Game.Run(30, Right, Shift); // walk 2.5/s
            Assert.InRange(Pos.x, 1.2f, 1.3f);
            Assert.True(hero.forward.x > 0.99f);
            Game.Run(30, Right); // sprint 7/s
            // Half a second at 7/s adds 3.5, about 4.75 in all.
            Assert.InRange(Pos.x, 4.6f, 4.8f);
            Assert.Contains("anim Dash_Forward", Game.Shown);
            Game.Run(30, Right, Shift); // StopSprint from the sprint walks
            // Another half second of walking adds about 1.25, near 6.0.
            Assert.InRange(Pos.x, 5.8f, 6.1f);
            Stick(0.5f); // under 0.7 walks at half speed
            Game.Run(30);
            // Half of 2.5/s for half a second adds about 0.6.
            Assert.InRange(Pos.x, 6.4f, 6.8f);
            Stick(-1f);
            Game.Run(30);
            Assert.True(hero.forward.x < -0.9f);
            Stick(0);
            // (8.5, 0, 8) is about 11.67 from the origin, and half a second of moving up along +z
            // would carry her past 12, yet she ends exactly 12 away, so the level holds her within
            // that radius.
            hero.position = new Vector3(8.5f, 0, 8);
            Game.Run(30, KeyCode.UpArrow);
            Assert.Equal(12f, Pos.magnitude, 3);
            Game.Run(1);
            Assert.Equal(Pos.x, Camera.main.transform.position.x, 3);
        }

        [Fact]
        public void AttackChainsJabCrossKickLungingAtTheTargetWithOneDamageAHit()
        {
            var hero = Tut();
            var dummy = Game.All<PracticeDummy>().Single();
            hero.transform.position = new Vector3(-1.5f, 0, 0);
            // Camera distance before the attack, so the check below can show the camera moving in
            // by more than 4 during it.
            float far = Vector3.Distance(Camera.main.transform.position, Pos);
            Game.Run(1, Z);
            Assert.Contains("anim Jab_Left", Game.Shown);
            Game.Run(1, Z); // pressed again in the window
            Game.Run(16);
            // The jab lunges her about 0.5 further along −x from −1.5 and turns her to face −x.
            Assert.InRange(Pos.x, -2.05f, -1.95f);
            Assert.True(hero.transform.forward.x < -0.99f);
            Assert.True(Vector3.Distance(Camera.main.transform.position, Pos) < far - 4);
            // Uncracked after the jab; the cross cracks the dummy and the kick leaves it dead.
            Assert.True(dummy._normal.activeSelf);
            Game.Run(1);
            Assert.Contains("anim Cross_Right", Game.Shown);
            Game.Run(1, Z);
            Game.Run(17);
            Assert.True(dummy._cracked.activeSelf);
            Assert.Contains("anim Kick_Front", Game.Shown);
            Game.Run(10);
            Assert.False(dummy.IsAlive());
        }

        [Fact]
        public void CrateIsPushedCrackedThenBrokenIntoDebrisAndSixSeeds()
        {
            var hero = Tut();
            var crate = Game.All<Tutorial>().Single()._crate.GetComponent<Crate>();
            crate.gameObject.SetActive(true);
            hero.transform.position = new Vector3(1.5f, 0, 0);
            Game.Run(1, Z);
            Game.Run(3);
            // Three frames into the attack the camera has not yet matched the hero's x.
            Assert.NotEqual(Pos.x, Camera.main.transform.position.x, 2);
            Game.Run(36);
            // The first hit only pushes the crate to about x 3.3; the second cracks it and the
            // third breaks it into four debris bodies and six seeds.
            Assert.InRange(crate.transform.position.x, 3.25f, 3.35f);
            Assert.False(crate._cracked.activeSelf);
            Game.Run(1, Z);
            Game.Run(39);
            Assert.True(crate._cracked.activeSelf);
            Game.Run(1, Z);
            Game.Run(10);
            Assert.Equal(4, crate._cracked.GetComponentsInChildren<Rigidbody>().Length);
            Assert.Equal(6, SeedManager.Instance.SeedCount);
            Game.Seconds(2.7f);
            // A destroyed Unity object tests false, so the crate lasts 2.7 s after breaking and is
            // gone 0.3 s later.
            Assert.True(crate);
            Game.Seconds(0.3f);
            Assert.False(crate);

            // A killing hit from full health breaks the whole model too.
            var whole = Object.Instantiate(Scenes.CratePrefab, new Vector3(-3, 0.5f, 0), Quaternion.identity).GetComponent<Crate>();
            Game.Run(1);
            whole.TakeDamage(3, Vector3.forward);
            Assert.False(whole._normal.activeSelf);
            Assert.Equal(4, whole._cracked.GetComponentsInChildren<Rigidbody>().Length);
        }

        [Fact]
        public void SeedPacketFliesOutLandsAndFliesToTheTouchingHero()
        {
            var hero = Tut();
            // One flies out through the hero's pickup box, bumping her body; one starts below y = -10.
            Session.Instance.SpawnSeed(new Vector3(0.3f, 0.5f, 0), Vector3.forward);
            Session.Instance.SpawnSeed(new Vector3(0, -10.5f, 0), Vector3.forward);
            Game.Seconds(1.5f);
            // Only the packet that flew out is left after 1.5 s, lying 2 to 3 along z, and the
            // hero has not picked it up.
            var packet = Game.All<PickupSeeds>().Single();
            Assert.InRange(packet.transform.position.z, 2f, 3f);
            Assert.Equal(0, hero.Seeds);
            // Standing the hero right under the packet at ground height lets it fly to her: within
            // 25 frames she holds the seed and the packet is gone.
            hero.transform.position = packet.transform.position - Vector3.up * packet.transform.position.y;
            Game.Run(25);
            Assert.Equal(1, hero.Seeds);
            Assert.False(packet);
            Assert.Equal(0, SeedManager.Instance.SeedCount);
        }

        [Fact]
        public void ReachDownPlantsAFlowerHalfAUnitAheadForASeed()
        {
            var hero = Tut();
            hero.AdjustSeeds(1);
            Game.Run(1, X);
            Game.Run(20);
            var flower = Game.All<Flower>().Single();
            // Facing −z from the origin, the flower goes in at z −0.5, using her one seed.
            Assert.Equal(-0.5f, flower.transform.position.z, 3);
            Assert.Equal(0, hero.Seeds);
            Assert.Equal(1, Flowers);
            // Planting leaves the attack colliders off: standing at the dummy doesn't hit it.
            hero.transform.position = new Vector3(-3, 0, 1.5f);
            Game.Run(5);
            Assert.True(Game.All<PracticeDummy>().Single()._normal.activeSelf);
        }

        [Fact]
        public void FlowerGrowsRingsWhenReadyAndHarvestScoresByRipeness()
        {
            var hero = Tut();
            hero.AdjustSeeds(2);
            Game.Run(1, X);
            // 4.5 s after planting there is no selection ring; by 7.5 s one shows at the flower's
            // spot.
            Game.Seconds(4.5f);
            Assert.DoesNotContain("SelectionRing", Game.Shown);
            Game.Seconds(3);
            Assert.Contains("SelectionRing (0.00, 0.00, -0.50)", Game.Shown);
            Game.Run(1, X);
            Game.Run(30);
            Assert.Equal(0, Flowers);
            // A harvest at about 7.5 s scores 500.
            Assert.Equal(500, Session.Instance.Score);
            Assert.Contains("text ScoreAlert: 500", Game.Shown);
            var rainbow = Game.All<RainbowText>().Single();
            Assert.False(rainbow.enabled);
            // The second seed is planted and harvested after 10.5 s, worth 2000, bringing the
            // score to 2500 and turning the rainbow text on.
            Game.Run(1, X);
            Game.Seconds(10.5f);
            Game.Run(1, X);
            Game.Run(20);
            Assert.Equal(2500, Session.Instance.Score);
            Assert.Contains("text ScoreAlert: 2000", Game.Shown);
            Assert.True(rainbow.enabled);
        }

        [Fact]
        public void TouchingARipeGlassFlowerShattersItForNoScore()
        {
            var hero = Tut();
            hero.AdjustSeeds(1);
            Game.Run(1, X);
            Game.Seconds(6);
            var flower = Game.All<Flower>().Single();
            // Stepping 5 away for a frame ends any touch, so coming back to 0.3 starts a new one.
            hero.transform.position = new Vector3(0, 0, 5);
            Game.Run(1);
            hero.transform.position = new Vector3(0, 0, 0.3f); // only her trigger boxes touch it
            Game.Run(5);
            Assert.Equal(1, Flowers);
            // Walking down into the ripe flower for 20 frames shatters it: it is gone, no score is
            // given, and its first stem now has a Rigidbody.
            Game.Run(20, KeyCode.DownArrow, Shift);
            Assert.Equal(0, Flowers);
            Assert.Equal(0, Session.Instance.Score);
            Assert.True(flower._stems[0].GetComponent<Rigidbody>());
        }

        [Fact]
        public void HudShowsSeedsAndPromptsForTheDeviceInUse()
        {
            Game.Load("Main");
            // One frame of arrow input makes the keyboard current, so the start prompt names Z; a
            // full stick push then switches it to X.
            Game.Run(1, KeyCode.LeftArrow);
            Assert.Contains("Press (Z) to start", Game.Shown);
            Assert.DoesNotContain("Press (X)", Game.Shown);
            Stick(1);
            Game.Run(1);
            Stick(0);
            Assert.Contains("Press (X) to start", Game.Shown);
            Assert.DoesNotContain("Press (Z)", Game.Shown);
            // JoystickButton2, bound to Attack, starts the level; the HUD then shows the seed
            // count and the crate hint.
            Game.Run(1, KeyCode.JoystickButton2);
            Game.Run(1);
            Assert.DoesNotContain("to start", Game.Shown);
            Assert.Contains("text SeedCount: 0", Game.Shown);
            Assert.Contains("Break crates for seeds", Game.Shown);
            Assert.Contains("Plant seeds, harvest flowers", Game.Shown);
            // With seeds and a flower in the level, both plant and harvest prompts show for the
            // gamepad in use and the crate hint goes.
            Hero.Instance.AdjustSeeds(2);
            Object.Instantiate(Scenes.FlowerPrefab, new Vector3(5, 0, 5), Quaternion.identity);
            Game.Run(1);
            string shown = Game.Shown;
            Assert.Contains("text SeedCount: 2", shown);
            Assert.Contains("Gamepad: (A) Plant", shown);
            Assert.Contains("Gamepad: (A) Harvest", shown);
            Assert.DoesNotContain("Keyboard", shown);
            Assert.DoesNotContain("Break crates", shown);
            // Two frames of Shift alone switch the prompts to the keyboard; dropping back to no
            // seeds brings the crate hint back.
            Game.Run(2, KeyCode.LeftShift);
            shown = Game.Shown;
            Assert.Contains("Keyboard: (X) Plant", shown);
            Assert.Contains("Keyboard: (X) Harvest", shown);
            Assert.DoesNotContain("Gamepad", shown);
            Hero.Instance.AdjustSeeds(-2);
            Game.Run(1);
            Assert.Contains("Break crates for seeds", Game.Shown);
        }

        [Fact]
        public void PickupFlowerIsClaimedByTheHeroOnceReadyAndHarvested()
        {
            Tut();
            var flower = Object.Instantiate(Scenes.FlowerPrefab, new Vector3(0.6f, 0, 0), Quaternion.identity);
            // A flower 0.6 from the hero gets a kinematic Rigidbody and a PickupFlower pivoting on
            // itself.
            flower.AddComponent<Rigidbody>().isKinematic = true;
            var pickup = flower.AddComponent<PickupFlower>();
            pickup._pivot = flower.transform;
            Game.Seconds(6);
            Assert.Equal(1, Flowers);
            // Once it is marked ready, two frames are enough for the hero to claim it: the count
            // drops, the score rises and the object is destroyed.
            pickup.SetReadyForPickup();
            Game.Run(2);
            Assert.Equal(0, Flowers);
            Assert.True(Session.Instance.Score > 0);
            Assert.False(flower);
        }

        [Fact]
        public void EditorKeysHurtHealAddSeedsScoreShatterAndStripArmour()
        {
            var hero = Game.Level();
            var mesh = Object.Instantiate(Scenes.ShooterPrefab, new Vector3(0, 0, 8), Quaternion.identity).GetComponent<EnemyMesh>();
            // Between them Alpha8 and Alpha0 give one seed and a score of 100, and that seed is
            // then planted.
            Game.Run(1, KeyCode.Alpha8);
            Game.Run(1, KeyCode.Alpha0);
            Assert.Equal(1, hero.Seeds);
            Assert.Equal(100, Session.Instance.Score);
            Game.Run(1, X);
            Game.Run(20);
            Assert.Equal(1, Flowers);
            // B shatters the flower; H leaves health at 2 and J brings it back to 3.
            Game.Run(1, KeyCode.B);
            Assert.Equal(0, Flowers);
            Game.Run(1, KeyCode.H);
            Assert.Equal(2, hero.Health);
            Game.Run(1, KeyCode.J);
            Assert.Equal(3, hero.Health);
            // Alpha2 cracks the shooter's armour and Alpha3 strips both the cracked armour and the
            // outer pants.
            Game.Run(1, KeyCode.Alpha2);
            Assert.True(mesh._crackedArmor.activeSelf);
            Game.Run(1, KeyCode.Alpha3);
            Assert.False(mesh._crackedArmor.activeSelf);
            Assert.False(mesh._outerPants.activeSelf);
        }

        [Fact]
        public void ReachDownNeedsSeedsAndAHalfGrownFlowerWhichTouchLeavesWhole()
        {
            var hero = Tut();
            // With no seeds, X plants nothing.
            Game.Run(1, X);
            Game.Run(20);
            Assert.Equal(0, Flowers);
            hero.AdjustSeeds(2);
            Game.Run(1, X);
            Game.Seconds(4); // under half grown: X neither harvests nor plants
            Game.Run(1, X);
            Game.Run(20);
            Assert.Equal(1, Flowers);
            Assert.Equal(1, hero.Seeds);
            Assert.Equal(0, Session.Instance.Score);
            // Walking into the half-grown flower leaves it in place, unlike the ripe glass one.
            Game.Run(10, KeyCode.DownArrow, Shift);
            Assert.Equal(1, Flowers);
        }
    }
}
