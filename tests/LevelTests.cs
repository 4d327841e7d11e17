/*
 * Plays the Main level through the Game harness and checks its rules from the outside: the intro
 * pause, enemy spawning, shooter behaviour, damage, death and respawn, game over, level
 * progression and visual motion. Each test loads or sets up a level and advances frames, sometimes
 * holding keys. It then asserts on the hero, the session and spawned objects, or on the text lines
 * in Game.Shown and the sounds captured by Game.Heard. The private helpers spawn shooters or
 * projectiles at fixed spots, measure ground distance, and destroy every crate so that a level can
 * count as cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prototype;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Places a shooter on the ground plane at (x, 0, z) with no rotation and returns its
        /// EnemyShooter component.
        /// </summary>
        private static EnemyShooter Spawn(float x, float z) =>
            Object.Instantiate(Scenes.ShooterPrefab, new Vector3(x, 0f, z), Quaternion.identity).GetComponent<EnemyShooter>();

        /// <summary>
        /// Fires a projectile from (0, 0.75, z) facing +Z, so a negative z sends it toward the
        /// origin and a positive z sends it away from it.
        /// </summary>
        private static GameObject Shoot(float z) =>
            Object.Instantiate(Scenes.ProjectilePrefab, new Vector3(0f, 0.75f, z), Quaternion.LookRotation(Vector3.forward, Vector3.up));

        /// <summary>
        /// Distance on the horizontal plane only. Copying b's height into the local copy of a
        /// removes the vertical gap, so (3, 9, 4) against (0, 0, 0) gives 5.
        /// </summary>
        private static float Flat(Vector3 a, Vector3 b)
        {
            a.y = b.y;
            return Vector3.Distance(a, b);
        }

        /// <summary>
        /// Unity defers Destroy to the end of the frame, so callers advance time before they rely
        /// on the crates being gone.
        /// </summary>
        private static void ClearCrates()
        {
            foreach (Crate crate in Game.All<Crate>()) Object.Destroy(crate.gameObject);
        }

        [Fact]
        public void Intro_PausesUnderWhiteUntilAttack()
        {
            Game.Load("Main");
            // With timeScale at 0, holding LeftArrow for 30 frames must leave the hero at the
            // origin and the white fader and level card in place.
            Game.Run(30, KeyCode.LeftArrow);
            Assert.Contains("text LevelName: LEVEL ONE", Game.Shown);
            Assert.DoesNotContain("FINAL STAGE", Game.Shown);
            Assert.Contains("fader (1.00, 1.00, 1.00, 1.00)", Game.Shown);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(Vector3.zero, Hero.Instance.transform.position);

            // A single frame of Z dismisses the card, clears the fader and restores normal time.
            Game.Run(1, KeyCode.Z);
            Assert.DoesNotContain("LEVEL ONE", Game.Shown);
            Assert.Contains("fader (0.00, 0.00, 0.00, 0.00)", Game.Shown);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void Enemies_SpawnAfterTwoSecondsUpToCap_AwayFromObjects()
        {
            Game.Load("Main");
            Game.Run(1);
            Game.Run(1, KeyCode.Z);
            Hero.Instance.CanBeHurt = false;
            var flowers = new List<GameObject>();
            // A 9 by 9 grid at 4-unit spacing from -16 to 16, minus the origin, gives 80 flowers
            // that spawn points must keep away from.
            for (int x = -16; x <= 16; x += 4)
                for (int z = -16; z <= 16; z += 4)
                    if (x != 0 || z != 0) flowers.Add(Object.Instantiate(Scenes.FlowerPrefab, new Vector3(x, 0f, z), Quaternion.identity));
            Game.Run(1);
            // Registered flowers kept still, so the field stays cheap to run.
            flowers.ForEach(flower => flower.SetActive(false));
            // Snapshot of flower and crate positions that every new spawn point is checked
            // against.
            var others = flowers.Concat(Game.All<Crate>().Select(c => c.gameObject)).Select(o => o.transform.position).ToArray();
            int first = 1, max = 0;
            // Counts frames from 2, records the frame when the first shooter appears, and tracks
            // the largest count seen. Each time the count rises, the newest shooter (last in
            // Game.All) must be at least 2 ground units from every flower and crate.
            for (int frame = 2; frame <= 660; frame++)
            {
                Game.Run(1);
                EnemyShooter[] shooters = Game.All<EnemyShooter>();
                if (shooters.Length > max)
                {
                    if (max == 0) first = frame;
                    Vector3 spot = shooters.Last().transform.position;
                    Assert.All(others, other => Assert.True(Flat(other, spot) >= 2f));
                }
                max = Math.Max(max, shooters.Length);
            }
            // A first spawn between frames 118 and 125 brackets the two-second delay, and the
            // count must reach a cap of 2 but never exceed it.
            Assert.InRange(first, 118, 125);
            Assert.Equal(2, max);
        }

        [Fact]
        public void Shooter_WandersAimsFiresCoolsDownClosesIn_InPaletteColours()
        {
            Game.Level();
            // Invulnerability keeps the hero alive through waits of up to 600 frames.
            Hero.Instance.CanBeHurt = false;
            EnemyShooter near = Spawn(0f, -4f);
            GameObject projectile = null;
            string sounds = Game.Heard(() =>
            {
                // Allows up to 600 frames for the near shooter to wander, aim and fire, and stops
                // at the first ProjectileShooter.
                for (int i = 0; i < 600 && projectile == null; i++)
                {
                    Game.Run(1);
                    projectile = Game.All<ProjectileShooter>().FirstOrDefault()?.gameObject;
                }
            });
            Assert.Contains("sfx_enemy_shoot", sounds);
            Vector3 aim = Hero.Instance.transform.position - projectile.transform.position;
            aim.y = 0f;
            // Aim is compared on the flat plane: a dot product above 0.9999 means the shot faces
            // the hero to within about 0.8 degrees.
            Assert.True(Vector3.Dot(projectile.transform.forward, aim.normalized) > 0.9999f);
            Vector3 spot = near.transform.position;
            // While wandering, the shooter stayed within 5 ground units of its spawn point.
            Assert.True(Flat(spot, new Vector3(0f, 0f, -4f)) <= 5f);
            // During the 25 frames after firing there is no second shot and the shooter does not
            // move.
            Assert.DoesNotContain("sfx_enemy_shoot", Game.Heard(() => Game.Run(25)));
            Assert.Equal(spot, near.transform.position);

            // A shooter spawned 11 units out must close to under 10 within 7 seconds.
            EnemyShooter far = Spawn(0f, 11f);
            Game.Seconds(7f);
            Assert.True(far.DistanceToHero < 10f);

            Renderer[] parts = near.GetComponentsInChildren<Renderer>();
            var block = new MaterialPropertyBlock();
            parts.First(r => r.name == "Torso").GetPropertyBlock(block);
            Assert.Equal(new Color(1f, 0f, 0f), block.GetColor("_Color"));
            parts.First(r => r.name == "Head").GetPropertyBlock(block);
            Assert.Equal(new Color(1f, 0.8f, 0.6f), block.GetColor("_Color"));

            // Six shooters in a row at z = 5. Across them, guns must sit under both HandL and
            // HandR, so each hand is used at least once.
            EnemyShooter[] crowd = Enumerable.Range(0, 6).Select(i => Spawn(i, 5f)).ToArray();
            Game.Run(1);
            string[] hands = crowd.Select(e => e.Gun.transform.parent.name).Distinct().OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "HandL", "HandR" }, hands);
        }

        [Fact]
        public void Enemy_CrackedNakedDeadOnThirdHit()
        {
            Game.Level();
            // Placed close on -Z so that 20 frames of the Z attack land the first hit, which swaps
            // normal armour for cracked.
            EnemyShooter shooter = Spawn(0f, -1.5f);
            var mesh = shooter.GetComponent<EnemyMesh>();
            Game.Run(1);
            Game.Run(20, KeyCode.Z);
            Assert.True(mesh._crackedArmor.activeSelf);
            Assert.False(mesh._normalArmor.enabled);

            var health = shooter.GetComponent<EnemyHealth>();
            // The second and third hits come straight through TakeDamage. The second strips the
            // cracked armour and outer pants but leaves the shooter alive.
            health.TakeDamage(1, Vector3.forward);
            Assert.False(mesh._crackedArmor.activeSelf);
            Assert.False(mesh._outerPants.activeSelf);
            Assert.True(shooter);

            health.TakeDamage(1, Vector3.forward);
            // The destroyed shooter compares false only after a frame has run.
            Game.Run(1);
            Assert.False(shooter);
            Assert.DoesNotContain("Shooter", Game.Shown);
        }

        [Fact]
        public void Projectile_HurtsKnocksBackAndBrieflyShields()
        {
            Game.Level();
            Hero hero = Hero.Instance;
            GameObject projectile = Shoot(-3f);
            // Waits up to 60 frames for the shot from z = -3 to reach the hero.
            for (int i = 0; i < 60 && hero.Health == 3; i++) Game.Run(1);
            Assert.Equal(2, hero.Health);
            Assert.False(hero.CanBeHurt);
            Assert.Contains("anim Hurt", Game.Shown);
            Assert.Contains("icon HeartFull1", Game.Shown);
            Assert.DoesNotContain("icon HeartFull2", Game.Shown);
            Assert.False(projectile);

            // Thirty frames later the hit has pushed the hero past z = 0.3, away from the shot,
            // and the shield has ended.
            Game.Run(30);
            Assert.True(hero.transform.position.z > 0.3f);
            Assert.True(hero.CanBeHurt);
        }

        [Fact]
        public void Death_SinksDropsSeedsFadesAndRespawnsWithALife()
        {
            Game.Level();
            Hero hero = Hero.Instance;
            // Of ten seeds held at death, 8 are dropped as pickups and 2 are kept.
            hero.AdjustSeeds(10);
            Quaternion facing = hero.transform.rotation;
            // Removing 3 health empties the hero's health and starts the death sequence.
            hero.AdjustHealth(-3);
            Game.Seconds(2.5f);
            Assert.True(hero.transform.position.y < -1f);
            Assert.NotEqual(facing, hero.transform.rotation);
            Assert.Equal(2, hero.Seeds);
            Assert.Equal(8, Game.All<PickupSeeds>().Length);
            Assert.Contains("icon Life1", Game.Shown);

            // By 3.5 s the hero is gone behind a black fade. By 4.5 s a new hero with 3 health
            // exists and lives have dropped to 1.
            Game.Seconds(1f);
            Assert.False(Hero.Instance);
            Assert.Contains("fader (0.00, 0.00, 0.00, 1.00)", Game.Shown);

            Game.Seconds(1f);
            Assert.True(Hero.Instance);
            Assert.Equal(3, Hero.Instance.Health);
            Assert.Equal(1, Session.Instance.Lives);
            Assert.Contains("icon Life0", Game.Shown);
            Assert.DoesNotContain("icon Life1", Game.Shown);
        }

        [Fact]
        public void GameOver_WithNoLivesShowsScore_OkLoadsTitle()
        {
            Game.Level();
            Session.Instance.AdjustScore(1500);
            // Three deaths, each given the 4.5 s that a death-to-respawn cycle takes, use up all
            // lives.
            for (int life = 0; life < 3; life++)
            {
                Hero.Instance.AdjustHealth(-3);
                Game.Seconds(4.5f);
            }
            // With no lives left the bonus is 0 x 3000, so the final score equals the 1,500
            // banked.
            Assert.Contains("text GameOverScore: Score 1,500\\nLives 0 x 3000", Game.Shown);
            Assert.Contains("text FinalScore: Final Score 1,500", Game.Shown);
            Game.Click("OK");
            Game.Run(1);
            Assert.Contains("scene Title", Game.Shown);
        }

        [Fact]
        public void LevelComplete_AfterASecondWithNothingLeft_ThenNextLevelsThenGameOver()
        {
            Game.Level();
            Session.Instance.AdjustScore(1000);
            Hero.Instance.AdjustSeeds(1);
            // With the crates gone but one seed still held, the level must not end.
            ClearCrates();
            Game.Seconds(1.5f);
            Assert.DoesNotContain("LEVEL", Game.Shown);
            // Dropping seeds to zero starts the completion delay. The level is not complete after
            // 55 frames but is complete by 65.
            Hero.Instance.AdjustSeeds(-1);
            Game.Run(55);
            Assert.DoesNotContain("LEVEL", Game.Shown);
            Game.Run(10);
            Assert.Contains("text LevelName: LEVEL TWO", Game.Shown);
            Assert.DoesNotContain("FINAL STAGE", Game.Shown);
            Assert.Equal(3, Game.All<Crate>().Length);

            // Z dismisses the level card before the level is cleared again.
            Game.Run(1, KeyCode.Z);
            ClearCrates();
            Game.Seconds(1.2f);
            Assert.Contains("text LevelName: LEVEL THREE", Game.Shown);
            Assert.Contains("text FinalStage: FINAL STAGE", Game.Shown);

            Game.Run(1, KeyCode.Z);
            ClearCrates();
            Game.Seconds(1.2f);
            // The final score of 7,000 is 1,000 banked plus 2 remaining lives x 3,000.
            Assert.Contains("text GameOverScore: Score 1,000\\nLives 2 x 3000", Game.Shown);
            Assert.Contains("text FinalScore: Final Score 7,000", Game.Shown);
        }

        [Fact]
        public void MotionEffects_WingsFlapRainbowTextAndProjectileColoursCycle()
        {
            Game.Level();
            Session.Instance.AdjustScore(2000);
            GameObject projectile = Shoot(3f);
            Game.Run(1);
            Transform wing = Hero.Instance.GetComponentsInChildren<Wing>()[0].transform;
            var text = Game.All<RainbowText>()[0].GetComponent<UnityEngine.UI.Text>();
            var block = new MaterialPropertyBlock();
            projectile.GetComponent<Renderer>().GetPropertyBlock(block);
            (Quaternion, Color, Color) before = (wing.localRotation, text.color, block.GetColor("_Color"));
            Game.Run(5);
            projectile.GetComponent<Renderer>().GetPropertyBlock(block);
            Assert.NotEqual(before.Item1, wing.localRotation);
            Assert.NotEqual(before.Item2, text.color);
            Assert.NotEqual(before.Item3, block.GetColor("_Color"));
        }

        [Fact]
        public void Rules_HitWhileHurtDoesNothing_KillPostponesNextSpawn()
        {
            Game.Level();
            // Shots from -3 and -4 arrive one after another. The second lands during the shield,
            // so health drops only once, from 3 to 2.
            Shoot(-3f);
            Shoot(-4f);
            Game.Run(30);
            Assert.Equal(2, Hero.Instance.Health);

            Hero.Instance.CanBeHurt = false;
            Game.Seconds(2f);
            // Exactly one shooter exists at 2 s, and it is killed at 5.5 s.
            EnemyShooter shooter = Game.All<EnemyShooter>().Single();
            Game.Seconds(3.5f);
            shooter.GetComponent<EnemyHealth>().TakeDamage(3, Vector3.forward);
            // None has appeared 3 s after the kill, yet one exists 2.5 s later, so the kill pushed
            // back the next spawn.
            Game.Seconds(3f);
            Assert.Empty(Game.All<EnemyShooter>());
            Game.Seconds(2.5f);
            Assert.Single(Game.All<EnemyShooter>());
        }
    }
}
