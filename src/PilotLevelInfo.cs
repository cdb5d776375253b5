/*
 * Serializable holder for two string arrays: skill names and skill descriptions.
 */
using System;

[Serializable]
public class PilotLevelInfo
{
	public string[] skillNames;

	public string[] skillDescriptions;
}
