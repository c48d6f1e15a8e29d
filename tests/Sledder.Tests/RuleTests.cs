/*
 * Checks the game's rules against one Game1 that the class fixture builds once by running the
 * program on an empty script, so every test starts from a loaded first hill. All private members
 * are reached through Play's reflection helpers, so a renamed field or a changed parameter list
 * fails here at run time, not at compile time. xUnit makes a new RuleTests for each test but
 * shares the fixture, so the constructor resets the records each test relies on, while sled and
 * gate state carries over and each test resets what it needs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CustomAvatarAnimation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Sledder.Tests
{
    /// <summary>A game that has loaded the first hill, shared by the rule tests.</summary>
    public class LoadedGame
    {
        /// <summary>
        /// xUnit creates this once for the whole RuleTests class, so every test sees the same game
        /// and must not count on state another test left.
        /// </summary>
        public Game1 Game = Play.Loaded();
    }

    /// <summary>The rules that play rests on, reached through the game as it stands after loading.</summary>
    public class RuleTests : IClassFixture<LoadedGame>
    {
        readonly Game1 game;

        /// <summary>
        /// Runs before every test: restores the default scores, then zeroes the bail, jump and
        /// speed records and puts both hill times back to the unplayed 599.995.
        /// </summary>
        public RuleTests(LoadedGame loaded)
        {
            game = loaded.Game;
            Play.Call(game, "loadDefaultScores");
            SetRecords(bailtime: 0, jumptime: 0, topspeed: 0);
        }

        /// <summary>
        /// Any record not named keeps the default, which for L1 and L2 is the unplayed time, so a
        /// call resets everything it does not set. The struct or object read through reflection is
        /// written back at the end; if gameData holds a value type, GetValue returns a boxed copy
        /// and the changes would otherwise be lost.
        /// </summary>
        void SetRecords(float L1 = 599.995f, float L2 = 599.995f, float bailtime = 0, float jumptime = 0, float topspeed = 0)
        {
            object data = Play.Get(game, "gameData");
            // GetField with no flags finds only public fields, so each name must match a public
            // field of gameData exactly, or GetField returns null and SetValue throws.
            foreach (var field in new[] { ("L1", L1), ("L2", L2), ("bailtime", bailtime), ("jumptime", jumptime), ("topspeed", topspeed) })
                data.GetType().GetField(field.Item1).SetValue(data, field.Item2);
            Play.Set(game, "gameData", data);
        }

        /// <summary>
        /// Category 0 rows count lower as better, so exactly 22 earns bronze and 22.01 earns
        /// nothing; category 8 rows count higher as better, so 1.2 earns bronze, 1.19 nothing and
        /// 2.8 platinum. Both marks are inclusive.
        /// </summary>
        [Theory]
        [InlineData(0, 22f, 1)]        // a time row: at the bronze mark
        [InlineData(0, 22.01f, 0)]     // just over it
        [InlineData(0, 17.5f, 3)]
        [InlineData(0, 16.5f, 4)]
        [InlineData(0, 599.995f, 0)]   // the unplayed default
        [InlineData(8, 1.2f, 1)]       // a counting row: at the bronze mark
        [InlineData(8, 1.19f, 0)]      // just under it
        [InlineData(8, 2.79f, 3)]
        [InlineData(8, 2.8f, 4)]
        public void MedalsFollowTheRowsMarks(int category, float value, int medal)
        {
            // Play.Call picks the overload from the boxed argument types, here Int32 and Single,
            // so medalAwarded must take exactly (int, float).
            Assert.Equal(medal, Play.Call(game, "medalAwarded", category, value));
        }

        [Fact]
        public void PercentCompleteCountsEveryRecordsMedalsRoundedDown()
        {
            Assert.Equal(0, Play.Call(game, "percentcomplete"));

            // platinum (4) on the first hill and bronze (1) for the bail: 5 of 36 medals, 13.9%.
            SetRecords(L1: 16f, bailtime: 1f);
            Assert.Equal(13, Play.Call(game, "percentcomplete"));
        }

        [Fact]
        public void HillsAndWeatherUnlockWithTheMedalBefore()
        {
            Play.Set(game, "menuselection", 1);
            Assert.True((bool)Play.Call(game, "levelIsUnlocked", 1));
            Assert.False((bool)Play.Call(game, "levelIsUnlocked", 2));
            Assert.True((bool)Play.Call(game, "conditionIsUnlocked", 1));   // snow, the first hill's own
            Assert.False((bool)Play.Call(game, "conditionIsUnlocked", 2));

            // 21 is under the first hill's bronze mark of 22, which unlocks hill 2 and its
            // weather, but hill 3 stays locked because L2 is still the unplayed time.
            SetRecords(L1: 21f);
            Assert.True((bool)Play.Call(game, "levelIsUnlocked", 2));
            Assert.False((bool)Play.Call(game, "levelIsUnlocked", 3));
            Assert.True((bool)Play.Call(game, "conditionIsUnlocked", 2));
        }

        [Fact]
        public void LocalHeightLiesOnEachTrianglesPlaneWithItsNormal()
        {
            // A fresh, unloaded Game1 holding its own 4 by 4 map, so the shared game's hill is
            // never touched.
            Game1 map = new Game1();
            float[,] heights = new float[4, 4];
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 4; y++)
                    heights[x, y] = x * x + 2 * y;
            Play.Set(map, "terrainWidth", 4);
            Play.Set(map, "terrainLength", 4);
            Play.Set(map, "heightData", heights);
            // Normals are derived from heightData, so they are stored only after the size and
            // heights above are set.
            Play.Call(map, "storeNormals");

            // Cell (1, 2): triangle 0 has corners (1,2), (2,2), (2,1); triangle 1 (1,1), (2,1), (1,2).
            // World z is minus the row.
            Vector3 c12 = new Vector3(1, heights[1, 2], -2), c22 = new Vector3(2, heights[2, 2], -2);
            Vector3 c21 = new Vector3(2, heights[2, 1], -1), c11 = new Vector3(1, heights[1, 1], -1);
            // The cell's split runs from (2,1) to (1,2), where x plus row is 3; at x 1.75, row 1.5
            // the sum is 3.25, on the side of (2,2), so triangle 0, while at x 1.25 it is 2.75, on
            // the side of (1,1), so triangle 1.
            AssertOnPlane(map, 1.75f, -1.5f, c12, c22, c21);
            AssertOnPlane(map, 1.25f, -1.5f, c11, c21, c12);

            // x of -5 is off the map, which gives height 0 and resets the last normal to straight
            // up.
            Assert.Equal(0f, Play.Call(map, "getlocalheight", -5f, -1.5f));
            Assert.Equal(Vector3.UnitY, Play.Get(map, "lastNormal"));
            // An outer cell has a height but no stored normal.
            Assert.Equal(heights[0, 2] + .5f * (heights[0, 1] - heights[0, 2]), (float)Play.Call(map, "getlocalheight", 0f, -1.5f), 4);
            Assert.Equal(Vector3.UnitY, Play.Get(map, "lastNormal"));
        }

        /// <summary>
        /// Builds the triangle's own unit normal, turned to point upward, then checks that the
        /// sampled point's offset from a corner has no component along it, so the point lies on the
        /// plane. A dot product of 1 between the two unit normals means the stored normal is the
        /// same vector.
        /// </summary>
        static void AssertOnPlane(Game1 map, float x, float z, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 normal = Vector3.Cross(b - a, c - a);
            normal.Normalize();
            if (normal.Y < 0)
                normal = -normal;
            float height = (float)Play.Call(map, "getlocalheight", x, z);
            Assert.Equal(0f, new vCalc().dotProduct(new Vector3(x, height, z) - a, normal), 4);
            Vector3 last = (Vector3)Play.Get(map, "lastNormal");
            Assert.Equal(1f, new vCalc().dotProduct(last, normal), 4);
        }

        [Fact]
        public void VectorTurnsAreRightHandedAndTheCrossProductsTwins()
        {
            vCalc calc = new vCalc();
            // Turning X about Y by −π/2 gives z' = −x·sin(−π/2) = 1, so the result is +Z in a
            // right-handed frame.
            Vector3 turned = calc.arbitraryRotation(Vector3.UnitX, Vector3.UnitY, -MathHelper.PiOver2);
            Assert.Equal(1f, calc.dotProduct(turned, Vector3.UnitZ), 5);
            Assert.Equal(Vector3.UnitZ, calc.crossProductRH(Vector3.UnitX, Vector3.UnitY));
            Assert.Equal(-Vector3.UnitZ, calc.crossProductLH(Vector3.UnitX, Vector3.UnitY));
            // Projecting onto the plane with normal Y removes only the Y part: (1, 3, 2) becomes
            // (1, 0, 2).
            Assert.Equal(new Vector3(1, 0, 2), calc.projectVectorOntoPlane(new Vector3(1, 3, 2), Vector3.UnitY));
        }

        [Fact]
        public void AReleasedSledRunsDownhillOnTheSurface()
        {
            sled s = game.SLED;
            Play.Call(game, "resetSled", s);
            // Stage 2 is the stage the checkpoint test also uses before a finish moves it to 3.
            game.levelStage = 2;
            float startZ = s.position.Z;
            for (int i = 0; i < 600; i++)
                Play.Call(game, "calculateSledMotion", s);

            // The first hill runs towards world -z.
            Assert.True(s.position.Z < startZ - 20, "the sled stayed at " + s.position);
            float ground = (float)Play.Call(game, "getlocalheight", s.position.X, s.position.Z);
            Assert.InRange(s.position.Y, ground - 1, ground + 1);
            Assert.False(s.crashed);
        }

        [Fact]
        public void ASledStandingLevelIsDrawnWithoutRoll()
        {
            sled s = game.SLED;
            Play.Call(game, "resetSled", s);
            Assert.Equal(Vector3.UnitY, s.up);

            // With up at UnitY the roll kept in rotation.Z must be exactly zero, not a small
            // rounding residue.
            Play.Call(game, "drawSled", s, s);
            Assert.Equal(0f, s.rotation.Z);
        }

        [Fact]
        public void GatesCountInOrderAndTheLastFinishes()
        {
            sled s = game.SLED;
            hill course = (hill)Play.Get(game, "HILL");
            Play.Call(game, "resetSled", s);
            game.levelStage = 2;
            // With this level time the finish below is expected to record 12 as the completion
            // time.
            Play.Set(game, "leveltime", 20f);

            // Gate 3 without gates 1 and 2: the run is marked skipped and nothing is cleared.
            s.position = new Vector3(course.checkpoint[3, 0].X, 0, course.checkpoint[3, 0].Y);
            Play.Call(game, "monitorCheckpoints", s);
            Assert.True(s.skipped);
            Assert.False(s.checkpointCleared[3]);

            // Clearing gates 0 to 8 by hand makes gate 9, treated as the last, the only one left,
            // so crossing it must finish the run.
            for (int i = 0; i < 9; i++)
                s.checkpointCleared[i] = true;
            s.position = new Vector3(course.checkpoint[9, 1].X, 0, course.checkpoint[9, 1].Y);
            Play.Call(game, "monitorCheckpoints", s);
            Assert.True(s.completed);
            Assert.Equal(12f, s.completionTime);
            Assert.Equal(3, game.levelStage);
        }

        [Fact]
        public void ABurstTakesParticlesFromTheFreeQueueUntilTheyDie()
        {
            ParticleSystem2D sparkles = game.sparkles;
            int free = sparkles.FreeParticleCount;

            // One burst takes between 20 and 125 particles from the free queue. GameTime here is
            // (total, elapsed): half a second later some are still alive, and a further second
            // returns them all.
            sparkles.AddParticles(Vector2.Zero);
            Assert.InRange(sparkles.FreeParticleCount, free - 125, free - 20);
            sparkles.Update(new GameTime(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(.5)));
            Assert.True(sparkles.FreeParticleCount < free);
            sparkles.Update(new GameTime(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(1)));
            Assert.Equal(free, sparkles.FreeParticleCount);
        }

        [Fact]
        public void TheParticleRingDropsWhenFullAndRetiresByAge()
        {
            // A whole new snow system, so the ring starts empty. live counts slots from
            // firstActive to firstFree around the ring; 700 adds leave 599 live, so the ring has
            // 600 slots with one always left empty to tell full from empty.
            ParticleSystem snow = new SnowParticleSystem(game, game.Content);
            snow.Initialize();
            Func<int> live = () =>
            {
                int first = (int)Play.Get(snow, "firstActive"), next = (int)Play.Get(snow, "firstFree");
                int size = ((Array)Play.Get(snow, "particles")).Length;
                return (next - first + size) % size;
            };

            for (int i = 0; i < 700; i++)
                snow.AddParticle(Vector3.Zero, Vector3.UnitY);
            Assert.Equal(599, live());

            // The spray lives a second and a half; a full ring takes nothing new.
            snow.Update(new GameTime(TimeSpan.FromSeconds(1.4), TimeSpan.FromSeconds(1.4)));
            snow.AddParticle(Vector3.Zero, Vector3.UnitY);
            Assert.Equal(599, live());
            snow.Update(new GameTime(TimeSpan.FromSeconds(1.6), TimeSpan.FromSeconds(.2)));
            Assert.Equal(0, live());
            for (int i = 0; i < 10; i++)
                snow.AddParticle(Vector3.Zero, Vector3.UnitY);
            snow.Update(new GameTime(TimeSpan.FromSeconds(2.6), TimeSpan.FromSeconds(1)));
            Assert.Equal(10, live());
        }

        [Fact]
        public void AchievementsQueueFiveAndShowThemInTurn()
        {
            // A new instance of the display's type, built with its parameterless constructor, so
            // the game's own display and queue stay untouched.
            object display = Play.Get(game, "ACHDISPLAY").GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
            MethodInfo trigger = display.GetType().GetMethod("trigger");
            MethodInfo draw = display.GetType().GetMethod("draw");
            for (int i = 1; i <= 6; i++)
                trigger.Invoke(display, new object[] { "notice " + i, "", "" });
            string[] queue = (string[])Play.Get(display, "messageQueue");
            Assert.Equal(new[] { "notice 1", "notice 2", "notice 3", "notice 4", "notice 5" }, queue);

            // Each notice is up for three seconds of draws, one draw a 60th of a second.
            SpriteBatch batch = new SpriteBatch(null);
            batch.Begin();
            // 180 draws make the three seconds, and the 10 more make sure the first notice is
            // retired; the queue then shifts left and an empty string fills the last slot.
            for (int frame = 0; frame < 190; frame++)
                draw.Invoke(display, new object[] { batch, null, null });
            batch.End();
            Assert.Equal(new[] { "notice 2", "notice 3", "notice 4", "notice 5", "" }, (string[])Play.Get(display, "messageQueue"));
        }

        [Fact]
        public void TheBlendedAnimationReachesTheNewClipsPose()
        {
            Matrix ride = Matrix.CreateTranslation(new Vector3(1, 0, 0));
            Matrix bail = Matrix.CreateTranslation(new Vector3(0, 2, 0));
            CustomAvatarAnimationPlayer first = new CustomAvatarAnimationPlayer("ride", TimeSpan.FromSeconds(1),
                new List<Keyframe> { new Keyframe { Bone = 3, Time = TimeSpan.Zero, Transform = ride } });
            CustomAvatarAnimationPlayer second = new CustomAvatarAnimationPlayer("bail", TimeSpan.FromSeconds(1),
                new List<Keyframe> { new Keyframe { Bone = 3, Time = TimeSpan.FromSeconds(.5), Transform = bail } });
            // The blend starts on the ride clip alone, so bone 3 carries its pose at once.
            AvatarBlendedAnimation blended = new AvatarBlendedAnimation(first);
            Assert.Equal(ride, blended.BoneTransforms[3]);

            blended.Play(second);
            blended.Update(TimeSpan.FromSeconds(.1), true);
            // A tenth of a second into the switch, the x translation lies between the ride clip's
            // 1 and the bail clip's 0, showing both poses are mixed.
            Assert.InRange(blended.BoneTransforms[3].M41, .01f, .99f);
            blended.Update(TimeSpan.FromSeconds(.5), true);
            // After 0.6 seconds the blend is done and bone 3 is the bail pose; bone 0 has no
            // keyframe in either clip and stays the identity.
            Assert.Equal(bail, blended.BoneTransforms[3]);
            Assert.Equal(Matrix.Identity, blended.BoneTransforms[0]);
        }
    }
}
