using System.Collections.Generic;
using System.Linq;
using EntityStates;
using RoR2;
using UnityEngine;
using Xunit;

namespace TheHybrid.Tests
{
    public class SkillTests
    {
        private static readonly GameObject Body = Game.Plugin.TheHybridBody;
        private static readonly CharacterBody Stats = Body.GetComponent<CharacterBody>();
        private static readonly SkillLocator Skills = Body.GetComponent<SkillLocator>();
        private static readonly EntityStateMachine Weapon = Body.GetComponents<EntityStateMachine>().Single(machine => machine.customName == "Weapon");

        /// <summary>Presses the skill, enters its state on the Weapon machine and runs it back to main.</summary>
        private static BaseState Press(GenericSkill skill, bool authority = true)
        {
            BulletAttack.fired.Clear();
            Stats.timedBuffs.Clear();
            Stats.hasAuthority = authority;
            Assert.True(skill.ExecuteIfReady());
            Weapon.FixedUpdate();
            BaseState state = Weapon.state;
            Stats.hasAuthority = true;
            RunToMain();
            return state;
        }

        private static void RunToMain()
        {
            for (int i = 0; i < 100 && !Weapon.IsInMainState(); i++)
            {
                Weapon.FixedUpdate();
            }
            Assert.True(Weapon.IsInMainState());
        }

        private static void AssertRanFor(BaseState state, float duration)
        {
            Assert.InRange(state.fixedAge, duration, duration + Time.fixedDeltaTime);
        }

        [Fact]
        public void PrimaryFiresThreeLaserPelletsAndGivesHealingNova()
        {
            BaseState state = Press(Skills.primary);
            Assert.IsType<Lasergun.EntityStates.laser>(state);
            BulletAttack shot = Assert.Single(BulletAttack.fired);
            Assert.Equal((3u, 9f, 300f), (shot.bulletCount, shot.damage, shot.maxDistance));
            Assert.NotNull(shot.tracerEffectPrefab);
            Assert.Equal(new[] { new KeyValuePair<BuffIndex, float>(BuffIndex.TPHealingNova, 0.1f) }, Stats.timedBuffs);
            AssertRanFor(state, 0.1f / 1.1f);
        }

        [Fact]
        public void SecondaryFiresTwoHeavyPellets()
        {
            BaseState state = Press(Skills.secondary);
            Assert.IsType<BigIron.EntityStates.BigIron>(state);
            BulletAttack shot = Assert.Single(BulletAttack.fired);
            Assert.Equal((2u, 36f, 5000f, 150f), (shot.bulletCount, shot.damage, shot.force, shot.maxDistance));
            Assert.Empty(Stats.timedBuffs);
            AssertRanFor(state, 0.5f / 1.1f);
        }

        [Fact]
        public void UtilityBlinksOnTheWeaponMachine()
        {
            Assert.IsType<EntityStates.Huntress.BlinkState>(Press(Skills.utility));
            Assert.Empty(BulletAttack.fired);
        }

        [Fact]
        public void SpecialFiresFivePelletsAndGivesOverheat()
        {
            BaseState state = Press(Skills.special);
            Assert.IsType<BlastFromThePast.EntityStates.Past>(state);
            BulletAttack shot = Assert.Single(BulletAttack.fired);
            Assert.Equal((5u, 54f, 200f), (shot.bulletCount, shot.damage, shot.maxDistance));
            Assert.Equal(new[] { new KeyValuePair<BuffIndex, float>(BuffIndex.Overheat, 0.5f) }, Stats.timedBuffs);
            AssertRanFor(state, 0.5f / 1.1f);
        }

        [Fact]
        public void WithoutAuthorityNoSkillFiresOrGivesABuff()
        {
            foreach (GenericSkill skill in new[] { Skills.primary, Skills.secondary, Skills.special })
            {
                Press(skill, authority: false);
                Assert.Empty(BulletAttack.fired);
                Assert.Empty(Stats.timedBuffs);
            }
        }

        [Fact]
        public void SkillIsRefusedUntilTheRunningStateIsBackToMain()
        {
            Assert.True(Skills.secondary.ExecuteIfReady());
            Weapon.FixedUpdate();
            Assert.False(Skills.special.ExecuteIfReady());
            Assert.False(Skills.utility.ExecuteIfReady());
            RunToMain();
            Assert.IsType<BlastFromThePast.EntityStates.Past>(Press(Skills.special));
        }
    }
}
