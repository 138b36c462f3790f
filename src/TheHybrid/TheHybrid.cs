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

    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.TheHybrid.TheHybrid", "TheHybrid", "5.0")]
    [R2APISubmoduleDependency(nameof(SurvivorAPI), nameof(LoadoutAPI), nameof(PrefabAPI), nameof(SkillAPI))]

    public class TheHybrid : BaseUnityPlugin
    {
        public GameObject TheHybridBody;
        /// <summary>
        /// Builds the survivor from a clone of the Bandit body. Skill slots, stats and registration
        /// all have to finish here, before the body catalog initialises.
        /// </summary>
        public void Awake()
        {
            //instantiation
            TheHybridBody = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/CharacterBodies/BanditBody"), "HybridBody");

            //Model elements
            GameObject model = TheHybridBody.GetComponent<ModelLocator>().modelBaseTransform.gameObject;


            //skill removal
            foreach (GenericSkill obj in TheHybridBody.GetComponentsInChildren<GenericSkill>())
            {
                // DestroyImmediate is used so the inherited skills are gone before the new
                // GenericSkill components are added. A deferred Destroy would leave them alive
                // during setup.
                UnityEngine.Object.DestroyImmediate(obj);
            }

            SkillLocator skillLocator = TheHybridBody.GetComponent<SkillLocator>();
            // The locator's cached skill array is emptied so it does not keep references to the
            // destroyed components.
            skillLocator.SetFieldValue<GenericSkill[]>("allSkills", new GenericSkill[0]);

            skillLocator.primary = TheHybridBody.AddComponent<GenericSkill>();
            SkillFamily newFamily = ScriptableObject.CreateInstance<SkillFamily>();
            // Each family gets exactly one empty variant slot. Skills() fills index 0, so it must
            // run after all four slots exist.
            newFamily.variants = new SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(newFamily);
            // The family is written to the private field through reflection because the component
            // was just added and has no family of its own.
            skillLocator.primary.SetFieldValue("_skillFamily", newFamily);

            skillLocator.secondary = TheHybridBody.AddComponent<GenericSkill>();
            SkillFamily newFamily2 = ScriptableObject.CreateInstance<SkillFamily>();
            newFamily2.variants = new SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(newFamily2);
            skillLocator.secondary.SetFieldValue("_skillFamily", newFamily2);

            skillLocator.utility = TheHybridBody.AddComponent<GenericSkill>();
            SkillFamily newFamily3 = ScriptableObject.CreateInstance<SkillFamily>();
            newFamily3.variants = new SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(newFamily3);
            skillLocator.utility.SetFieldValue("_skillFamily", newFamily3);

            skillLocator.special = TheHybridBody.AddComponent<GenericSkill>();
            SkillFamily newFamily4 = ScriptableObject.CreateInstance<SkillFamily>();
            newFamily4.variants = new SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(newFamily4);
            skillLocator.special.SetFieldValue("_skillFamily", newFamily4);


            //skill definition assigning
            Skills();


            //stats
            CharacterBody component = TheHybridBody.GetComponent<CharacterBody>();
            // Level scaling example: at level 10, max health is 600 + 9 × 50 = 1050 and damage is
            // 9 + 9 × 1 = 18.
            component.baseDamage = 9f;
            component.levelDamage = 1f;
            component.baseCrit = 5f;
            component.levelCrit = 0.25f;
            component.baseMaxHealth = 600f;
            component.levelMaxHealth = 50f;
            component.baseArmor = 70f;
            component.baseRegen = 5f;
            component.levelRegen = 0.5f;
            component.baseMoveSpeed = 12f;
            component.baseAttackSpeed = 1.1f;


            // The component is added first, because the three lines that follow look it up and
            // would get null otherwise.
            TheHybridBody.AddComponent<SetStateOnHurt>();                           // setstate component addition
            // Stuns and hit stuns are disabled, but freezing is still allowed.
            TheHybridBody.GetComponent<SetStateOnHurt>().canBeStunned = false;      // setstate component editing to false
            TheHybridBody.GetComponent<SetStateOnHurt>().canBeHitStunned = false;
            TheHybridBody.GetComponent<SetStateOnHurt>().canBeFrozen = true;

            TheHybridBody.AddComponent<ItemDisplay>();


            //displays
            CharacterBody body = TheHybridBody.GetComponentInChildren<CharacterBody>();
            // Registering through the catalog's extra-entries event puts the clone in the body
            // catalog when it builds its list.
            BodyCatalog.getAdditionalEntries += delegate (System.Collections.Generic.List<GameObject> list)
            {
                list.Add(TheHybridBody);
            };
            body.baseNameToken = "TheHybrid";
            body.crosshairPrefab = Resources.Load<GameObject>("prefabs/crosshair/standardcrosshair");

            SurvivorDef bodyPref = new SurvivorDef
            {
                bodyPrefab = TheHybridBody,
                descriptionToken = Environment.NewLine + "Hybrid The son of the maker of the Order and the Brother of the Wild trough his life Seperated from his familey because of the evil corp of VileIcro has forced him into fighting for his survival to stay alive" + Environment.NewLine,
                displayPrefab = model,
                primaryColor = new Color(0.8039216f, 0.48235294f, 0.84313726f),
                name = "HybridBody",
                unlockableName = ""
            };

            // The survivor definition refers to the same prefab that was registered with the
            // catalog above.
            SurvivorAPI.AddSurvivor(bodyPref);


            // assigning the character an orbital drop pod
            TheHybridBody.GetComponent<CharacterBody>().preferredPodPrefab = Resources.Load<GameObject>("Prefabs/CharacterBodies/toolbotbody").GetComponent<CharacterBody>().preferredPodPrefab;


            // display name assignment

            On.RoR2.BodyCatalog.Init += delegate (On.RoR2.BodyCatalog.orig_Init orig) {
                // The lookup below needs the catalog to be filled, so orig() must run first.
                orig(); // If you don't call this, the game will not continue intializing the BodyCatalog!
                int index = BodyCatalog.FindBodyIndex("HybridBody");
                // This overwrites the baseNameToken set earlier, and it runs on the catalog's
                // registered prefab.
                BodyCatalog.GetBodyPrefab(index).GetComponent<CharacterBody>().baseNameToken = "The Hybrid";
            };
        }


        /// <summary>
        /// Builds one SkillDef per slot and places it in that slot's single variant. It depends on
        /// the families created in Awake.
        /// </summary>
        public void Skills()
        {
            //primary
            SkillDef myPrimary = ScriptableObject.CreateInstance<SkillDef>();
            myPrimary.activationState = new SerializableEntityStateType(typeof(Lasergun.EntityStates.laser));
            myPrimary.activationStateMachineName = "Weapon";
            // A single stock with no recharge interval, so the fire rate is limited only by the
            // laser state's duration.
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
            // Icons are borrowed from other survivors by the index of their GenericSkill, so this
            // depends on the component order of those prefabs.
            myPrimary.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponents<GenericSkill>()[0].skillFamily.defaultSkillDef.icon;
            myPrimary.skillDescriptionToken = "no more needed to say";
            myPrimary.skillName = "hands of energy";
            myPrimary.skillNameToken = "Thompson submachine";
            LoadoutAPI.AddSkillDef(myPrimary);

            GameObject newBody = TheHybridBody;
            SkillLocator hi1 = newBody.GetComponent<SkillLocator>();

            // The family comes from the locator's primary slot set up in Awake, so index 0 is the
            // only valid slot.
            SkillFamily family = hi1.primary.skillFamily;
            family.variants[0] = new SkillFamily.Variant
            {
                skillDef = myPrimary,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(myPrimary.skillNameToken, false, null)
            };


            //secondary
            SkillDef mySecondary2 = ScriptableObject.CreateInstance<SkillDef>();
            mySecondary2.activationState = new SerializableEntityStateType(typeof(BigIron.EntityStates.BigIron));
            mySecondary2.activationStateMachineName = "Weapon";
            mySecondary2.baseMaxStock = 1;
            // One charge, recovered 1.5 s after the state ends, because
            // beginSkillCooldownOnSkillEnd is set.
            mySecondary2.baseRechargeInterval = 1.5f;
            mySecondary2.beginSkillCooldownOnSkillEnd = true;
            mySecondary2.canceledFromSprinting = false;
            mySecondary2.fullRestockOnAssign = true;
            mySecondary2.interruptPriority = EntityStates.InterruptPriority.Any;
            mySecondary2.isBullets = true;
            mySecondary2.isCombatSkill = false;
            mySecondary2.mustKeyPress = false;
            mySecondary2.noSprint = true;
            mySecondary2.rechargeStock = 1;
            mySecondary2.requiredStock = 1;
            mySecondary2.shootDelay = 0.1f;
            mySecondary2.stockToConsume = 1;
            mySecondary2.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/TreebotBody").GetComponents<GenericSkill>()[2].skillFamily.defaultSkillDef.icon;
            mySecondary2.skillDescriptionToken = "Hybrid uses his body power to unleash a magnetic force that launch enemys away from him";
            mySecondary2.skillName = "ForceOfNature";
            mySecondary2.skillNameToken = "Force of Nature";
            LoadoutAPI.AddSkillDef(mySecondary2);
            SkillFamily family3 = hi1.secondary.skillFamily;
            family3.variants[0] = new SkillFamily.Variant
            {
                skillDef = mySecondary2,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(mySecondary2.skillNameToken, false, null)
            };


            //utility
            SkillDef myUtility3 = ScriptableObject.CreateInstance<SkillDef>();
            myUtility3.activationState = new SerializableEntityStateType(typeof(EntityStates.Huntress.BlinkState));
            // The blink runs on the same "Weapon" machine as the attacks, so it cannot overlap
            // with a shot.
            myUtility3.activationStateMachineName = "Weapon";
            myUtility3.baseMaxStock = 1;
            myUtility3.baseRechargeInterval = 1f;
            myUtility3.beginSkillCooldownOnSkillEnd = true;
            myUtility3.canceledFromSprinting = false;
            myUtility3.fullRestockOnAssign = true;
            myUtility3.interruptPriority = InterruptPriority.Any;
            myUtility3.isBullets = true;
            myUtility3.isCombatSkill = false;
            myUtility3.mustKeyPress = false;
            myUtility3.noSprint = true;
            myUtility3.rechargeStock = 1;
            myUtility3.requiredStock = 1;
            myUtility3.shootDelay = 0.5f;
            myUtility3.stockToConsume = 1;
            myUtility3.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponents<GenericSkill>()[1].skillFamily.defaultSkillDef.icon;
            myUtility3.skillDescriptionToken = "Hybrid uses his phase shift drive to teleport in the direction you desire";
            myUtility3.skillName = "shifty";
            myUtility3.skillNameToken = "Phase Shift";
            LoadoutAPI.AddSkillDef(myUtility3);
            SkillFamily family4 = hi1.utility.skillFamily;
            family4.variants[0] = new SkillFamily.Variant
            {
                skillDef = myUtility3,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(myUtility3.skillNameToken, false, null)
            };


            //special
            SkillDef mySpecial4 = ScriptableObject.CreateInstance<SkillDef>();
            mySpecial4.activationState = new SerializableEntityStateType(typeof(BlastFromThePast.EntityStates.Past));
            mySpecial4.activationStateMachineName = "Weapon";
            mySpecial4.baseMaxStock = 1;
            // The special has a 3 s cooldown counted from the end of the state. With
            // fullRestockOnAssign false, it does not start with a full stock when assigned.
            mySpecial4.baseRechargeInterval = 3f;
            mySpecial4.beginSkillCooldownOnSkillEnd = true;
            mySpecial4.canceledFromSprinting = false;
            mySpecial4.fullRestockOnAssign = false;
            mySpecial4.interruptPriority = EntityStates.InterruptPriority.Any;
            mySpecial4.isBullets = true;
            mySpecial4.isCombatSkill = false;
            mySpecial4.mustKeyPress = false;
            mySpecial4.noSprint = true;
            mySpecial4.rechargeStock = 1;
            mySpecial4.requiredStock = 1;
            mySpecial4.shootDelay = 0.3f;
            mySpecial4.stockToConsume = 1;
            mySpecial4.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/EngiBody").GetComponents<GenericSkill>()[2].skillFamily.defaultSkillDef.icon;
            mySpecial4.skillDescriptionToken = "Hybrid OVERLOAD his cooler core to blast icecicles causing overheat (adds fire dmg to your other abilites)";
            mySpecial4.skillName = "frozens";
            mySpecial4.skillNameToken = "BlastFromThePast";
            LoadoutAPI.AddSkillDef(mySpecial4);
            SkillFamily family5 = hi1.special.skillFamily;
            family5.variants[0] = new SkillFamily.Variant
            {
                skillDef = mySpecial4,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(mySpecial4.skillNameToken, false, null)
            };
        }
    }
}
