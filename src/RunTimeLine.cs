/*
 * A component with no members; it adds only a type.
 */
using PathologicalGames;
using UnityEngine;

public class RunTimeLine : MonoBehaviour
{

}
