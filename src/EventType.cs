/*
 * The EventState bits under the names ShotButtonUI gives them: ONE the first-start bit, FIVE the
 * shot-button bit.
 */
public enum EventType : long
{
	ONE = EventState.FIRST_IN,
	FIVE = EventState.SHOTBUTTON,
}
