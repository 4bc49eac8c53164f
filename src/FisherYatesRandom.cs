/*
 * Extension that shuffles a list in place with a Fisher–Yates pass and returns the same list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
 
  public static class FisherYatesRandom
  {
      public static List<T> Fisher_Yates_CardDeck_Shuffle<T>(this List<T> aList)
      {
          T temp;
          int maxValue = aList.Count;           
          for (int i = 0; i < maxValue ; i++)  {
              // Integer Range excludes its max, so j runs from i to Count-1; including i lets an
              // element keep its slot.
              int j = UnityEngine.Random.Range(i, maxValue); 
              temp = aList[j];
              aList[j] = aList[i];
              aList[i] = temp;
          }
            return aList;
      }
  }
