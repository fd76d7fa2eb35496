/*
 * Defines a fixed range of 0 to 100 for each of five actor stats: energy, health, satiation,
 * recreation and happiness.
 */
using UnityEngine;

public class ActorProLimitType
{
	public const int EnergyMinValue = 0;
	public const int EnergyMaxValue = 100;

	public const int HealthMinValue = 0;
	public const int HealthMaxValue = 100;

	public const int SatiationMinValue = 0;
	public const int SatiationMaxValue = 100;

	public const int RecreationMinValue = 0;
	public const int RecreationMaxValue = 100;

	public const int HappinessMinValue = 0;
	public const int HappinessMaxValue = 100;
}
