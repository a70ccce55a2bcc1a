/*
 * Holds one reward slot's icon sprite and the label showing its amount.
 */
using UnityEngine;

public class RankRewardItem : MonoBehaviour {
	public UISprite Icon;
	public UILabel Label;
}
