using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the engine's part (the scene a scene file would hold, the player's joystick and
/// buttons, the frames) and prints what the game shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		SceneBuilder.Managers();
		Player player = SceneBuilder.Creature<Player>("Player", Vector3.zero, Animal.Side.Ally, false,
			typeof(Health), typeof(Satiety), typeof(Endurance), typeof(MoveAbility), typeof(EatAbility), typeof(RegenerationAbility));
		SceneBuilder.Food(new Vector3(0f, -0.5f, 1.5f));
		SceneBuilder.Creature<Bot>("Wolf", new Vector3(0f, 0f, 24f), Animal.Side.Enemy, false,
			typeof(Health), typeof(MoveAbility), typeof(PathFindAbility), typeof(PeacefulAbility), typeof(AttackAbility), typeof(AgressiveAbility));
		player.GetAbility<Satiety>().Value = 40f;
		SceneBuilder.Joystick(0f, 0f);

		Host.Run(0.2f);
		Show("start", player);
		// The eat button.
		player.GetAbility<EatAbility>().Act();
		Host.Run(1f);
		Show("ate", player);
		SceneBuilder.Joystick(0f, 1f);
		for (int second = 1; second <= 6; second++)
		{
			Host.Run(1f);
			Show("walk " + second + "s", player);
		}
	}

	static void Show(string moment, Player player)
	{
		RecordsPanel records = UIController.Instance.recordsPanel;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,-8} {1} | {2} | {3} | health {4:0.0} | satiety {5:0.0} | endurance {6:0.0}",
			moment, records.distanceText.text, records.killedText.text, records.spawnedText.text,
			player.GetAbility<Health>().Value, player.GetAbility<Satiety>().Value, player.GetAbility<Endurance>().Value));
	}
}
