/*
 * Registers a new survivor built from a clone of the Bandit body prefab when the plugin loads.
 * Awake clones the prefab, removes every inherited GenericSkill, and installs four fresh skill
 * slots, each backed by a one-variant SkillFamily. It then calls Skills to fill those variants
 * with SkillDefs for the laser, BigIron, Huntress blink and Past states. After that it sets base
 * and per-level stats, hurt behaviour, name and crosshair, adds the body to BodyCatalog and the
 * survivor list, borrows a drop pod, and hooks BodyCatalog.Init to rename the body once the
 * catalog is built. The TheHybridBody field is shared between Awake and Skills, so Skills only
 * works after Awake has created the prefab and its skill slots.
 */
using System;
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using UnityEngine;
using JetBrains.Annotations;
using EntityStates;
using RoR2.Skills;
using UnityEngine.Events;

namespace TheHybrid
{

    /// <summary>
    /// The plugin requires R2API to load first and requests the four submodules this class calls:
    /// SurvivorAPI, LoadoutAPI, PrefabAPI and SkillAPI.
    /// </summary>
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.TheHybrid.TheHybrid", "TheHybrid", "5.0")]
    [R2APISubmoduleDependency(nameof(SurvivorAPI), nameof(LoadoutAPI), nameof(PrefabAPI), nameof(SkillAPI))]

    public class TheHybrid : BaseUnityPlugin
    {
        /// <summary>
        /// Holds the cloned body prefab. It is written once in Awake and read by Skills and by both
        /// BodyCatalog delegates.
        /// </summary>
        public GameObject TheHybridBody;
        public void Awake()
        {
            //instantiation
            TheHybridBody = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/CharacterBodies/BanditBody"), "HybridBody");

            //Model elements
            GameObject model = TheHybridBody.GetComponent<ModelLocator>().modelBaseTransform.gameObject;


            //skill removal
            foreach (GenericSkill skill in TheHybridBody.GetComponentsInChildren<GenericSkill>())
            {
                // DestroyImmediate removes each inherited skill component at once rather than at
                // the end of the frame, so later lookups on the prefab no longer see them.
                UnityEngine.Object.DestroyImmediate(skill);
            }

            SkillLocator skillLocator = TheHybridBody.GetComponent<SkillLocator>();
            // The locator's private allSkills field is set by name through reflection to an empty
            // array, so it no longer lists the destroyed components.
            skillLocator.SetFieldValue("allSkills", new GenericSkill[0]);

            // All four slots follow the same steps: add a GenericSkill, create a SkillFamily with
            // one empty variant slot, register that family with SkillAPI, and store it in the
            // skill's private _skillFamily field by reflection. The variant itself is only filled
            // in later by Skills, which reads these families, so that call has to come after all
            // four exist.
            skillLocator.primary = TheHybridBody.AddComponent<GenericSkill>();
            SkillFamily primaryFamily = ScriptableObject.CreateInstance<SkillFamily>();
            primaryFamily.variants = new SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(primaryFamily);
            skillLocator.primary.SetFieldValue("_skillFamily", primaryFamily);

            skillLocator.secondary = TheHybridBody.AddComponent<GenericSkill>();
            SkillFamily secondaryFamily = ScriptableObject.CreateInstance<SkillFamily>();
            secondaryFamily.variants = new SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(secondaryFamily);
            skillLocator.secondary.SetFieldValue("_skillFamily", secondaryFamily);

            skillLocator.utility = TheHybridBody.AddComponent<GenericSkill>();
            SkillFamily utilityFamily = ScriptableObject.CreateInstance<SkillFamily>();
            utilityFamily.variants = new SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(utilityFamily);
            skillLocator.utility.SetFieldValue("_skillFamily", utilityFamily);

            skillLocator.special = TheHybridBody.AddComponent<GenericSkill>();
            SkillFamily specialFamily = ScriptableObject.CreateInstance<SkillFamily>();
            specialFamily.variants = new SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(specialFamily);
            skillLocator.special.SetFieldValue("_skillFamily", specialFamily);


            //skill definition assigning
            Skills();


            //stats
            CharacterBody characterBody = TheHybridBody.GetComponent<CharacterBody>();
            // Stats come in base and per-level pairs; for example, baseMaxHealth 600 grows by
            // levelMaxHealth 50 per level. Armor, move speed and attack speed get only base values
            // here, so their per-level growth keeps whatever the cloned prefab had.
            characterBody.baseDamage = 9f;
            characterBody.levelDamage = 1f;
            characterBody.baseCrit = 5f;
            characterBody.levelCrit = 0.25f;
            characterBody.baseMaxHealth = 600f;
            characterBody.levelMaxHealth = 50f;
            characterBody.baseArmor = 70f;
            characterBody.baseRegen = 5f;
            characterBody.levelRegen = 0.5f;
            characterBody.baseMoveSpeed = 12f;
            // This attack speed of 1.1 is the divisor behind every state duration; for example,
            // the laser's 0.1 s becomes about 0.091 s.
            characterBody.baseAttackSpeed = 1.1f;


            TheHybridBody.AddComponent<SetStateOnHurt>();                           // setstate component addition
            TheHybridBody.GetComponent<SetStateOnHurt>().canBeStunned = false;      // setstate component editing to false
            // Together with the line above, this makes the body ignore stuns and hit-stuns while
            // freezing still applies.
            TheHybridBody.GetComponent<SetStateOnHurt>().canBeHitStunned = false;
            TheHybridBody.GetComponent<SetStateOnHurt>().canBeFrozen = true;

            TheHybridBody.AddComponent<ItemDisplay>();


            //displays
            CharacterBody body = TheHybridBody.GetComponentInChildren<CharacterBody>();
            // BodyCatalog collects extra prefabs from this event when it builds its list, so the
            // clone is included. The Init hook below depends on this to find it by name.
            BodyCatalog.getAdditionalEntries += delegate (System.Collections.Generic.List<GameObject> list)
            {
                list.Add(TheHybridBody);
            };
            // This token is overwritten on the catalogued prefab by the BodyCatalog.Init hook
            // further down.
            body.baseNameToken = "TheHybrid";
            body.crosshairPrefab = Resources.Load<GameObject>("prefabs/crosshair/standardcrosshair");

            // The survivor entry uses the clone for gameplay and the model object found earlier
            // for the character-select display.
            SurvivorDef survivorDef = new SurvivorDef
            {
                bodyPrefab = TheHybridBody,
                descriptionToken = Environment.NewLine + "Hybrid The son of the maker of the Order and the Brother of the Wild trough his life Seperated from his familey because of the evil corp of VileIcro has forced him into fighting for his survival to stay alive" + Environment.NewLine,
                displayPrefab = model,
                primaryColor = new Color(0.8039216f, 0.48235294f, 0.84313726f),
                name = "HybridBody",
                unlockableName = ""
            };

            SurvivorAPI.AddSurvivor(survivorDef);


            // assigning the character an orbital drop pod
            TheHybridBody.GetComponent<CharacterBody>().preferredPodPrefab = Resources.Load<GameObject>("Prefabs/CharacterBodies/toolbotbody").GetComponent<CharacterBody>().preferredPodPrefab;


            // display name assignment

            On.RoR2.BodyCatalog.Init += delegate (On.RoR2.BodyCatalog.orig_Init orig) {
                orig(); // If you don't call this, the game will not continue intializing the BodyCatalog!
                // Looks up the clone by the name given to InstantiateClone, which only works
                // because the prefab was added through getAdditionalEntries.
                int index = BodyCatalog.FindBodyIndex("HybridBody");
                // Setting the token here, after orig has built the catalog, replaces the
                // "TheHybrid" token assigned earlier in Awake.
                BodyCatalog.GetBodyPrefab(index).GetComponent<CharacterBody>().baseNameToken = "The Hybrid";
            };
        }


        /// <summary>
        /// Builds one SkillDef per slot and stores it as variant 0 of the family Awake attached to
        /// that slot. It reaches the slots through the SkillLocator, so it depends on Awake having
        /// created them first; called any earlier, skillLocator.primary and the others would not
        /// exist yet.
        /// </summary>
        public void Skills()
        {
            //primary
            SkillDef myPrimary = ScriptableObject.CreateInstance<SkillDef>();
            // The primary runs the laser state on the Weapon state machine. With a recharge
            // interval of 0 and mustKeyPress false, holding the button starts a new burst as soon
            // as each one ends.
            myPrimary.activationState = new SerializableEntityStateType(typeof(Lasergun.EntityStates.laser));
            myPrimary.activationStateMachineName = "Weapon";
            myPrimary.baseMaxStock = 1;
            myPrimary.baseRechargeInterval = 0f;
            myPrimary.beginSkillCooldownOnSkillEnd = true;
            myPrimary.canceledFromSprinting = false;
            myPrimary.fullRestockOnAssign = true;
            myPrimary.interruptPriority = EntityStates.InterruptPriority.Any;
            myPrimary.isBullets = true;
            myPrimary.isCombatSkill = false;
            myPrimary.mustKeyPress = false;
            myPrimary.noSprint = true;
            myPrimary.rechargeStock = 1;
            myPrimary.requiredStock = 1;
            myPrimary.shootDelay = 0.1f;
            myPrimary.stockToConsume = 1;
            // The icon is borrowed by position from another body's GenericSkill components, so it
            // relies on that prefab's component order and on index 0 existing.
            myPrimary.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponents<GenericSkill>()[0].skillFamily.defaultSkillDef.icon;
            myPrimary.skillDescriptionToken = "no more needed to say";
            myPrimary.skillName = "hands of energy";
            myPrimary.skillNameToken = "Thompson submachine";
            LoadoutAPI.AddSkillDef(myPrimary);

            SkillLocator skillLocator = TheHybridBody.GetComponent<SkillLocator>();

            SkillFamily primaryFamily = skillLocator.primary.skillFamily;
            // This fills the single-slot variants array created in Awake, and the ViewablesCatalog
            // node is keyed by the skill's name token.
            primaryFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = myPrimary,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(myPrimary.skillNameToken, false, null)
            };


            //secondary
            SkillDef mySecondary = ScriptableObject.CreateInstance<SkillDef>();
            // The secondary uses BigIron with a 1.5 s recharge that only starts once the state
            // ends, because beginSkillCooldownOnSkillEnd is true. At base attack speed, that makes
            // roughly 0.45 s of firing followed by 1.5 s of cooldown.
            mySecondary.activationState = new SerializableEntityStateType(typeof(BigIron.EntityStates.BigIron));
            mySecondary.activationStateMachineName = "Weapon";
            mySecondary.baseMaxStock = 1;
            mySecondary.baseRechargeInterval = 1.5f;
            mySecondary.beginSkillCooldownOnSkillEnd = true;
            mySecondary.canceledFromSprinting = false;
            mySecondary.fullRestockOnAssign = true;
            mySecondary.interruptPriority = EntityStates.InterruptPriority.Any;
            mySecondary.isBullets = true;
            mySecondary.isCombatSkill = false;
            mySecondary.mustKeyPress = false;
            mySecondary.noSprint = true;
            mySecondary.rechargeStock = 1;
            mySecondary.requiredStock = 1;
            mySecondary.shootDelay = 0.1f;
            mySecondary.stockToConsume = 1;
            // Index 2 here, and again in the special's icon, requires those prefabs to have at
            // least three GenericSkill components.
            mySecondary.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/TreebotBody").GetComponents<GenericSkill>()[2].skillFamily.defaultSkillDef.icon;
            mySecondary.skillDescriptionToken = "Hybrid uses his body power to unleash a magnetic force that launch enemys away from him";
            mySecondary.skillName = "ForceOfNature";
            mySecondary.skillNameToken = "Force of Nature";
            LoadoutAPI.AddSkillDef(mySecondary);
            SkillFamily secondaryFamily = skillLocator.secondary.skillFamily;
            secondaryFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = mySecondary,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(mySecondary.skillNameToken, false, null)
            };


            //utility
            SkillDef myUtility = ScriptableObject.CreateInstance<SkillDef>();
            // The utility reuses the Huntress blink state but runs it on the Weapon state machine
            // like the firing skills. It therefore takes that machine's single active state
            // instead of running alongside a firing state.
            myUtility.activationState = new SerializableEntityStateType(typeof(EntityStates.Huntress.BlinkState));
            myUtility.activationStateMachineName = "Weapon";
            myUtility.baseMaxStock = 1;
            myUtility.baseRechargeInterval = 1f;
            myUtility.beginSkillCooldownOnSkillEnd = true;
            myUtility.canceledFromSprinting = false;
            myUtility.fullRestockOnAssign = true;
            myUtility.interruptPriority = InterruptPriority.Any;
            myUtility.isBullets = true;
            myUtility.isCombatSkill = false;
            myUtility.mustKeyPress = false;
            myUtility.noSprint = true;
            myUtility.rechargeStock = 1;
            myUtility.requiredStock = 1;
            myUtility.shootDelay = 0.5f;
            myUtility.stockToConsume = 1;
            myUtility.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponents<GenericSkill>()[1].skillFamily.defaultSkillDef.icon;
            myUtility.skillDescriptionToken = "Hybrid uses his phase shift drive to teleport in the direction you desire";
            myUtility.skillName = "shifty";
            myUtility.skillNameToken = "Phase Shift";
            LoadoutAPI.AddSkillDef(myUtility);
            SkillFamily utilityFamily = skillLocator.utility.skillFamily;
            utilityFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = myUtility,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(myUtility.skillNameToken, false, null)
            };


            //special
            SkillDef mySpecial = ScriptableObject.CreateInstance<SkillDef>();
            // The special runs Past with a 3 s recharge that starts after the state ends.
            // fullRestockOnAssign is false here, unlike the other three slots.
            mySpecial.activationState = new SerializableEntityStateType(typeof(BlastFromThePast.EntityStates.Past));
            mySpecial.activationStateMachineName = "Weapon";
            mySpecial.baseMaxStock = 1;
            mySpecial.baseRechargeInterval = 3f;
            mySpecial.beginSkillCooldownOnSkillEnd = true;
            mySpecial.canceledFromSprinting = false;
            mySpecial.fullRestockOnAssign = false;
            mySpecial.interruptPriority = EntityStates.InterruptPriority.Any;
            mySpecial.isBullets = true;
            mySpecial.isCombatSkill = false;
            mySpecial.mustKeyPress = false;
            mySpecial.noSprint = true;
            mySpecial.rechargeStock = 1;
            mySpecial.requiredStock = 1;
            mySpecial.shootDelay = 0.3f;
            mySpecial.stockToConsume = 1;
            mySpecial.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/EngiBody").GetComponents<GenericSkill>()[2].skillFamily.defaultSkillDef.icon;
            mySpecial.skillDescriptionToken = "Hybrid OVERLOAD his cooler core to blast icecicles causing overheat (adds fire dmg to your other abilites)";
            mySpecial.skillName = "frozens";
            mySpecial.skillNameToken = "BlastFromThePast";
            LoadoutAPI.AddSkillDef(mySpecial);
            SkillFamily specialFamily = skillLocator.special.skillFamily;
            specialFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = mySpecial,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(mySpecial.skillNameToken, false, null)
            };
        }
    }
}
