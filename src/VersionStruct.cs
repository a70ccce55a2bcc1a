/*
 * Holds a three-part dotted version, parsed from the VC string, along with update flags and a
 * mask, and compares versions field by field. Assigning VC is what fills the three numbers, and
 * all operators and ToString read only those numbers.
 */
using System;

public class VersionStruct
{
	public int VersionNumber1;

	public int VersionNumber2;

	public int VersionNumber3;

	private string _VC;

	private long vcMask;

	private bool _ForceHotUpdate;

	private bool _ForceUpdate;

	public string VC
	{
		get
		{
			return _VC;
		}
		set
		{
			_VC = value;
			// The string must have at least three dot-separated integers: extra parts are ignored,
			// while fewer parts or a non-numeric part throw.
			string[] array = _VC.Split('.');
			VersionNumber1 = int.Parse(array[0]);
			VersionNumber2 = int.Parse(array[1]);
			VersionNumber3 = int.Parse(array[2]);
		}
	}

	public bool ForceHotUpdate
	{
		get
		{
			return _ForceHotUpdate;
		}
		set
		{
			_ForceHotUpdate = value;
		}
	}

	public bool ForceUpdate
	{
		get
		{
			return _ForceUpdate;
		}
		set
		{
			_ForceUpdate = value;
		}
	}

	public long VcMask
	{
		get
		{
			return vcMask;
		}
		set
		{
			vcMask = value;
		}
	}

	/// <summary>
	/// Compares numerically, most significant part first, so 1.2.10 &gt; 1.2.9 holds even though
	/// the third parts differ in length.
	/// </summary>
	public static bool operator >(VersionStruct lhs, VersionStruct rhs)
	{
		if (lhs.VersionNumber1 > rhs.VersionNumber1)
		{
			return true;
		}
		if (lhs.VersionNumber1 == rhs.VersionNumber1)
		{
			if (lhs.VersionNumber2 > rhs.VersionNumber2)
			{
				return true;
			}
			if (lhs.VersionNumber2 == rhs.VersionNumber2)
			{
				return lhs.VersionNumber3 > rhs.VersionNumber3;
			}
		}
		return false;
	}

	public static bool operator <(VersionStruct lhs, VersionStruct rhs)
	{
		return rhs > lhs;
	}

	public static bool operator ==(VersionStruct lhs, VersionStruct rhs)
	{
		// Casts to object so the null checks do not recurse into this operator.
		if ((object)lhs == null || (object)rhs == null)
		{
			return (object)lhs == (object)rhs;
		}
		return rhs.VersionNumber1 == lhs.VersionNumber1 && rhs.VersionNumber2 == lhs.VersionNumber2 && rhs.VersionNumber3 == lhs.VersionNumber3;
	}

	public static bool operator !=(VersionStruct lhs, VersionStruct rhs)
	{
		return !(lhs == rhs);
	}

	public override string ToString()
	{
		return String.Format("{0}.{1}.{2}", VersionNumber1, VersionNumber2, VersionNumber3);
	}
}
