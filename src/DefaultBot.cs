/*
 * Editor-created asset holding one bot type's damage, health and speed coefficient.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DefaultBot")]
public class DefaultBot : ScriptableObject 
{
	public Bot.BotType type;
	public float damage;
	public float health;
	public float speedCoefficient;
}
