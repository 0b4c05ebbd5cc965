/*
 * Lists the scene settings a level can take place in.
 */
using UnityEngine;

public enum Environments
{
	Dakheli,
	SakhtemonNimeSaz,
	TakhtJamshid
}
