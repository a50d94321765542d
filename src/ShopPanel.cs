using UnityEngine;

/// <summary>
/// Base of the shop panels: shown, a panel initializes and opens; hidden, it closes.
/// </summary>
public class ShopPanel : MonoBehaviour
{
	/// <summary>
	/// Set once Initialize has done its one-time work.
	/// </summary>
	protected bool initialized;

	void OnEnable()
	{
		Initialize();
		OnOpen();
	}

	void OnDisable()
	{
		OnClose();
	}

	public virtual void Initialize()
	{
		initialized = true;
	}

	/// <summary>
	/// Picks the item at this index.
	/// </summary>
	public virtual void Select(int index)
	{
	}

	public virtual void OnOpen()
	{
	}

	public virtual void OnClose()
	{
	}
}
