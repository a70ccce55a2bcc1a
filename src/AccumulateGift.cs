using UnityEngine;

/// <summary>
/// A milestone marker on the accumulate progress bar, labelled with its target value.
/// </summary>
public class AccumulateGift : MonoBehaviour
{
	public UILabel Num;
}
