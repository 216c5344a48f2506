/*
 * Serializable enum with three size values: small, medium and big.
 */
using System;

[Serializable]
public enum coinType
{
	small,
	medium,
	big,
}
