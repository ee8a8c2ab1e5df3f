/// <summary>
/// Grades launch and shift RPM by the ratio of optimal to actual RPM, with separate good and
/// perfect bands for launches and shifts.
/// </summary>
public static class StatisticsUtils
{
	public const float PERFECT_START_COEF = 1.22f;
	public const float GOOD_START_COEF = 1.41f;

	public const float PERFECT_SHIFT_COEF = 1.05f;
	public const float GOOD_SHIFT_COEF = 1.11f;

	private static Grade CalcGrade(float rpm, float limit, float good, float perfect)
	{
		float rpmCoef = limit / rpm;

		// RPM above the limit gives 1. For a limit of 6000 and rpm of 5000, the ratio is 1.2,
		// under 1.22, so a launch grades 3.
		return (Grade)(rpmCoef < 1f ? 1 : rpmCoef < perfect ? 3 : rpmCoef < good ? 2 : 0);
	}

	public static Grade LaunchGrade(float rpm, float optimalLaunchRpm)
	{
		return CalcGrade(rpm, optimalLaunchRpm, GOOD_START_COEF, PERFECT_START_COEF);
	}

	public static Grade ShiftGrade(float rpm, int gear, float[] optimalShiftPoints)
	{
		if (gear < 1 || gear >= optimalShiftPoints.Length)
			return Grade.NA;

		return CalcGrade(rpm, optimalShiftPoints[gear], GOOD_SHIFT_COEF, PERFECT_SHIFT_COEF);
	}
}
