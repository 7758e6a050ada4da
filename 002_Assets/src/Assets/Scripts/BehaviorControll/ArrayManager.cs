/*
 * Gathers a parent's child Transforms into arrays, either in hierarchy order or sorted by the
 * number at the end of each child's name, and can flatten a whole subtree.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace myClasses
{
	public class ArrayManager : MonoBehaviour
	{
        public static Transform[] GetChildrenTransforms(Transform parent, bool rightSequence, bool searchGrandChildren)
        {
            //Safe all children while keeping the transform
            //order ascending
            Transform[] children = new Transform[parent.childCount];
            for(int i = 0; i < children.Length; i++)
            {
                if(rightSequence)
                {
                    children[i] = SearchForEnumeratedTransform(parent, i, searchGrandChildren);
                }
                else
                {
                    children[i] = parent.GetChild(i);
                }
            }
            return children;
        }
        static Transform SearchForEnumeratedTransform(Transform parent, int index, bool searchGrandChildren)
        {
            Transform vailidTransform = null;
            for(int i = 0; i < parent.childCount; i++)
            {
                if(NameEndsWithIndex(parent.GetChild(i).name, index))
                {
                    // With searchGrandChildren, a matched child that has children is replaced by
                    // its first child; when several names match, the first in hierarchy order
                    // wins.
                    if(parent.GetChild(i).childCount > 0 && searchGrandChildren)
                    {
                        vailidTransform = parent.GetChild(i).GetChild(0);
                    }
                    else
                    {
                        vailidTransform = parent.GetChild(i);
                    }
                    break;
                }
            }
            return vailidTransform;
        }
        static bool NameEndsWithIndex(string name, int index)
        {
            // Takes the last run of digits, which may be followed only by non-digits: Block12a
            // gives 12, and Item gives no match and false.
            Match lastNumber = Regex.Match(name, "([0-9]+)[^0-9]*$");
            int number;
            return lastNumber.Success && int.TryParse(lastNumber.Groups[1].Value, out number) && number == index;
        }

        //Experimental please don't use 
        public static Transform[] GetAllChildren(Transform parent)
        {
            List<Transform> children = new List<Transform>();

            // Children are listed depth-first, each before its own descendants; the parent itself
            // isn't included.
            for(int i = 0; i < parent.childCount; i++)
            {
                children.Add(parent.GetChild(i));
                if(parent.GetChild(i).childCount > 0)
                {
                    SearchForChildren(parent.GetChild(i), children);
                }
            }

            return children.ToArray();

        }
        static void SearchForChildren(Transform searchParent, List<Transform> children)
        {
            for(int i = 0; i < searchParent.childCount; i++)
            {
                Transform grandChild = searchParent.GetChild(i);
                children.Add(grandChild);
                if(grandChild.childCount > 0)
                {
                    SearchForChildren(grandChild, children);
                }
            }
        }
	}
}
