/*
 * Handles the rapid-fire primary attack. Each entry into this state fires a three-bullet burst
 * with tracers, applies a brief buff on the authority client, and ends after a tenth of a second
 * scaled by attack speed. The skill that starts it has no recharge interval and does not require a
 * fresh key press, so holding the button re-enters the state burst after burst. FixedUpdate only
 * checks the elapsed time and hands control back to the main state.
 */
using RoR2;
using EntityStates;
using UnityEngine;
using NetLib;
using NetLib.BuiltIns;

namespace Lasergun.EntityStates
{
    public class laser : BaseState
    {
        public float baseDuration = 0.1f;

        public GameObject effectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/Hitspark");

        public GameObject hitEffectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/igniteexplosionvfx");

        public GameObject tracerEffectPrefab = Resources.Load<GameObject>("prefabs/effects/tracers/tracerbanditshotgun");


        private float duration;

        private Transform muzzleVfxTransform;

        public override void OnEnter()
        {

            base.OnEnter();
            // At the body's base attack speed of 1.1, this is 0.1 / 1.1 ≈ 0.091 s per burst.
            this.duration = this.baseDuration / this.attackSpeedStat;
            Ray aimRay = base.GetAimRay();
            base.StartAimMode(aimRay, 2f, false);
            // Passing duration with the playback-rate parameter stretches or shrinks the FireFMJ
            // clip to fit the shortened state.
            base.PlayAnimation("Gesture", "FireFMJ", "FireFMJ.playbackRate", this.duration);
            Util.PlaySound(global::EntityStates.ClayBruiser.Weapon.MinigunFire.fireSound, base.gameObject);
            // A buff lasting baseDuration is applied each shot on the authority client, so holding
            // fire keeps it refreshed.
            if (base.isAuthority) SendBuff.AddTimedBuff(base.characterBody, RoR2.BuffIndex.TPHealingNova, this.baseDuration, 1);
            // One crit roll applies to all three bullets in the burst.
            bool isCrit = base.RollCrit();
            if (base.isAuthority)
            {
                // Each bullet deals 1 × damageStat (9 at a damageStat of 9), the lowest per-bullet
                // damage of the three attack states. It is also the only one of them that sets a
                // tracer prefab, so its shots are drawn, and it reaches 300 units.
                new BulletAttack
                {
                    owner = base.gameObject,
                    weapon = base.gameObject,
                    origin = aimRay.origin,
                    aimVector = aimRay.direction,
                    minSpread = 1f,
                    maxSpread = base.characterBody.spreadBloomAngle,
                    bulletCount = 3u,
                    procCoefficient = 1f,
                    damage = 1f * base.damageStat,
                    force = 3f,
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    tracerEffectPrefab = tracerEffectPrefab,
                    hitEffectPrefab = hitEffectPrefab,
                    isCrit = isCrit,
                    HitEffectNormal = false,
                    stopperMask = LayerIndex.world.mask,
                    smartCollision = true,
                    maxDistance = 300f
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
            // Only the authority ends the state, on the first fixed tick where fixedAge has passed
            // the short duration.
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
