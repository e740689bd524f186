/*
 * Empty edit-mode component with no fields or logic.
 */
using UnityEngine;
using PathologicalGames;

[ExecuteInEditMode]
public class AddPoolItem : MonoBehaviour {
}
