/*
 * Fires a five-pellet ice blast along the aim ray and puts a short Overheat buff on the firing
 * body, then returns to the main state once a delay scaled by attack speed has passed. OnEnter
 * works in a fixed order: duration, aim, animation and sound, the buff, then the pellets.
 * FixedUpdate only waits. Both the buff and the pellets are issued only where the state has
 * authority.
 */
using RoR2;
using EntityStates;
using UnityEngine;
using NetLib;
using NetLib.BuiltIns;

namespace BlastFromThePast.EntityStates
{
    public class Past : BaseState
    {
        public float baseDuration = 0.5f;

        public GameObject effectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/Hitspark");

        public GameObject hitEffectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/iceringexplosion");

        private float duration;
        public override void OnEnter()
        {
            base.OnEnter();
            // At the body's base attack speed of 1.1, this is 0.5 / 1.1 ≈ 0.45 s, which is shorter
            // than the Overheat buff's fixed 0.5 s.
            this.duration = this.baseDuration / this.attackSpeedStat;
            Ray aimRay = base.GetAimRay();
            base.StartAimMode(aimRay, 2f, false);
            base.PlayAnimation("Gesture, Additive", "FireRevolver");
            base.PlayAnimation("Gesture, Override", "FireRevolver");
            Util.PlaySound(global::EntityStates.ImpBossMonster.GroundPound.initialAttackSoundString, base.gameObject);
            if (base.isAuthority)
            {
                // Overheat lasts baseDuration, so at attack speed 1 it ends as the state exits. At
                // higher attack speeds it outlasts the state.
                SendBuff.AddTimedBuff(base.characterBody, RoR2.BuffIndex.Overheat, this.baseDuration, 1);
            }
            // One crit roll covers all five pellets, so they either all crit or none do.
            bool isCrit = base.RollCrit();
            if (base.isAuthority)
            {
                // Each pellet deals 6 × damageStat (54 at a damageStat of 9) with almost no
                // knockback. A minimum spread of 5 means the pellets never all travel along one
                // line, and they reach out to 200 units.
                new BulletAttack
                {
                    owner = base.gameObject,
                    weapon = base.gameObject,
                    origin = aimRay.origin,
                    aimVector = aimRay.direction,
                    minSpread = 5f,
                    maxSpread = base.characterBody.spreadBloomAngle,
                    bulletCount = 5u,
                    procCoefficient = 1f,
                    damage = 6f * base.damageStat,
                    force = 2f,
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    hitEffectPrefab = hitEffectPrefab,
                    isCrit = isCrit,
                    HitEffectNormal = false,
                    stopperMask = LayerIndex.world.mask,
                    smartCollision = true,
                    maxDistance = 200f
                    }.Fire();
            }
        }
        
        
        public override void OnExit()
        {
            base.OnExit();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // This is checked every fixed tick, and the state ends on the first tick where
            // fixedAge reaches duration. Only the authority triggers it.
            if (base.fixedAge >= this.duration && base.isAuthority)
            {
                this.outer.SetNextStateToMain();
                return;
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
