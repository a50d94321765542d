/*
 * Project settings asset created from the editor's Game Settings menu item, holding a project
 * flag, a cloud spreadsheet id, starting money for the Amazon build, menu and in-game music and a
 * licence text, each field tagged with a Prefix attribute carrying a caption, an optional note and
 * PrefixType.Show.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettings", menuName = "Game Settings")]
public class GameManagerSettings : ScriptableObject
{
    [Prefix("AngryAnimal", "True если проект — AngryAnimal", PrefixAttribute.PrefixType.Show)]
    public bool isAngryAnimal;

    [Prefix("CloudId", "Id таблицы из гугл таблиц. Ткни лида, чтобы выдал тебе такую", PrefixAttribute.PrefixType.Show)]
    public string cloudId;

    [Prefix("Стартовые деньги Amazon", "Стартовые деньги амазон версии", PrefixAttribute.PrefixType.Show)]
    public int amazonStartMoney;

    [Prefix("Музыка в меню", null, PrefixAttribute.PrefixType.Show)]
    public AudioClip inMenuMusic;

    [Prefix("Музыка в игре", null, PrefixAttribute.PrefixType.Show)]
    public AudioClip inGameMusic;

    /// <summary>
    /// TextArea makes the inspector edit the licence text in a multi-line box.
    /// </summary>
    [TextArea]
    [Prefix("Лицензия на музыку", null, PrefixAttribute.PrefixType.Show)]
    public string licensesText;
}
