/*
 * Serializable enum with two values, standardHealth and standardNitro.
 */
using System;

[Serializable]
public enum powerupType
{
	standardHealth,
	standardNitro,
}
