// Stands in for the Prime31 Play Game Services plugin: no games account is on the device, so the player stays signed out.
using UnityEngine;

public class GPGPlayerInfo { }

public static class PlayGameServices
{
	public static void authenticate() { Debug.Log("Play Games sign-in: no account on the device"); }
	public static bool isSignedIn() { return false; }
	public static GPGPlayerInfo getLocalPlayerInfo() { return null; }
	public static void signOut() { Debug.Log("Play Games sign-out"); }
}
