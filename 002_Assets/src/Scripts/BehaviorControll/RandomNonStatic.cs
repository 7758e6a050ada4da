/*
 * Shuffles arrays in place and picks random elements or a coin toss using UnityEngine.Random.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace myClasses
{
    public class MyRandom
    {
        public static void RandomizeArray<T>(T[] array)
        {
            for(int i = array.Length - 1; i > 0; i--)
            {
                // The int overload of Random.Range excludes its max, so r runs from 0 to i - 1 and
                // each element swaps with a strictly earlier one.
                int r = Random.Range(0, i);
                T temp = array[i];
                array[i] = array[r];
                array[r] = temp;
            }
        }
        public static T RandomElement<T>(T[] array)
        {
            int random = Random.Range(0, array.Length);
            return array[random];
        }
        public static T RandomElement<T>(IEnumerable<T> enumerable)
        {
            int random = Random.Range(0, enumerable.Count());
            return enumerable.ElementAt(random);
        }
        public static bool TossACoin()
        {
            // 50 of the 100 possible values pass.
            return Random.Range(0, 100) < 50;
        }
    }
}
