// The host's part: loads the plugin as the loader does, then initialises the body catalog as the
// game does at start-up, prints the survivor that a player would see and presses its four skills.
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using R2API;
using RoR2;
using RoR2.Skills;
using UnityEngine;

foreach (Type type in typeof(TheHybrid.TheHybrid).Assembly.GetTypes())
{
    BepInPlugin plugin = type.GetCustomAttribute<BepInPlugin>();
    if (plugin != null)
    {
        Console.WriteLine($"Loading {plugin.Name} {plugin.Version}");
        new GameObject(plugin.Name).AddComponent(type);
    }
}
BodyCatalog.Init();

GameObject body = BodyCatalog.GetBodyPrefab(BodyCatalog.FindBodyIndex("HybridBody"));
CharacterBody stats = body.GetComponent<CharacterBody>();
SetStateOnHurt onHurt = body.GetComponent<SetStateOnHurt>();
SurvivorDef survivor = SurvivorAPI.Survivors.Single(s => s.bodyPrefab == body);
Console.WriteLine($"Survivor {survivor.name}: \"{stats.baseNameToken}\"");
Console.WriteLine($"  {survivor.descriptionToken.Trim()}");
Console.WriteLine($"  health {stats.baseMaxHealth} (+{stats.levelMaxHealth} a level), damage {stats.baseDamage} (+{stats.levelDamage}), crit {stats.baseCrit}% (+{stats.levelCrit})");
Console.WriteLine($"  armor {stats.baseArmor}, regen {stats.baseRegen} (+{stats.levelRegen}), move speed {stats.baseMoveSpeed}, attack speed {stats.baseAttackSpeed}");
Console.WriteLine($"  can be stunned: {onHurt.canBeStunned}, hit-stunned: {onHurt.canBeHitStunned}, frozen: {onHurt.canBeFrozen}; pod: {stats.preferredPodPrefab.name}");
Console.WriteLine($"Added: {SurvivorAPI.Survivors.Count} survivor, {LoadoutAPI.SkillDefs.Count} skill defs, {SkillAPI.SkillFamilies.Count} skill families");

SkillLocator skills = body.GetComponent<SkillLocator>();
EntityStateMachine weapon = body.GetComponents<EntityStateMachine>().Single(machine => machine.customName == "Weapon");
foreach ((string slot, GenericSkill skill) in new[] { ("primary", skills.primary), ("secondary", skills.secondary), ("utility", skills.utility), ("special", skills.special) })
{
    SkillDef skillDef = skill.skillFamily.defaultSkillDef;
    Console.WriteLine($"{slot}: \"{skillDef.skillName}\" runs {skillDef.activationState.stateType.FullName} on the {skillDef.activationStateMachineName} machine");
    BulletAttack.fired.Clear();
    stats.timedBuffs.Clear();
    skill.ExecuteIfReady();
    weapon.FixedUpdate();
    EntityStates.BaseState state = weapon.state;
    while (!weapon.IsInMainState())
    {
        weapon.FixedUpdate();
    }
    foreach (BulletAttack shot in BulletAttack.fired)
    {
        Console.WriteLine($"  fired {shot.bulletCount} pellets of {shot.damage} damage, force {shot.force}, range {shot.maxDistance}{(shot.tracerEffectPrefab != null ? ", tracer " + shot.tracerEffectPrefab.name : "")}");
    }
    foreach ((BuffIndex buff, float duration) in stats.timedBuffs)
    {
        Console.WriteLine($"  gave {buff} for {duration} s");
    }
    Console.WriteLine($"  ran {state.fixedAge:0.00} s, then back to main");
}
