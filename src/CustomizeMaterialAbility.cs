using UnityEngine;

/// <summary>
/// Puts one of the materials on the renderers.
/// </summary>
public class CustomizeMaterialAbility : CustomizeAbillity
{
	public Renderer[] renderers;
	public Material[] materials;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		totalObjects = materials.Length;
	}

	protected override void Set()
	{
		foreach (Renderer item in renderers)
		{
			item.sharedMaterial = materials[selected];
		}
	}
}
