/*
 * Empty edit-mode component with no fields or methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PrefabsCollection : MonoBehaviour {


}
