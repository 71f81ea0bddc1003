using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Random helpers built on UnityEngine.Random. Its float Range(0, 1) can return both 0 and 1
/// exactly.
/// </summary>
public static class RandomExtension
{
    #region Basic random state utility

    /// <summary>
    /// truePercentage is a 0–1 fraction, not 0–100. A value of 1 or more always returns true,
    /// because the roll never exceeds 1.
    /// </summary>
    public static bool WeightedBool(float truePercentage)
    {
        // If truePercentage is 0 or less return false, so if it is set back to 0 the function won't return true
        if (truePercentage <= 0)
        {
            return false;
        }

        float random = UnityEngine.Random.Range(0f, 1.0f);

        if (random <= truePercentage)
        {
            return true;
        }

        return false;
    }

    #endregion

    #region Weighted array utility for both single and multiple rolls

    /// <summary>
    /// Weights are expected to sum to 1. For [0.2, 0.5, 0.3] with a roll of 0.6, the roll passes
    /// 0.2, leaving 0.4, which falls within 0.5, so index 1 is returned. If the weights sum below 1
    /// and the roll exceeds them all, or the array is empty, the result is 0.
    /// </summary>
    public static int WeightedFloatsSingleRoll(float[] numArray)
    {
        float random = UnityEngine.Random.Range(0f, 1.0f);

        for (int i = 0; i < numArray.Length; i++)
        {
            if (random <= numArray[i])
            {
                return i;
            }

            random -= numArray[i];
        }

        return 0;
    }

    public static int WeightedFloatsSingleRoll(List<float> numList)
    {
        float random = UnityEngine.Random.Range(0f, 1.0f);

        for (int i = 0; i < numList.Count; i++)
        {
            if (random <= numList[i])
            {
                return i;
            }

            random -= numList[i];
        }

        return 0;
    }

    /// <summary>
    /// Each entry gets its own independent roll, checked from the last index back, so later entries
    /// take precedence. Index 0 is returned whenever every roll fails, whatever its weight. For
    /// example, [0.5, 0.5] returns 1 and 0 with equal chance.
    /// </summary>
    public static int WeightedFloatsMultipleRolls(float[] numArray)
    {
        for (int i = numArray.Length - 1; i >= 0; i--)
        {
            if (WeightedBool(numArray[i]))
            {
                return i;
            }
        }

        return 0;
    }

    public static int WeightedFloatsMultipleRolls(List<float> numList)
    {
        for (int i = numList.Count - 1; i >= 0; i--)
        {
            if (WeightedBool(numList[i]))
            {
                return i;
            }
        }

        return 0;
    }

    #endregion

    #region Random state functions

    /// <summary>
    /// Chooses a random float from the array to return as its index using the fitness proporionate selection algorithm.
    /// Higher floats are more likely to be chosen.
    /// </summary>
    /// <param name="numArray"></param>
    public static int FitnessProportionateSelection(float[] numArray)
    {
        float total = 0;
        float totalAfterRand;
        for (int i = 0; i < numArray.Length; i++)
        {
            total += numArray[i];
        }

        // Scaling the roll by the total means weights need not sum to 1. For example, [1, 3] has a
        // total of 4, and a roll of 0.5 gives 2: subtracting 1 leaves 1, subtracting 3 leaves -2,
        // so index 1 is returned.
        totalAfterRand = UnityEngine.Random.Range(0f, 1.0f) * total;

        for (int i = 0; i < numArray.Length; i++)
        {
            totalAfterRand -= numArray[i];
            if (totalAfterRand <= 0f)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Chooses a random float from the list to return its index using the fitness proporionate selection algorithm.
    /// Higher floats are more likely to be chosen.
    /// </summary>
    /// <param name="numList"></param>
    public static int FitnessProportionateSelection(List<float> numList)
    {
        float total = 0;
        float totalAfterRand;
        for (int i = 0; i < numList.Count; i++)
        {
            total += numList[i];
        }

        totalAfterRand = UnityEngine.Random.Range(0f, 1.0f) * total;

        for (int i = 0; i < numList.Count; i++)
        {
            totalAfterRand -= numList[i];
            if (totalAfterRand <= 0f)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Chooses a random float from the array to return as its index using the round-robin tournament selection algorithm.
    /// Higher floats are more likely to be chosen. You can alter how much more likely with the alpha.
    /// </summary>
    /// <param name="numArray"></param>
    /// <param name="alpha">The chance to pass over each float, from highest to lowest. A lower alpha makes higher floats more likely.</param>
    public static int RoundRobinTournamentSelection(float[] numArray, float alpha)
    {
        // Each value is stored with its original index so the index can still be returned after
        // sorting. The index is kept as a float, which is exact up to 16,777,216.
        float[][] valueIndexPairs = new float[numArray.Length][];

        for (int i = 0; i < numArray.Length; i++)
        {
            valueIndexPairs[i] = new float[2];
            valueIndexPairs[i][0] = numArray[i];
            valueIndexPairs[i][1] = i;
        }

        // OrderBy is stable, so after the reverse, equal values put the higher original index
        // first.
        valueIndexPairs = valueIndexPairs.OrderBy(x => x[0]).ToArray();
        Array.Reverse(valueIndexPairs);

        for (int i = 0; i < valueIndexPairs.Length; i++)
        {
            // Each step picks the current value with chance 1 - alpha. With alpha 0.3, the highest
            // value is chosen about 70% of the time and the second highest about 21%.
            float random = UnityEngine.Random.Range(0f, 1f);

            if (random > alpha)
            {
                return (int)valueIndexPairs[i][1];
            }
        }

        // If every roll passes over, the lowest value is returned. An empty input throws here,
        // because there is no last element.
        return (int)valueIndexPairs[valueIndexPairs.Length - 1][1];
    }

    /// <summary>
    /// Chooses a random float from the list to return its index using the round-robin tournament selection algorithm.
    /// Higher floats are more likely to be chosen. You can alter how much more likely with the alpha.
    /// </summary>
    /// <param name="numList"></param>
    /// <param name="alpha">The chance to pass over each float, from highest to lowest. A lower alpha makes higher floats more likely.</param>
    public static int RoundRobinTournamentSelection(List<float> numList, float alpha)
    {
        float[][] valueIndexPairs = new float[numList.Count][];

        for (int i = 0; i < numList.Count; i++)
        {
            valueIndexPairs[i] = new float[2];
            valueIndexPairs[i][0] = numList[i];
            valueIndexPairs[i][1] = i;
        }

        valueIndexPairs = valueIndexPairs.OrderBy(x => x[0]).ToArray();
        Array.Reverse(valueIndexPairs);

        for (int i = 0; i < valueIndexPairs.Length; i++)
        {
            float random = UnityEngine.Random.Range(0f, 1f);

            if (random > alpha)
            {
                return (int)valueIndexPairs[i][1];
            }
        }

        return (int)valueIndexPairs[valueIndexPairs.Length - 1][1];
    }

    /// <summary>
    /// Easier than: https://forum.unity.com/threads/random-range-with-enum.443888/
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T UniformDistributionEnum<T>()
    {
        // T must be an enum type, or GetValues throws. Names that share a value each appear in the
        // array, so that value is proportionally more likely to be picked.
        Array values = Enum.GetValues(typeof(T));
        T randomValue = (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
        return randomValue;
    }

    #endregion
}
