/*
 * Splits a maintenance total into localized cost lines in Maintenances, and the split depends on
 * the ratio of maintenance to crash cost. Table rows are tried in turn, and each is subtracted
 * only while it is smaller than the remainder. What remains becomes its own line, and the full
 * total is always added last.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaintenanceCalculator : InjectTarget
{
    public Dictionary<string, int> Maintenances;

    public void FillMaintenanceCosts(int crashCost, int maintenanceCost)
    {
        int[][] array = new int[][]
        {
            new int[]
            {
                25,
                0
            },
            new int[]
            {
                25,
                50
            },
            new int[]
            {
                20,
                100
            },
            new int[]
            {
                10,
                400
            },
            new int[]
            {
                50,
                300
            },
            new int[]
            {
                50,
                200
            }
        };
        Maintenances = new Dictionary<string, int>();
        int num = maintenanceCost;
        // This is maintenance as a percent of crash cost; 200 of 400 gives 50, placing each row's
        // cost halfway between its two values.
        float num2 = (float)num / (float)crashCost * 100f;
        int num3 = array[0][0];
        // Row 0 uses its first value, 25, with no interpolation.
        num = CalcFinalCost(num, num3, 0);
        for (int i = 1; i < 3; i++)
        {
            if (num <= 25)
            {
                break;
            }
            num3 = CalcCurrentCost(i, num2, array);
            num = CalcFinalCost(num, num3, i);
        }
        if (num > 25)
        {
            // A draw up to 0.4 picks row 3, up to 0.75 picks row 4, and above that picks row 5.
            float num4 = Random.Range(0f, 1.01f);
            int num5 = 3;
            if (num4 > 0.4f && num4 <= 0.75f)
            {
                num5 = 4;
            }
            else if (num4 > 0.75f)
            {
                num5 = 5;
            }
            num3 = CalcCurrentCost(num5, num2, array);
            num = CalcFinalCost(num, num3, num5);
            if (num > 50)
            {
                // Draws rows 3 to 5 until one differs from the row already used, so the same label
                // key is not added twice.
                for (int num6 = num5; num6 == num5; num5 = Random.Range(3, 6))
                {
                }
                num3 = CalcCurrentCost(num5, num2, array);
                num = CalcFinalCost(num, num3, num5);
            }
        }
        // With 200 and 400, lines of 25, 35 and 60 leave 80. Each random row (205, 175, 175) is
        // too large to take, so 80 ends up here.
        if (num > 0)
        {
            Maintenances.Add(Localization.instance.Get("maintenance7"), num);
        }
        Maintenances.Add(Localization.instance.Get("maintenance8"), maintenanceCost);
    }

    private int CalcCurrentCost(int i, float percent, int[][] maintenanceCosts)
    {
        // Interpolates between the row's two values and rounds down to a multiple of 5. Row 1 (25,
        // 50) at 50 percent gives 37.5, cut to 37, then 35.
        int num = (int)((float)(maintenanceCosts[i][1] - maintenanceCosts[i][0]) / 100f * percent + (float)maintenanceCosts[i][0]);
        num -= num % 5;
        return num;
    }

    private int CalcFinalCost(int finalCost, int currentCost, int i)
    {
        // The comparison is strict: a cost equal to or above the remainder is skipped, so a
        // positive remainder stays positive.
        if (finalCost > currentCost)
        {
            finalCost -= currentCost;
            Maintenances.Add(Localization.instance.Get("maintenance" + (i + 1)), currentCost);
        }
        return finalCost;
    }
}
