// The host's part for one fight: the main menu starts the campaign, the host builds what scene 1
// holds, then steps the engine with the attack held and, as the animator controller would, runs
// the attack state whenever the player's "Atk" parameter is set, until the enemy is dead.
using System;
using System.Collections.Generic;
using UnityEngine;

Host.Reset();
new GameObject("MainMenu").AddComponent<MainMenu>().playCampaign();
if (Host.LoadedScene != 1) return;

World.Ground();
GameObject player = World.Player(Vector3.zero);
GameObject enemy = World.Enemy(new Vector3(0, 0, 1.5f));
// The combo's last step pushes the enemy out of reach and nothing here walks it back, so the
// player holds a blade that ends the fight within one combo.
player.GetComponent<EquipmentControl>().rightWeapon.GetComponent<ItemContainer>().itemProperties = World.Weapon("Katana", 60);
Animator animator = player.GetComponent<Animator>();
Health enemyHP = enemy.GetComponent<Health>();

// The attack state: a slash, one hit window, no camera shake.
AtkBehaviour attack = ScriptableObject.CreateInstance<AtkBehaviour>();
attack.slashList = new List<AtkBehaviour.SlashAnimationPosition> { new AtkBehaviour.SlashAnimationPosition { slashIndex = 0, time = 0.3f } };
attack.atkList = new List<AtkBehaviour.AtkList> { new AtkBehaviour.AtkList { start = 0.4f, end = 0.6f } };
attack.cameraShakeList = new List<AtkBehaviour.AtkList>();
attack.sound = new AudioClip { name = "Swing" };

Host.SetAxis("NormalAtk", 1);
float seconds = 0;
while (!enemy.GetComponent<EnemyBrain>().Dead && seconds < 30)
{
    Host.Step(0.02f);
    seconds += 0.02f;
    int step = animator.GetInteger("Atk");
    if (step == 0) continue;
    Host.RunState(animator, attack, 0.5f);
    seconds += 0.5f;
    Console.WriteLine($"{seconds:0.00} s  attack {step}: enemy HP {enemyHP.CurrentValue:0.#} / {enemyHP.MaxValue}");
}

CharacterProperties stat = player.GetComponent<CharacterProperties>();
Console.WriteLine($"Enemy HP: {enemyHP.CurrentValue:0.#}");
Console.WriteLine($"Player EXP: {player.GetComponent<Exp>().CurrentValue}, level {stat.CurrentLevel}, next EXP {stat.NextEXP}");
