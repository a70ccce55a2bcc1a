/*
 * Status icon of a "28" seat (_28Icon.DisplayIcon): none hides it, fold and burst show that sprite.
 */
public enum _28IconType
{
	none,
	fold,
	burst
}
