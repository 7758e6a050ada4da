/*
 * Extension methods on Transform, List<string> and string; the last two only forward to MyRandom
 * and StringManager.
 */
using UnityEngine;
using System.Collections.Generic;
using myClasses;

public static class ExtensionMethods
{
    // breadth-first search through all children
    public static Transform FindDeepChild(this Transform parent, string name)
    {
        // The queue visits the tree level by level, the parent first, so the shallowest match wins
        // and null means no match anywhere below.
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            Transform child = queue.Dequeue();
            if (child.name == name)
            {
                return child;
            }
            foreach (Transform grandChild in child)
            {
                queue.Enqueue(grandChild);
            }
        }
        return null;
    }

    public static string RandomElement(this List<string> list)
    {
        return MyRandom.RandomElement(list);
    }

    public static string[] GetWordLetters(this string word)
    {
        return StringManager.GetWordLetters(word);
    }
}
