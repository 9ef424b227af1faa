/*
 * Declares an empty GameConst class with no members.
 */
using UnityEngine;

public class GameConst {
}
