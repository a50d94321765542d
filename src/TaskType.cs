/// <summary>
/// Mission tasks.
/// </summary>
public enum TaskType
{
	GrowUp,
	GrowAChild
}
