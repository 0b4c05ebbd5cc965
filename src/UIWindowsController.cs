/*
 * The UI windows' controller that MainManager holds.
 */
using UnityEngine;

public class UIWindowsController : MonoBehaviour
{
}
