/*
 * Serializable enum of four states: normal, ragdolled, restoring and stopping.
 */
using System;

[Serializable]
public enum condition
{
	normal,
	ragdolled,
	restoring,
	stopping
}
