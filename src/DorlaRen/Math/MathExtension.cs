using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorlaRen.Math
{
    public static class MathExtension
    {
        /// <summary>
        /// Shared by RandomNumber and the normal helpers; seeding UnityEngine.Random does not
        /// affect it, so the curve and frequency pickers draw from a separate stream.
        /// </summary>
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// max is exclusive and must not be below min; RandomNumber(0, 3) yields 0, 1 or 2.
        /// </summary>
        public static int RandomNumber(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float RandomNormallyDistributedNumber(float mean = 0f, float stdDerivation = 1f)
        {
            // NextDouble is in [0, 1), so 1 minus it lies in (0, 1] and Log never receives zero.
            double u1 = 1f - random.NextDouble();
            double u2 = 1f - random.NextDouble();
            double randStdNormal = System.Math.Sqrt(-2f * System.Math.Log(u1)) * System.Math.Sin(2f * System.Math.PI * u2);
            return mean + ((float)randStdNormal) * stdDerivation;
        }

        public static float RandomNormallyDistributedNumberClamped(this float min, float max)
        {
            float mid = min + ((max - min) / 2f);
            // Three standard deviations span half the range, so only the rare tails hit the clamp;
            // min 0, max 6 gives mean 3, deviation 1.
            float stdDev = (mid - min) / 3f;
            return Mathf.Clamp(RandomNormallyDistributedNumber(mid, stdDev), min, max);
        }

        /// <summary>
        /// Gets random value based from the curves
        /// </summary>
        public static float GetRandomValueFromAnimationCurve(AnimationCurve animationCurve, int steps)
        {
            // The curve needs at least one key and should stay non-negative, because its area is
            // used as a probability weight.
            var minTime = animationCurve.keys[0].time;
            var maxTime = animationCurve.keys[animationCurve.keys.Length - 1].time;
            // steps must be positive; it sets both the search resolution and the width of the
            // final random jitter.
            var stepSize = (maxTime - minTime) / steps;


            var range = IntegrateCurve(animationCurve, minTime, maxTime, steps);
            var acc = 0f;
            // Scaling a uniform value by the total area picks a point on the cumulative area; the
            // loop walks steps until that point is passed.
            var randVal = UnityEngine.Random.value;
            randVal = randVal * range;

            var currTime = minTime;
            while(acc < randVal)
            {
                // One trapezoid per step matches the grid used for the total, so the summed steps
                // reach the total up to float rounding.
                acc += IntegrateCurve(animationCurve, currTime, currTime + stepSize, 1);
                currTime += stepSize;
            }

            // Steps back to the start of the step that crossed the target and picks a uniform time
            // inside it.
            return (currTime - stepSize + UnityEngine.Random.value * stepSize);
        }

        /// <summary>
        /// Curve Integration
        /// Gets the value of the integration of the curve
        /// </summary>
        public static float IntegrateCurve(AnimationCurve curve, float startTime, float endTime, int steps)
        {
            return Integrate(curve.Evaluate, startTime, endTime, steps);
        }

        /// <summary>
        /// Trapezoidal Rule -> https://en.wikipedia.org/wiki/Trapezoidal_rule
        /// </summary>
        public static float Integrate(Func<float, float> f, float x_low, float x_high, int N_steps)
        {
            // Integrate f(x) from x_low to x_high using N_steps
            float h         = (x_high - x_low) / N_steps;
            // Endpoints carry half weight; for f(x) = x over 0..2 with two steps, h = 1 and the
            // result is 1 * (1 + 1) = 2.
            float sum       = (f(x_low) + f(x_high)) / 2;

            for (int i = 1; i < N_steps; i++)
            {
                sum += f(x_low + i * h);
            }
            return h * sum;
        }


        public static decimal RoundDecimal(decimal d)
        {
            if (d >= decimal.Zero && d <= 100)
                return System.Math.Round(d);
            if(d > 100 && d < 1000)
                return System.Math.Round(d / 10) * 10;

            if (d > 1000)
                return System.Math.Round(d / 10) * 10;

            return d;
        }

        /// <summary>
        /// https://stackoverflow.com/questions/466204/rounding-up-to-nearest-power-of-2 for more details
        /// checks if power of two
        /// </summary>
        public static bool IsPowerOfTwo(this int i)
        {
            // Subtracting one clears the lowest set bit, so only a single set bit leaves zero: 8 &
            // 7 = 0, 6 & 5 = 4.
            return i != 0 && (i & (i - 1)) == 0;
        }
        // https://stackoverflow.com/questions/466204/rounding-up-to-nearest-power-of-2
        // extended to operate on uint instead of int values
        public static uint NextPowerOfTwo(this uint i)
        {
            // Zero returns 2 rather than 1.
            if (i == 0) return 2;
            // Decrementing first keeps exact powers unchanged: 8 becomes 7, smears to 7, returns
            // 8; 5 becomes 4, smears to 7, returns 8.
            i--;
            // The shifts copy the highest set bit into every lower bit. Inputs above 2^31 wrap to
            // 0 on the increment.
            i |= i >> 1;
            i |= i >> 2;
            i |= i >> 4;
            i |= i >> 8;
            i |= i >> 16;
            i++;
            return i;
        }
        public static uint NextPowerOfTwo(this int i)
        {
            // Negative input also returns 2.
            if (i < 0) return 2;
            return NextPowerOfTwo((uint)i);
        }

        /// <summary>
        /// https://stackoverflow.com/questions/1082917/mod-of-negative-number-is-melting-my-brain/1082938#1082938
        /// </summary>
        public static int eMod(this int i, int b)
        {
            if (i >= 0)
                return i % b;

            // C# % keeps the dividend's sign, so -1 % 3 is -1; adding b gives 2. A b of zero
            // throws DivideByZeroException.
            return (i % b + b) % b;
        }

        /// <summary>
        /// check if number is a even number
        /// 3 % 2 = 1, so number is not even
        /// 4 % 2 = 0, so number is even
        /// </summary>
        public static bool IsEven(this int i)
        {
            return i % 2 == 0;
        }

        /// <summary>
        /// Extended version of floating point modulo
        /// https://answers.unity.com/questions/1327538/unity-c-float-version-of-modulo-operator.html
        /// </summary>
        public static float nfmod(float a,float b)
        {
            // Floor gives the result b's sign: nfmod(-1, 3) = -1 - 3 * -1 = 2.
            return a - b * Mathf.Floor(a / b);
        }

        /// <summary>
        /// Returns a value out of 0 to 1 showing the percentage of a value regarding a max val
        /// e.g (35,100) is 35 percent so is 0.35
        /// </summary>
        public static float GetUnitInterval(float currVal, float maxVal)
        {
            // Equals currVal / maxVal; (35, 100) gives 0.35. A maxVal of zero yields infinity or
            // NaN.
            return (100/maxVal * currVal) / 100;
        }

        /// <summary>
        /// Returns the amount of a percentage
        /// e.g. 100, 35 is 35 out of hundred because 35 is 35%
        /// </summary>
        public static decimal GetPercentage(decimal basicValue, decimal percent)
        {
            return basicValue * (1.00M / 100.00M) * percent;
        }

        /// <summary>
        /// https://stackoverflow.com/questions/13939292/trying-to-rewrite-mathf-inverselerp-but-no-luck
        /// </summary>
        public static float LinearIntervalTransform(
            float value, 
            float prevA, 
            float prevB, 
            float afterA, 
            float afterB)
        {
            float value1 = value;
            float prevA1 = prevA;
            float prevB1 = prevB;
            float afterA1 = afterA;
            float afterB1 = afterB;

            if (prevA1 > prevB1)
            {
                Swap(ref prevA1, ref prevB1);
                Swap(ref afterA1, ref afterB1);
            }

            // Maps prevA1 to -1 and prevB1 to 1; equal input bounds divide by zero.
            float v1_relative = 2 * (value1 - prevA1) / (prevB1 - prevA1) - 1;

            if (afterA1 > afterB1)
            {
                v1_relative *= -1;
                Swap(ref afterA1, ref afterB1);
            }

            return (v1_relative + 1) / 2 * (afterB1 - afterA1) + afterA1;
        }

        /// <summary>
        /// Returns the index of the input list with determines the relative frequencies (e.g. 1,2,3,4 where
        /// 4 the highest frequency, 1 the smallest frequency)
        /// </summary>
        public static int RelativeFrequencyRandom(this List<float> relativeFrequencies)
        {
            // accumulate
            return GetRandomIndexFromAccumulatedRelativeFrequencies(GetAccumulatedList(relativeFrequencies));
        }

        public static int RelativeFrequencyRandom(this List<int> relativeFrequencies)
        {
            var castedList = new List<float>(relativeFrequencies.Count);
            for (int i = 0; i < relativeFrequencies.Count; i++)
                castedList.Add(relativeFrequencies[i]);

            return RelativeFrequencyRandom(castedList);
        }

        /// <summary>
        /// 1, 2, 3, 4
        /// 1, 3, 6, 10
        /// </summary>
        private static List<float> GetAccumulatedList(List<float> values)
        {
            var accumParts = new List<float>(values.Count);
            // An empty list throws here.
            accumParts.Add(values[0]);

            for (int i = 1; i < values.Count; i++)
                accumParts.Add(accumParts[i - 1] + values[i]);

            return accumParts;
        }

        /// <summary>
        /// Picks a random value up to the last accumulated value (e.g. 1, 3, 6, 10) and returns
        /// the first index whose accumulated value reaches it
        /// </summary>
        private static int GetRandomIndexFromAccumulatedRelativeFrequencies(List<float> accumulatedRelativeFrequencies)
        {
            // The float Range includes its maximum, so the last accumulated value always stops the
            // loop below.
            var frequencyListValue = 
                UnityEngine.Random.Range(0, accumulatedRelativeFrequencies[accumulatedRelativeFrequencies.Count - 1]);

            var i = 0;
            // Finds the first index whose running total reaches the draw; with 1, 3, 6, 10 and a
            // draw of 4.5 it returns 2.
            while (accumulatedRelativeFrequencies[i] < frequencyListValue)
                i++;

            return i;
        }

        /// <summary>
        /// swaps two variables nice and simple
        /// </summary>
        public static void Swap<T>(ref T a, ref T b)
        {
            T temp = b;
            b = a;
            a = temp;
        }

        public static int RemapRange(this int value, int minFrom, int maxFrom, int minTo, int maxTo)
        {
            // The division is integer and truncates toward zero before RoundToInt: RemapRange(1,
            // 0, 3, 0, 10) gives 10 / 3 = 3. Equal from-bounds throw DivideByZeroException.
            return Mathf.RoundToInt(minTo + (maxTo - minTo) * (value - minFrom) / (maxFrom - minFrom));
        }

        public static float RemapRange(this float value, float minFrom, float maxFrom, float minTo, float maxTo)
        {
            return minTo + (maxTo - minTo) * (value - minFrom) / (maxFrom - minFrom);
        }


        /// <summary>
        /// https://stackoverflow.com/questions/374316/round-a-double-up-to-number-of-decimal-places
        /// https://stackoverflow.com/questions/149360/how-do-i-round-up-a-decimal-value
        /// 
        /// Returns the decimal power (e.g. how many digits are behind a commapoint) of a positive decimal value
        /// e.g. 
        /// 0.1 => -1 => 10^-1
        /// 0.01 => -2  => 10^-2 
        /// </summary>
        public static int GetDecimalPower(decimal value)
        {
            int power = 0;
            if(value != 0) 
            {
                // Sign is ignored through Abs. 0.05 scales to 5 in two steps giving -2; 250 scales
                // to 2.5 giving 2.
                while(System.Math.Abs(value) < 1M)
                {
                    value *= 10.0M;
                    power -= 1;
                }
                while (System.Math.Abs(value) >= 10M)
                {
                    value /= 10.0M;
                    power += 1;
                }
            }
            return power;
        }

        /// <summary>
        /// Returns a random integer from the given list of propabilities
        /// e.g: [5,10,20] returns index 0 with the propability of [5/35 * 100%],
        /// index 1 with the propability of [10/35 * 100%] and index 2 with the propability of [20/35 * 100%]
        /// below <see cref="GetListOfPropabilities(List{int}, int)"/>
        /// </summary>
        public static int GetIntFromPropabilities(this List<int> propabilityList)
        {
            //Get all propabilities
            var allPropabilities = 0;
            for (int i = 0; i < propabilityList.Count; i++)
                allPropabilities += propabilityList[i];

            // With no positive total the draw is 0, and an all-zero list falls through to the
            // error and returns 0.
            if (allPropabilities <= 0)
                allPropabilities = 1;

            // Draws 0..total-1; for [5, 10, 20], 0-4 give index 0, 5-14 index 1, 15-34 index 2.
            var rndIndex = RandomNumber(0, allPropabilities);
            var count = -1;
            for (int i = 0; i < propabilityList.Count; i++)
            {
                // A zero weight gives an empty range, so that index is never returned.
                if(rndIndex > count && rndIndex <= (count + propabilityList[i]))
                {
                    return i;
                }
                count += propabilityList[i];
            }

            Debug.LogError("SOMETHING DOESNT WORK HELP");
            return 0;
        }

        /// <summary>
        /// what can we do with this function?
        /// Lets create this list [1,10] and tell the function to try 30 times (executing try all propabilites 30 times)
        /// result might be something like [1,29].
        /// Thefore we can count the amount of tries and write it to a list
        /// This list holds of all indexes in our parameter list, but holds the amount of tries, because 30 tries over
        /// Propabilities 1 and 10, so the functions is usually returning something like 1 or 10 30 times, we count
        /// the amount and write it into a new list
        /// </summary>
        public static List<int> GetListOfPropabilities(List<int> propabilityList, int numberOfTries)
        {
            var propabilityIntList = new List<int>();

            //initialize list
            for (int i = 0; i < propabilityList.Count; i++)
                propabilityIntList.Add(0);

            //Count how many are in each propablility
            for (int i = 0; i < numberOfTries; i++)
                propabilityIntList[GetIntFromPropabilities(propabilityList)]++;

            return propabilityIntList;
        }

        /// <summary>
        /// Same procedure as function <see cref="GetListOfPropabilities(List{int}, int)"/> but this
        /// function decreases the propability of each picked index by one, so the counts follow
        /// the given list more exactly
        /// </summary>
        public static List<int> GetListOfPropabilitiesExact(List<int> propabilityList, int numberOfTries)
        {
            var propabilityIntList = new List<int>();

            //initialize list
            for (int i = 0; i < propabilityList.Count; i++)
                propabilityIntList.Add(0);

            //Count how many are in each propablility
            for (int i = 0; i < numberOfTries; i++) 
            {
                var index = GetIntFromPropabilities(propabilityList);
                propabilityIntList[index]++;
                // Decrements the caller's list in place; a weight reaching zero stops that index
                // from being picked again.
                propabilityList[index]--;
            }
                

            return propabilityIntList;
        }
    }
}
