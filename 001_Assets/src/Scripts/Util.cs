/*
 * Depth-first search of a transform's descendants, returning the first whose name contains the
 * given substring, or null.
 */
using System;
using UnityEngine;

namespace gfxutil {
class Util {
  public static Transform findRecursively(Transform parent, string name) {
    foreach (Transform child in parent) {
      if (child.name.Contains(name)) {
        return child;
      }
      var tr = findRecursively(child, name);
      if (tr != null) {
        return tr;
      }
    }
    return null;
  }
}
}
