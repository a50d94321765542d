/// <summary>
/// How much food a corpse gives.
/// </summary>
public enum CorpseType
{
	None,
	Small,
	Medium,
	Large
}
