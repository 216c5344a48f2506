/*
 * Serializable enum of eleven states, from languageSelect through to idle.
 */
using System;

[Serializable]
public enum process
{
	languageSelect,
	showingSplash,
	useMenu,
	useOptions,
	useRate,
	useExit,
	showModels,
	useDialog,
	useUpgrade,
	useTutorial,
	idle
}
