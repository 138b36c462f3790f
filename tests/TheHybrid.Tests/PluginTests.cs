using System.Linq;
using R2API;
using RoR2;
using UnityEngine;
using Xunit;

namespace TheHybrid.Tests
{
    /// <summary>The plugin, loaded once as the loader does, with the body catalog initialised as the game does.</summary>
    internal static class Game
    {
        internal static readonly TheHybrid Plugin = Load();

        private static TheHybrid Load()
        {
            TheHybrid plugin = new GameObject("TheHybrid").AddComponent<TheHybrid>();
            BodyCatalog.Init();
            return plugin;
        }
    }

    public class PluginTests
    {
        [Fact]
        public void AwakeRegistersTheHybridWithItsOwnSkillsAndStats()
        {
            GameObject body = Game.Plugin.TheHybridBody;
            Assert.Same(body, BodyCatalog.GetBodyPrefab(BodyCatalog.FindBodyIndex("HybridBody")));
            Assert.Same(body, SurvivorAPI.Survivors.Single(s => s.name == "HybridBody").bodyPrefab);

            CharacterBody stats = body.GetComponent<CharacterBody>();
            Assert.Equal("The Hybrid", stats.baseNameToken);
            Assert.Equal(new[] { 9f, 1f, 5f, 0.25f, 600f, 50f, 70f, 5f, 0.5f, 12f, 1.1f },
                new[] { stats.baseDamage, stats.levelDamage, stats.baseCrit, stats.levelCrit, stats.baseMaxHealth, stats.levelMaxHealth, stats.baseArmor, stats.baseRegen, stats.levelRegen, stats.baseMoveSpeed, stats.baseAttackSpeed });
            SetStateOnHurt onHurt = body.GetComponent<SetStateOnHurt>();
            Assert.Equal(new[] { false, false, true }, new[] { onHurt.canBeStunned, onHurt.canBeHitStunned, onHurt.canBeFrozen });
            Assert.Same(Resources.Load<GameObject>("Prefabs/CharacterBodies/ToolbotBody").GetComponent<CharacterBody>().preferredPodPrefab, stats.preferredPodPrefab);

            // Bandit's four skills are gone: the body holds only the four of its own slots.
            SkillLocator skills = body.GetComponent<SkillLocator>();
            Assert.Equal(new[] { skills.primary, skills.secondary, skills.utility, skills.special }, body.GetComponents<GenericSkill>());
            Assert.Equal(new[] { "hands of energy", "ForceOfNature", "shifty", "frozens" },
                body.GetComponents<GenericSkill>().Select(skill => skill.skillFamily.defaultSkillDef.skillName));
        }
    }
}
