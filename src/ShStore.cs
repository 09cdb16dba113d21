/*
 * Keeps a process-wide record of four-part dotted values grouped by key, and decides a visibility
 * state from them. SetCheckList supplies the keys to look up, SetOtherRectList supplies a
 * reference list, and SetMyRectList records the looked-up values per key. CompareLists sets
 * Visibility to Invisible when any recorded value equals any reference value, to Visible when none
 * do, and to Unknown when either input list is missing. StoreManager.BuyFeature only goes ahead in
 * the Visible or Unknown state.
 */
using System.Text;
using UnityEngine;

public class ShStore
{
	public enum State
	{
		Visible = 0,
		Invisible = 1,
		Looking = 2,
		Unknown = 3,
	}

	public struct RectInt
	{
		private int a;

		private int b;

		private int c;

		private int d;

		public RectInt(int _a, int _b, int _c, int _d)
		{
			a = _a;
			b = _b;
			c = _c;
			d = _d;
		}

		/// <summary>
		/// Parses "a.b.c.d". Any other number of parts gives all zeros, while a non-numeric part
		/// makes int.Parse throw.
		/// </summary>
		public RectInt(string point)
		{
			string[] array = point.Split('.');
			if (array.Length == 4)
			{
				a = int.Parse(array[0]);
				b = int.Parse(array[1]);
				c = int.Parse(array[2]);
				d = int.Parse(array[3]);
			}
			else
			{
				a = (b = (c = (d = 0)));
			}
		}

		public override string ToString()
		{
			return string.Format("{0}.{1}.{2}.{3}", a, b, c, d);
		}
	}

	private class RectIntPrefs
	{
		private string key;

		private RectInt[] list;

		public RectIntPrefs(string aKey)
		{
			key = aKey;
			list = null;
		}

		public void SetList(RectInt[] aList)
		{
			list = aList;
		}

		public bool HasKey(string aKey)
		{
			return key == aKey;
		}

		/// <summary>
		/// A null list, as stored after a "fail" reply, matches nothing.
		/// </summary>
		public bool HasValue(string aValue)
		{
			if (list == null)
			{
				return false;
			}
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i].ToString() == aValue)
				{
					return true;
				}
			}
			return false;
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("list for key " + key + "\n\n");
			if (list != null)
			{
				for (int i = 0; i < list.Length; i++)
				{
					stringBuilder.Append(list[i].ToString() + "\n");
				}
			}
			return stringBuilder.ToString();
		}
	}

	private static ShStore _instance = null;

	private System.Collections.Generic.List<RectIntPrefs> myList = new System.Collections.Generic.List<RectIntPrefs>();

	private ShStore.RectInt[] otherList;

	private string[] checkList;

	private bool getMyListFailed;

	private ShStore.State visibility;

	/// <summary>
	/// Created on first access with visibility Unknown; creation has no locking.
	/// </summary>
	private static ShStore Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ShStore();
				_instance.visibility = ShStore.State.Unknown;
			}
			return _instance;
		}
	}

	public static ShStore.State Visibility
	{
		get
		{
			return Instance.visibility;
		}
		set
		{
			Instance.visibility = value;
		}
	}

	public static string[] GetCheckList()
	{
		return Instance.checkList;
	}

	public static void SetCheckList(string[] aValue)
	{
		Instance.checkList = aValue;
	}

	/// <summary>
	/// Keys stay unique: a second call with the same key replaces that entry's list instead of
	/// adding a new entry.
	/// </summary>
	public static void SetMyRectList(string aObj, RectInt[] aList)
	{
		System.Collections.Generic.List<RectIntPrefs> list = Instance.myList;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].HasKey(aObj))
			{
				list[i].SetList(aList);
				return;
			}
		}
		RectIntPrefs rectIntPrefs = new RectIntPrefs(aObj);
		rectIntPrefs.SetList(aList);
		list.Add(rectIntPrefs);
	}

	public static void SetOtherRectList(ShStore.RectInt[] aList)
	{
		Instance.otherList = aList;
	}

	public static void CompareLists(bool debugEnabled = false)
	{
		Instance.CompareListsNow(debugEnabled);
	}

	private void CompareListsNow(bool debugEnabled)
	{
		// A call made while the state is Looking does nothing; the routine below always replaces
		// Looking with another state before it returns.
		if (visibility != ShStore.State.Looking)
		{
			visibility = ShStore.State.Looking;
			CompareListsRoutine(debugEnabled);
		}
	}

	private void CompareListsRoutine(bool debugEnabled)
	{
		// checkList only gates the comparison. The loop checks the values of every stored key,
		// whether or not that key is still in checkList.
		if (checkList == null || otherList == null)
		{
			visibility = ShStore.State.Unknown;
			return;
		}
		for (int i = 0; i < myList.Count; i++)
		{
			for (int j = 0; j < otherList.Length; j++)
			{
				if (myList[i].HasValue(otherList[j].ToString()))
				{
					visibility = ShStore.State.Invisible;
					return;
				}
			}
		}
		// This line is also reached when myList or otherList is empty.
		visibility = ShStore.State.Visible;
	}

	public static string ReportList()
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (Instance.myList.Count == 0)
		{
			stringBuilder.Append("empty list");
		}
		for (int i = 0; i < Instance.myList.Count; i++)
		{
			stringBuilder.AppendFormat("\n{0}", Instance.myList[i].ToString());
		}
		return stringBuilder.ToString();
	}
}
