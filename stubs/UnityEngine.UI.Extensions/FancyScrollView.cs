// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.FancyScrollView<TData, TContext>, the base of the
// FancyScrollView<TData> that src holds. It keeps cellData and shows the items around the scroll position in cells
// copied from cellBase: one cell per place, each cell told its item (UpdateContent) and its place in the view from
// 0 to 1 (UpdatePosition), the middle place last (a cell's pose, which marks the centred one, is blank here, so the
// last one told wins). With loop, the items repeat. The cell type is src's FancyScrollViewCell<TData, TContext>,
// which this assembly cannot name, so its methods are found by name. Without a cellBase (a placeholder scroll view)
// the cell prefab is a blank inactive child holding src's one cell class for TData; without a cellContainer the
// cells go under the scroll view.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.UI.Extensions
{
	public class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
	{
		[SerializeField] protected float cellInterval = 0.2f;
		[SerializeField] protected float cellOffset = 0.5f;
		[SerializeField] protected GameObject cellBase;
		[SerializeField] protected Transform cellContainer;
		public bool loop;

		protected List<TData> cellData = new List<TData>();

		static Type cellType;
		readonly List<Component> cells = new List<Component>();
		readonly List<int> cellIndexes = new List<int>();
		float currentPosition;

		protected virtual void Awake() { }

		/// <summary>Fills every cell again from cellData.</summary>
		protected void UpdateContents() => Refresh(currentPosition, true);

		protected void UpdatePosition(float position) => Refresh(position, false);

		void Refresh(float position, bool forceContent)
		{
			currentPosition = position;
			int count = cellData.Count;
			int centre = (int)Math.Round(position);
			int side = (int)Math.Ceiling(Math.Max(cellOffset, 1f - cellOffset) / cellInterval);
			for (int place = 2 * side; place >= 0; place--)
			{
				// Places from the outside in: ... 2, -2, 1, -1, then the middle (0).
				int index = centre + ((place + 1) / 2) * (place % 2 == 1 ? -1 : 1);
				float viewPosition = cellOffset + (index - position) * cellInterval;
				if (loop && count > 0)
					index = (index % count + count) % count;
				bool visible = index >= 0 && index < count && viewPosition >= 0f && viewPosition <= 1f;
				Component cell = visible ? GetCell(place) : place < cells.Count ? cells[place] : null;
				if (cell == null)
					continue;
				Call(cell, "SetVisible", visible);
				if (!visible)
					continue;
				if (forceContent || cellIndexes[place] != index)
				{
					cellIndexes[place] = index;
					cellType.GetProperty("DataIndex").SetValue(cell, index);
					Call(cell, "UpdateContent", cellData[index]);
				}
				Call(cell, "UpdatePosition", viewPosition);
			}
		}

		/// <summary>The cell of a place, copied from cellBase when first needed; null without a cell component.</summary>
		Component GetCell(int place)
		{
			while (cells.Count <= place)
			{
				cells.Add(null);
				cellIndexes.Add(-1);
			}
			if (cells[place] == null && CellType != null && (cellBase != null || CellClass != null))
			{
				if (cellBase == null)
				{
					cellBase = new GameObject("cellBase") { placeholder = true };
					cellBase.SetActive(false);
					cellBase.transform.SetParent(transform, false);
					cellBase.AddComponent(CellClass);
				}
				GameObject copy = Instantiate(cellBase, cellContainer != null ? cellContainer : transform);
				cells[place] = copy.GetComponent(CellType);
				if (cells[place] != null)
					Call(cells[place], "SetContext", (object)null);
			}
			return cells[place];
		}

		static Type CellType
		{
			get
			{
				if (cellType == null)
					foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
					{
						Type open = assembly.GetType("UnityEngine.UI.Extensions.FancyScrollViewCell`2");
						if (open != null)
							return cellType = open.MakeGenericType(typeof(TData), typeof(TContext));
					}
				return cellType;
			}
		}

		/// <summary>src's one concrete cell class for TData, if there is exactly one.</summary>
		static Type CellClass
		{
			get
			{
				Type[] classes = CellType == null ? new Type[0] : Array.FindAll(CellType.Assembly.GetTypes(), t => !t.IsAbstract && CellType.IsAssignableFrom(t));
				return classes.Length == 1 ? classes[0] : null;
			}
		}

		static void Call(Component cell, string method, object argument)
		{
			try
			{
				cellType.GetMethod(method).Invoke(cell, new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
