/*
 * Randomly reorders a sequence by sorting on a per-element random key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public static class ShuffleEnumerableExtension {
  public static IEnumerable<T> Shuffled<T>(this IEnumerable<T> input) {
    return input.OrderBy(x => Random.Range(0f, 1f));
  }
}
