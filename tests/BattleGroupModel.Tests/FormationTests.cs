/*
 * Tests the player formation script: where a slot stands at a given phase and time, including an
 * eased blend between two entries, and whether cached lookups agree with computed ones. They also
 * check how long ships are offset by placement, the disabled flag and the end of a phase's spawns,
 * and how conversation data is filled and copied. Spawn sets the placement, vertical and disabled
 * settings by name through TestWorld.Load.
 */
using System.Collections.Generic;
using BattleGroupModel;
using Xunit;

namespace BattleGroupModel.Tests
{
    public class FormationTests
    {
        /// <summary>
        /// Defaults give a centred, horizontal, enabled spawn.
        /// </summary>
        private static PlayerCraftSpawn Spawn(PlayerCraftType type, int x, int y, ShipOffsetPlacement placement = ShipOffsetPlacement.Center, bool vertical = false, bool disabled = false)
        {
            var spawn = new PlayerCraftSpawn(type, new iVector2(x, y));
            TestWorld.Load(spawn, "ShipOffsetPlacement", placement);
            TestWorld.Load(spawn, "VerticalMovement", vertical);
            TestWorld.Load(spawn, "Disabled", disabled);
            return spawn;
        }

        /// <summary>
        /// Phase 0: at (100, 100), then from 10 s a 20 s blend to (300, 100); phase 1 blends on
        /// from there to (300, 400), disabled.
        /// </summary>
        private static PlayerCraftSpawnsList Script()
        {
            var moved = TestWorld.Entry(0, 10, Spawn(PlayerCraftType.Cyclone, 300, 100));
            moved.PhaseTransitionTime = 20;
            var spawns = new List<PlayerCraftSpawns>
            {
                TestWorld.Entry(0, 0, Spawn(PlayerCraftType.Cyclone, 100, 100)),
                moved,
                TestWorld.Entry(1, 0, Spawn(PlayerCraftType.Cyclone, 300, 400, disabled: true)),
            };
            return new PlayerCraftSpawnsList(spawns, TestWorld.Ships());
        }

        [Fact]
        public void PositionsBeforeDuringAndAfterAnEasedBlend()
        {
            var script = Script();
            var slot = PlayerCraftPosition.PlayerPosition1;

            // At 5 s the blend that starts at 10 s has not begun. At 20 s, halfway through the 10
            // to 30 s blend, the slot is halfway to (300, 100).
            Assert.Equal(new Vector2(100, 100), script.GetPositionTrue(0, 5, slot));
            Assert.Equal(new Vector2(200, 100), script.GetPositionTrue(0, 20, slot));
            // A quarter of the way in time is less than a quarter of the way in distance.
            Assert.Equal(100 + 200 * 0.15625f, script.GetPositionTrue(0, 15, slot).Value.X, 3);
            // At 45 s the blend ended at 30 s, so the slot sits at the end point.
            Assert.Equal(new Vector2(300, 100), script.GetPositionTrue(0, 45, slot));

            float normalizedTime = 0;
            Assert.Equal(new Vector2(200, 0), script.GetTransitionTrue(0, 20, slot, ref normalizedTime));
            // The transition is the whole blend offset, (200, 0). Normalized time is (20 − 10) /
            // 20 = 0.5.
            Assert.Equal(0.5f, normalizedTime, 3);
            // Phase 1 at 15 s is halfway, 150 units down from (300, 100) toward (300, 400).
            Assert.Equal(new Vector2(300, 250), script.GetPositionTrue(1, 15, slot));
        }

        [Fact]
        public void CachedPositionsMatchTheComputedOnes()
        {
            var script = Script();
            // Samples both phases every 0.37 s from −1 s to just under 50 s, which covers before,
            // during and after the blend.
            for (int phase = 0; phase <= 1; phase++)
            {
                for (float time = -1; time < 50; time += 0.37f)
                {
                    float cachedTime = 0;
                    float trueTime = 0;
                    var cached = script.GetPosition(phase, time, PlayerCraftPosition.PlayerPosition1).Value;
                    var computed = script.GetPositionTrue(phase, time, PlayerCraftPosition.PlayerPosition1).Value;
                    // Cached positions may differ from computed ones by under 0.5 units.
                    // Transition vectors must match exactly, and normalized times to two decimals.
                    Assert.True((cached - computed).Magnitude() < 0.5f, "phase " + phase + " time " + time);
                    Assert.Equal(script.GetTransitionTrue(phase, time, PlayerCraftPosition.PlayerPosition1, ref trueTime),
                                 script.GetTransition(phase, time, PlayerCraftPosition.PlayerPosition1, ref cachedTime));
                    Assert.Equal(trueTime, cachedTime, 2);
                }
            }
        }

        [Fact]
        public void LongShipsAreOffsetAlongTheirAxisAndShortShipsAreNot()
        {
            new PlayerCraftSpawnsList(new List<PlayerCraftSpawns>(), TestWorld.Ships());

            var front = Spawn(PlayerCraftType.Iowa, 500, 500, ShipOffsetPlacement.Front, vertical: true).TruePosition;
            var back = Spawn(PlayerCraftType.Iowa, 500, 500, ShipOffsetPlacement.Back).TruePosition;
            var shortShip = Spawn(PlayerCraftType.Cyclone, 500, 500, ShipOffsetPlacement.Front, vertical: true).TruePosition;

            // The Iowa is moved 80 units: up along its axis for Front when vertical, and right for
            // Back when horizontal.
            Assert.Equal(new Vector2(500, 420), (Vector2)front);
            Assert.Equal(new Vector2(580, 500), (Vector2)back);
            // The Cyclone keeps its position under Front placement.
            Assert.Equal(new Vector2(500, 500), (Vector2)shortShip);
        }

        [Fact]
        public void DisabledAndThePhaseEndFollowTheScript()
        {
            var script = Script();
            var slot = PlayerCraftPosition.PlayerPosition1;

            Assert.False(script.IsDisabled(0, 40, slot));
            Assert.True(script.IsDisabled(1, 0, slot));
            // Spawns still count as pending at 29 s but not at 31 s, which matches the blend that
            // ends at 30 s. Phase 2 has no entries.
            Assert.True(script.AnyMoreSpawnsThisPhase(0, 29));
            Assert.False(script.AnyMoreSpawnsThisPhase(0, 31));
            Assert.False(script.AnyMoreSpawnsThisPhase(2, 0));
        }

        [Fact]
        public void ConversationsFillAMissingSectionListAndCopySections()
        {
            var empty = new Conversation();
            empty.PostDeserialize();
            var section = new ConversationSection { Character = ConversationImageCharacter.Captain, Text = "Contact", Top = true, AudioFileName = "contact.wav" };
            var loaded = new Conversation { ConversationSections = new List<ConversationSection> { section } };
            loaded.PostDeserialize();
            var copy = new ConversationSection(section);

            // PostDeserialize gives a conversation with no section list an empty one.
            Assert.Empty(empty.ConversationSections);
            // A loaded list keeps its own section objects.
            Assert.Same(section, loaded.ConversationSections[0]);
            Assert.Equal(ConversationImageCharacter.Captain, copy.Character);
            Assert.Equal("Contact", copy.Text);
            Assert.True(copy.Top);
            // The copy takes the character, text and Top flag but leaves AudioFileName null.
            Assert.Null(copy.AudioFileName);
        }
    }
}
