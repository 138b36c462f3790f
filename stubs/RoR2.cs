// Stand-in for the game: its bodies, catalog, skills and entity states, plain enough for a plugin to
// run; shots, buffs and sounds are kept or written where the host can read them.
using System;
using System.Collections.Generic;
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public enum BuffIndex
    {
        Overheat,
        TPHealingNova
    }

    public class CharacterBody : MonoBehaviour
    {
        public float baseDamage, levelDamage, baseCrit, levelCrit, baseMaxHealth, levelMaxHealth, baseArmor, baseRegen, levelRegen, baseMoveSpeed, baseAttackSpeed, spreadBloomAngle;
        public string baseNameToken;
        public GameObject crosshairPrefab, preferredPodPrefab;
        public Vector3 corePosition, aimDirection = new Vector3(0f, 0f, 1f);
        public bool hasAuthority = true;
        public List<KeyValuePair<BuffIndex, float>> timedBuffs;

        private void Awake()
        {
            timedBuffs = new List<KeyValuePair<BuffIndex, float>>();
        }

        public void AddTimedBuff(BuffIndex buff, float duration)
        {
            timedBuffs.Add(new KeyValuePair<BuffIndex, float>(buff, duration));
        }
    }

    public class ModelLocator : MonoBehaviour
    {
        public Transform modelBaseTransform;
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary, secondary, utility, special;
        internal GenericSkill[] allSkills;
    }

    public class GenericSkill : MonoBehaviour
    {
        internal SkillFamily _skillFamily;

        public SkillFamily skillFamily => _skillFamily;

        /// <summary>Hands the state of the family's default skill to the body's machine that the skill names.</summary>
        public bool ExecuteIfReady()
        {
            SkillDef skillDef = skillFamily.defaultSkillDef;
            EntityStateMachine machine = Array.Find(gameObject.GetComponents<EntityStateMachine>(), m => m.customName == skillDef.activationStateMachineName);
            return machine.SetInterruptState((BaseState)Activator.CreateInstance(skillDef.activationState.stateType), skillDef.interruptPriority);
        }
    }

    public class EntityStateMachine : MonoBehaviour
    {
        public string customName;
        public BaseState state;
        private BaseState nextState;

        private void Awake()
        {
            state = new Idle { outer = this };
        }

        public bool SetInterruptState(BaseState newState, InterruptPriority priority)
        {
            if (state.GetMinimumInterruptPriority() > priority)
            {
                return false;
            }
            nextState = newState;
            return true;
        }

        public void SetNextStateToMain()
        {
            nextState = new Idle();
        }

        public bool IsInMainState()
        {
            return state is Idle;
        }

        public void FixedUpdate()
        {
            if (nextState != null)
            {
                state.OnExit();
                state = nextState;
                nextState = null;
                state.outer = this;
                state.OnEnter();
            }
            state.FixedUpdate();
        }
    }

    public class SetStateOnHurt : MonoBehaviour
    {
        public bool canBeStunned, canBeHitStunned, canBeFrozen;
    }

    public class ItemDisplay : MonoBehaviour
    {
    }

    public class SurvivorDef
    {
        public GameObject bodyPrefab, displayPrefab;
        public string descriptionToken, name, unlockableName;
        public Color primaryColor;
    }

    public static class BodyCatalog
    {
        private static GameObject[] bodies = new GameObject[0];

        public static event Action<List<GameObject>> getAdditionalEntries;

        public static void Init()
        {
            On.RoR2.BodyCatalog.Run(() =>
            {
                List<GameObject> list = new List<GameObject>();
                getAdditionalEntries?.Invoke(list);
                bodies = list.ToArray();
            });
        }

        public static int FindBodyIndex(string name)
        {
            return Array.FindIndex(bodies, body => body.name == name);
        }

        public static GameObject GetBodyPrefab(int index)
        {
            return bodies[index];
        }
    }

    public static class ViewablesCatalog
    {
        public class Node
        {
            public Node(string name, bool isFolder, Node parent)
            {
            }
        }
    }

    public class BulletAttack
    {
        public enum FalloffModel
        {
            DefaultBullet
        }

        /// <summary>Every shot fired, oldest first.</summary>
        public static readonly List<BulletAttack> fired = new List<BulletAttack>();

        public GameObject owner, weapon, tracerEffectPrefab, hitEffectPrefab;
        public Vector3 origin, aimVector;
        public float minSpread, maxSpread, procCoefficient, damage, force, maxDistance;
        public uint bulletCount;
        public FalloffModel falloffModel;
        public bool isCrit, HitEffectNormal, smartCollision;
        public LayerMask stopperMask;

        public void Fire()
        {
            fired.Add(this);
        }
    }

    public static class Util
    {
        public static void PlaySound(string soundString, GameObject gameObject)
        {
            Console.WriteLine("  " + gameObject.name + " plays " + soundString);
        }
    }

    public struct LayerIndex
    {
        public static LayerIndex world;
        public LayerMask mask;
    }

    /// <summary>The game's bodies, as loaded from Prefabs/CharacterBodies/.</summary>
    internal static class GameBodies
    {
        internal static GameObject Make(string name)
        {
            GameObject body = new GameObject(name);
            body.AddComponent<CharacterBody>().preferredPodPrefab = new GameObject(name + "Pod");
            body.AddComponent<ModelLocator>().modelBaseTransform = new GameObject("mdl" + name).AddComponent<Transform>();
            SkillLocator skillLocator = body.AddComponent<SkillLocator>();
            body.AddComponent<EntityStateMachine>().customName = "Weapon";
            for (int i = 0; i < 4; i++)
            {
                SkillDef skillDef = ScriptableObject.CreateInstance<SkillDef>();
                skillDef.icon = new Sprite();
                SkillFamily family = ScriptableObject.CreateInstance<SkillFamily>();
                family.variants = new[] { new SkillFamily.Variant { skillDef = skillDef } };
                body.AddComponent<GenericSkill>()._skillFamily = family;
            }
            skillLocator.allSkills = body.GetComponents<GenericSkill>();
            return body;
        }
    }
}

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject
    {
        public SerializableEntityStateType activationState;
        public string activationStateMachineName, skillDescriptionToken, skillName, skillNameToken;
        public int baseMaxStock, rechargeStock, requiredStock, stockToConsume;
        public float baseRechargeInterval, shootDelay;
        public bool beginSkillCooldownOnSkillEnd, canceledFromSprinting, fullRestockOnAssign, isBullets, isCombatSkill, mustKeyPress, noSprint;
        public InterruptPriority interruptPriority;
        public Sprite icon;
    }

    public class SkillFamily : ScriptableObject
    {
        public struct Variant
        {
            public SkillDef skillDef;
            public string unlockableName;
            public ViewablesCatalog.Node viewableNode;
        }

        public Variant[] variants;

        public SkillDef defaultSkillDef => variants[0].skillDef;
    }
}

namespace EntityStates
{
    public enum InterruptPriority
    {
        Any,
        Skill
    }

    public struct SerializableEntityStateType
    {
        public readonly Type stateType;

        public SerializableEntityStateType(Type stateType)
        {
            this.stateType = stateType;
        }
    }

    /// <summary>A state of an EntityStateMachine, reading the body's level-1 stats on entering.</summary>
    public class BaseState
    {
        private static readonly System.Random random = new System.Random();

        public EntityStateMachine outer;
        public float fixedAge;
        protected float attackSpeedStat, damageStat, critStat;

        protected GameObject gameObject => outer.gameObject;

        protected CharacterBody characterBody => gameObject.GetComponent<CharacterBody>();

        protected bool isAuthority => characterBody.hasAuthority;

        public virtual void OnEnter()
        {
            damageStat = characterBody.baseDamage;
            attackSpeedStat = characterBody.baseAttackSpeed;
            critStat = characterBody.baseCrit;
        }

        public virtual void OnExit()
        {
        }

        public virtual void FixedUpdate()
        {
            fixedAge += Time.fixedDeltaTime;
        }

        public virtual InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Any;
        }

        protected Ray GetAimRay()
        {
            return new Ray(characterBody.corePosition, characterBody.aimDirection);
        }

        protected bool RollCrit()
        {
            return random.NextDouble() * 100.0 < critStat;
        }

        protected void StartAimMode(Ray aimRay, float duration, bool snap)
        {
        }

        protected void PlayAnimation(string layerName, string animationStateName)
        {
        }

        protected void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration)
        {
        }
    }

    /// <summary>The main state of a machine: it does nothing until a skill interrupts it.</summary>
    public class Idle : BaseState
    {
    }
}

namespace EntityStates.Huntress
{
    public class BlinkState : BaseState
    {
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (fixedAge >= 0.3f && isAuthority)
            {
                outer.SetNextStateToMain();
            }
        }
    }
}

namespace EntityStates.VagrantMonster
{
    public static class FireMegaNova
    {
        public static string novaSoundString = "FireMegaNova";
    }
}

namespace EntityStates.ImpBossMonster
{
    public static class GroundPound
    {
        public static string initialAttackSoundString = "GroundPound";
    }
}

namespace EntityStates.ClayBruiser.Weapon
{
    public static class MinigunFire
    {
        public static string fireSound = "MinigunFire";
    }
}
