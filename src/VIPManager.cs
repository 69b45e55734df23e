/*
 * Holds no state or behavior; the constructor is empty.
 */
using SprotoType;
using UnityEngine;

public class VIPManager
{
	public VIPManager ()
	{
	}
}
