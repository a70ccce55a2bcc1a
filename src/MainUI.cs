/*
 * Empty class with no members, state or behaviour.
 */
using UnityEngine;
using PlayerIOClient;

public class MainUI
{

}
