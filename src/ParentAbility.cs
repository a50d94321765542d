/*
 * Keeps the animal's children and grown children alive across sessions through PlayerPrefs. On
 * start it respawns saved children, turns them into allies right away, and respawns grown children
 * at their saved positions with the grown-up age. New births are tracked and their deaths handled.
 * GrowChilds moves every child into the grown list and saves it. A grown child that becomes an
 * ally is dropped from the saved list. The stored keys are a count plus one position string per
 * index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Prefix("Родитель")]
[RequiredAbility(typeof(MakeChildAbility), typeof(GetAllysAbility))]
public class ParentAbility : Ability
{
	public Age growUpAge;
	public List<ChildAbility> childs;
	public List<GrownChild> grownChilds;

	private MakeChildAbility makeChildAbility;
	private GetAllysAbility getAllysAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		makeChildAbility = GetAbility<MakeChildAbility>();
		getAllysAbility = GetAbility<GetAllysAbility>();
		childs = new List<ChildAbility>();
		grownChilds = new List<GrownChild>();
		// Children must load before grown children. Otherwise StartGrowUp would find every new
		// grown child in grownChilds and skip it.
		LoadChilds();
		LoadGrownsChilds();

		makeChildAbility.ChildBorn += OnChildBorn;
	}

	private void LoadChilds()
	{
		// A missing key reads as 0, so a first run spawns nobody.
		int childsCount = PlayerPrefs.GetInt("childsCount");

		for (int i = 0; i < childsCount; i++)
		{
			ChildAbility child = SpawnChild();
			childs.Add(child);
			child.animal.animalTransform.position = child.animal.animalTransform.position.RandomizeXZ(1f);
		}

		// All children are spawned before any is force-started, so each one starts with its
		// siblings already in the scene.
		foreach (ChildAbility child in childs)
		{
			child.ForceStart();
		}

		if (childs.Count > 0)
		{
			// Loaded children become allies immediately and the childs list is emptied, so only
			// newborns stay in childs.
			StartGrowUp();
		}
	}

	public void LoadGrownsChilds()
	{
		int grownChildsCount = PlayerPrefs.GetInt("grownChildsCount");
		for (int i = 0; i < grownChildsCount; i++)
		{
			string str = PlayerPrefs.GetString("grownChild_" + i);

			// The position was written by SaveGrownChilds using Vector3.ToString.
			Vector3 pos = str.Vector3FromString();

			ChildAbility child = SpawnChild();
			child.ForceStart();
			child.GetAbility<AgeAbility>().Set(growUpAge);
			child.animal.animalTransform.position = pos;

			GrownChild grownChild = new GrownChild(child, pos);
			grownChilds.Add(grownChild);

			AllyAbility ally = child.GetAbility<AllyAbility>();
			if (ally != null)
			{
				ally.BecameAlly += OnChildBecomeAlly;
			}
		}
	}

	public void OnChildBorn(ChildAbility child)
	{
		childs.Add(child);

		AgeAbility age = child.GetAbility<AgeAbility>();
		Health health = child.GetAbility<Health>();
		// Only deaths of tracked newborns reach OnChildDies.
		health.Death += OnChildDies;
	}

	public void OnChildDies(Health health, string source)
	{
		ChildAbility child = health.GetAbility<ChildAbility>();
		if (child)
		{
			// The child was used as a deactivator key on the make-child ability. Removing it drops
			// that block.
			makeChildAbility.RemoveDeactivator(child);
			childs.Remove(child);
			PlayerPrefs.SetInt("childsCount", childs.Count);
		}

		// This runs even when the dead animal had no ChildAbility. The message and the unblocking
		// happen only when the list is empty and the cause was starvation.
		if (childs.Count == 0 && source.Equals("starving"))
		{
			GameManager.Instance.ShowInfo("All your kids starved to death!");
			// Removes the make-child ability's self-deactivation, so a new child can be made.
			makeChildAbility.RemoveDeactivator(makeChildAbility);
		}
	}

	public void GrowChilds()
	{
		// GrowChild removes the element it is given, so always taking index 0 empties the list and
		// the loop ends.
		while (childs.Count > 0)
		{
			GrowChild(childs[0]);
		}

		// Progress is reported once per call, however many children grew, including zero.
		Mission.Progress(TaskType.GrowAChild, 1);
	}

	private void GrowChild(ChildAbility grownChild)
	{
		AgeAbility age = grownChild.GetAbility<AgeAbility>();
		age.Set(growUpAge);

		childs.Remove(grownChild);

		// The position is captured now. This snapshot, not the animal's later position, is what
		// gets saved.
		GrownChild gChild = new GrownChild(grownChild, grownChild.animal.animalTransform.position);

		Instantiate(GamePrefabs.Prefabs.childGrowUpParticles, grownChild.transform.position, GamePrefabs.Prefabs.childGrowUpParticles.transform.rotation);

		grownChilds.Add(gChild);

		AllyAbility ally = grownChild.GetAbility<AllyAbility>();
		if (ally != null)
		{
			ally.BecameAlly += OnChildBecomeAlly;
		}

		SaveGrownChilds();
	}

	public void OnChildBecomeAlly(AllyAbility ally)
	{
		grownChilds.RemoveAll(o => o.child.animal == ally.animal);
		SaveGrownChilds();
	}

	private void SaveGrownChilds()
	{
		// Indices are rewritten from 0. Keys past the new count are left behind, but loading reads
		// only up to the count.
		PlayerPrefs.SetInt("grownChildsCount", grownChilds.Count);
		for (int i = 0; i < grownChilds.Count; i++)
		{
			PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
		}
	}

	public void RemoveGrownChild(ChildAbility grownChild)
	{
		// Only the first matching entry is removed.
		for (int i = 0; i < grownChilds.Count; i++)
		{
			if (grownChilds[i].child == grownChild)
			{
				grownChilds.RemoveAt(i);
				break;
			}
		}
		PlayerPrefs.SetInt("grownChildsCount", grownChilds.Count);
		for (int i = 0; i < grownChilds.Count; i++)
		{
			PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
		}
	}

	public void StartGrowUp()
	{
		foreach (ChildAbility child in childs)
		{
			AllyAbility ally = child.GetAbility<AllyAbility>();
			// Children already in grownChilds are skipped, so only ones not yet grown are turned
			// into allies of this animal.
			if (ally != null && !grownChilds.Exists(o => o.child == child))
			{
				ally.SetAlly(animal);
				getAllysAbility.allies.Add(ally);
			}
		}
		childs.Clear();
	}

	public ChildAbility SpawnChild()
	{
		// Picks a random ally prefab that has a ChildAbility anywhere in its hierarchy.
		var prefab = GamePrefabs.Prefabs.allies.Where(b => b.GetComponentInChildren<ChildAbility>() != null).ToArray().RandomItem();

		// The spawn point is randomized around the parent on XZ and raised 0.1 units.
		Animal child = Instantiate(prefab, animal.animalTransform.position.RandomizeXZ(1) + Vector3.up * 0.1f, Quaternion.identity);
		ChildAbility chAbility = child.GetAbility<ChildAbility>();

		chAbility.parent = this;
		return chAbility;
	}

	public class GrownChild
	{
		public ChildAbility child;
		public Vector3 position;

		public GrownChild(ChildAbility _child, Vector3 _position)
		{
			child = _child;
			position = _position;
		}
	}
}
