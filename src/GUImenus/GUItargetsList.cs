using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brametro
{
	enum TargetType
	{
		Vessel,
		Celestial_Body
	}

	class GUItargetsListItem
	{
		public string					id;
		public TargetType				type;
		public string					name;
		public Component				target;
		public int						a, b;
		public GUItargetsList.Buttons[]	buttons;

		public GUItargetsListItem(string id, TargetType type, string name, Component target, int a, int b)
		{
			this.id		= id;
			this.type	= type;
			this.name	= name;
			this.target	= target;
			this.a		= a;
			this.b		= b;
		}
	}

	class GUItargetsList
	{
		public delegate void Buttons(GUItargetsListItem item);

		public List<GUItargetsListItem>	list	= new List<GUItargetsListItem>();
		List<Action>					tasks	= new List<Action>();

		public List<GUItargetsListItem> GetByTargetType(TargetType type)
		{
			return list.FindAll(i => i.type == type);
		}

		/// <summary>
		/// Items are keyed by id. An item whose id is already listed replaces that entry at the
		/// same position, and a new id is appended at the end.
		/// </summary>
		public void AddReplacement(GUItargetsListItem item)
		{
			int n = list.FindIndex(i => i.id == item.id);
			if(n < 0) list.Add(item);
			else list[n] = item;
		}

		public void Remove(GUItargetsListItem item)
		{
			list.Remove(item);
		}

		/// <summary>
		/// The item is captured now, so the task acts on this exact object even if the list later
		/// replaces it.
		/// </summary>
		public void AddTask(GUItargetsListItem item, Action<GUItargetsListItem> action)
		{
			tasks.Add(() => action(item));
		}

		/// <summary>
		/// Runs queued tasks in the order they were added, then drops them. A task must not call
		/// AddTask while this runs, because the list is being enumerated.
		/// </summary>
		public void ExecuteTasks()
		{
			foreach(Action t in tasks) t();
			tasks.Clear();
		}
	}
}
