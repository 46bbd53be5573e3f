/*
 * Marker component that lets tab objects be referenced by type.
 */
using UnityEngine;

public class InstructionsScreenTab : MonoBehaviour
{

}
