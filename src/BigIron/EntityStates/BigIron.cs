/*
 * Fires a two-bullet heavy shot along the aim ray, then hands the weapon state machine back to its
 * main state after a delay scaled by attack speed. OnEnter does all the work: it computes the
 * duration, turns the body toward the aim, plays the gesture and sound, and fires once.
 * FixedUpdate only waits out that duration. The hit effect prefab is loaded when the state object
 * is created and passed to the bullet attack.
 */
using RoR2;
using EntityStates;
using UnityEngine;
using NetLib;

namespace BigIron.EntityStates
{
    public class BigIron : BaseState
    {
        public float baseDuration = 0.5f;

        public GameObject effectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/Hitspark");

        public GameObject hitEffectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/meteorstrikeimpact");

        private float duration;
        public override void OnEnter()
        {
            base.OnEnter();
            // At the body's base attack speed of 1.1, this gives 0.5 / 1.1 ≈ 0.45 s, and higher
            // attack speed shortens the lockout further.
            this.duration = this.baseDuration / this.attackSpeedStat;
            Ray aimRay = base.GetAimRay();
            base.StartAimMode(aimRay, 2f, false);
            base.PlayAnimation("Gesture, Additive", "FireRevolver");
            base.PlayAnimation("Gesture, Override", "FireRevolver");
            Util.PlaySound(global::EntityStates.VagrantMonster.FireMegaNova.novaSoundString, base.gameObject);
            // Crit is rolled once for the whole attack, so both bullets crit or neither does.
            bool isCrit = base.RollCrit();
            // As in the other two states, the bullets are built and fired only on the authority
            // client.
            if (base.isAuthority)
            {
                // Each of the two bullets deals 4 × damageStat, for example 36 at a damageStat of
                // 9, with heavy knockback. Spread starts at zero and widens up to the current
                // bloom angle, and world geometry stops the bullets within 150 units.
                new BulletAttack
                {
                    owner = base.gameObject,
                    weapon = base.gameObject,
                    origin = aimRay.origin,
                    aimVector = aimRay.direction,
                    minSpread = 0f,
                    maxSpread = base.characterBody.spreadBloomAngle,
                    bulletCount = 2u,
                    procCoefficient = 1f,
                    damage = 4f * base.damageStat,
                    force = 5000f,
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    hitEffectPrefab = hitEffectPrefab,
                    isCrit = isCrit,
                    HitEffectNormal = false,
                    stopperMask = LayerIndex.world.mask,
                    smartCollision = true,
                    maxDistance = 150f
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
            // Only the authority moves the machine on, so the transition is triggered once, by the
            // side that owns the body.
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
