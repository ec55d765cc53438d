/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using RMC.Util;
public class DebugManager : MonoBehaviour
{
}
