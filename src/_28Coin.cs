/*
 * A coin of the "28" table's pot. JackpotController names it only through its using alias and
 * calls no member of it.
 */
using UnityEngine;

public class _28Coin : MonoBehaviour
{
}
