/*
 * Adds null-on-empty Min and Max over BigDecimal selections, and a helper that removes one
 * matching HashSet element.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public static class IEnumerableExtensions {
  public static BigDecimal? Min<TSource>(this IEnumerable<TSource> source, System.Func<TSource, BigDecimal> selector) {
    // The source is enumerated twice, once to count and once to scan.
    if (source.Count() == 0) return null;
    BigDecimal? ret = null;
    foreach (var item in source) {
      BigDecimal val = selector(item);
      if (ret == null || val < ret) ret = val;
    }
    return ret;
  }
  public static BigDecimal? Max<TSource>(this IEnumerable<TSource> source, System.Func<TSource, BigDecimal> selector) {
    if (source.Count() == 0) return null;
    BigDecimal? ret = null;
    foreach (var item in source) {
      BigDecimal val = selector(item);
      if (ret == null || val > ret) ret = val;
    }
    return ret;
  }
  public static void RemoveFirstWhere<TSource>(this HashSet<TSource> source, System.Func<TSource, bool> predicate) {
    // Removes at most one item, chosen by HashSet order; breaking right after Remove avoids
    // continuing enumeration of a modified set, which throws.
    foreach (var item in source) {
      if (predicate(item)) {
        source.Remove(item);
        break;
      }
    }
  }
}
