/*
 * Extension helpers for Unity objects: recursive searches of a transform hierarchy by exact name,
 * name fragment or component type, an upward search for a component on a parent, prefab
 * instantiation under a parent with a reset local transform, delegate firing that skips
 * subscribers whose target reports as null, and single-axis edits of local position and scale. The
 * recursive searches walk children in transform order and visit each child before its own
 * descendants. The collecting searches build a new list on every call and append each child's
 * result to it. No method keeps state between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ObjectExtensions {
    public static void Rename(this GameObject obj, string newName) {
        obj.name = newName;
    }

    /// <summary>
    /// Returns every descendant but not obj itself, in depth-first pre-order: for a root with
    /// children A (which holds A1) and B, the list is A, A1, B.
    /// </summary>
    public static List<GameObject> GetAllChildren(this GameObject obj) {
      List<GameObject> ret = new List<GameObject>();
      foreach (Transform child in obj.transform) {
          ret.Add(child.gameObject);
          List<GameObject> subChild = GetAllChildren(child.gameObject);
          ret.AddRange(subChild);
      }
      return ret;
    }     
     
    /// <summary>
    /// Matches the whole name exactly and case-sensitively through string equality, and returns
    /// every match at any depth.
    /// </summary>
    public static List<GameObject> GetAllChildrenByName(this GameObject obj, string name) {
      List<GameObject> ret = new List<GameObject>();
      foreach (Transform child in obj.transform) {
          
          if( child.name == name ) {
            ret.Add(child.gameObject);
          }
          
          List<GameObject> subChild = GetAllChildrenByName(child.gameObject, name);
          ret.AddRange(subChild);
      }
      return ret;
    }

    /// <summary>
    /// GetComponent yields at most one T per child, and obj's own component is never included.
    /// </summary>
    public static List<T> GetAllChildrenByType<T>(this GameObject obj) 
        where T : Component
    {
        var ret = new List<T>();
        foreach (Transform child in obj.transform) {
          T component = child.GetComponent<T>();
          if(component != null) {
            ret.Add(component);
          }
          
          var subChild = GetAllChildrenByType<T>(child.gameObject);
          ret.AddRange(subChild);
        }
        return ret;
    }

    
    /// <summary>
    /// Unlike GetAllChildrenByType, this puts obj's own component first, then those of its
    /// descendants.
    /// </summary>
    public static List<T> GetRecoursivelyAllObjectsByType<T>(this GameObject obj) 
        where T : Component
    {
        var ret = new List<T>();
        var component = obj.GetComponent<T>();
        
        if (component != null) {
            ret.Add(component);
        }
        
        foreach (Transform child in obj.transform) {
          var subChild = GetRecoursivelyAllObjectsByType<T>(child.gameObject);
          ret.AddRange(subChild);
        }
        
        return ret;
    }     

    /// <summary>
    /// A null obj yields an empty list instead of an exception, because both the component lookup
    /// and the child loop are guarded.
    /// </summary>
    public static List<Component> GetRecoursivelyAllObjectsByType(this GameObject obj, System.Type componentType)
    {
        var components = new List<Component>();
        var component = obj == null ? null : obj.GetComponent(componentType);

        if (component != null)
        {
            components.Add(component);
        }

        if (obj != null)
        {
            foreach (Transform child in obj.transform)
            {
                var childComponents = GetRecoursivelyAllObjectsByType(child.gameObject, componentType);
                components.AddRange(childComponents);
            }
        }

        return components;
    }

    /// <summary>
    /// Searches a child's whole subtree before moving to its next sibling, so a deep match under
    /// the first child wins over a direct match on a later sibling. obj itself is not checked, and
    /// null is returned when nothing matches.
    /// </summary>
    public static T GetFirstChildrenByType<T>(this GameObject obj)
        where T : Component {
        foreach (Transform child in obj.transform) {
            var component = child.GetComponent<T>();
            
            if (component != null) {
                return component;
            }

            var subComponent = GetFirstChildrenByType<T>(child.gameObject);

            if (subComponent != null) {
                return subComponent;
            }
        }
        return null;
    }

    /// <summary>
    /// Starts at obj itself, so a component on obj wins over any on a parent; it climbs to the root
    /// and returns null if none is found.
    /// </summary>
    public static T GetFirstParentByType<T>(this GameObject obj)
        where T : Component
    {
        var tmp = obj.transform;
        var component = tmp.GetComponent<T>();
        while (component == null && tmp.parent != null)
        {
            tmp = tmp.parent;
            component = tmp.GetComponent<T>();
        } 
        return component;
    }


    /// <summary>
    /// Substring match through IndexOf, so an empty name matches every descendant, since IndexOf of
    /// an empty string returns 0.
    /// </summary>
    public static List<GameObject> GetAllChildrenByNamePart(this GameObject obj, string name) {
      List<GameObject> ret = new List<GameObject>();
      foreach (Transform child in obj.transform) {
          
          if( child.name.IndexOf(name) >= 0 ) {
            ret.Add(child.gameObject);
          }
          
          List<GameObject> subChild = GetAllChildrenByNamePart(child.gameObject, name);
          ret.AddRange(subChild);
      }
      return ret;
    }

    /// <summary>
    /// Uses the same subtree-first order as GetFirstChildrenByType.
    /// </summary>
    public static GameObject GetFirstChildByName(this GameObject obj, string name) {
        foreach (Transform child in obj.transform) {
            if (child.gameObject.name == name) {
                return child.gameObject;
            }

            var subChild = GetFirstChildByName(child.gameObject, name);
            if (subChild != null)
                return subChild;
        }
        return null;
    }

    public static GameObject GetFirstChildByNamePart(this GameObject obj, string name) {
        foreach (Transform child in obj.transform) {
            if (child.name.IndexOf(name) >= 0) {
                return child.gameObject;
            }

            var subChild = GetFirstChildByNamePart(child.gameObject, name);
            if (subChild != null)
                return subChild;
        }
        return null;
    }

    /// <summary>
    /// Copying the prefab name replaces the "(Clone)" suffix Unity gives instantiated copies.
    /// </summary>
    public static GameObject Instantiate(this GameObject prefab, Transform parent)
    {
        var go = (GameObject)GameObject.Instantiate(prefab);
        go.name = prefab.name;
        return go.ResetTransform(parent);
    }

    /// <summary>
    /// The parent is set first because assigning transform.parent keeps the world position; the
    /// local values written afterwards place the object at the parent's origin with unit scale and
    /// no rotation.
    /// </summary>
    public static GameObject ResetTransform(this GameObject go, Transform parent) {
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }
    
    /// <summary>
    /// Each subscriber is invoked separately, in invocation-list order. Static methods, whose
    /// Target is null, always run, while an instance method is skipped when IsNull reports its
    /// target as null.
    /// </summary>
    public static void FireEvent(this Action ev) {
            if (ev != null)
            {
                foreach (Action del in ev.GetInvocationList())
                {
                    if (del.Target == null || !IsNull(del.Target))
                    {
                        del.Invoke();
                    }
                }
            }
    }

    /// <summary>
    /// The parameter is typed System.Object, so == is a reference check here; the ToString
    /// comparison also treats any object whose text is exactly "null" as null.
    /// </summary>
    public static bool IsNull(this System.Object o)
    {
        return o == null || o.ToString() == "null";
    }

    /// <summary>
    /// Recurses upward until a transform has no parent; a root returns itself.
    /// </summary>
    public static GameObject GetRoot(this GameObject obj) {
        if (obj.transform.parent != null)
            return GetRoot(obj.transform.parent.gameObject);
        return obj;
    }

    /// <summary>
    /// localPosition returns a copy of the Vector3 struct, so the copy is edited and assigned back;
    /// writing localPosition.x directly does not compile.
    /// </summary>
    public static void SetLocalXPos(this Transform transform, float x)
    {
        Vector3 v;
        v = transform.localPosition;
        v.x = x;
        transform.localPosition = v;
    }

    public static void SetLocalYPos(this Transform transform, float y)
    {
        Vector3 v;
        v = transform.localPosition;
        v.y = y;
        transform.localPosition = v;
    }

    /// <summary>
    /// Adds to the current value instead of replacing it: a local x of 2 adjusted by 3 becomes 5.
    /// </summary>
    public static void AdjustLocalXPos(this Transform transform, float x)
    {
        Vector3 v;
        v = transform.localPosition;
        v.x += x;
        transform.localPosition = v;
    }

    public static void AdjustLocalYPos(this Transform transform, float y)
    {
        Vector3 v;
        v = transform.localPosition;
        v.y += y;
        transform.localPosition = v;
    }

    /// <summary>
    /// Uses the same copy-and-assign pattern on localScale.
    /// </summary>
    public static void SetLocalXScale(this Transform transform, float x)
    {
        Vector3 v;
        v = transform.localScale;
        v.x = x;
        transform.localScale = v;
    }

    public static void SetLocalYScale(this Transform transform, float y)
    {
        Vector3 v;
        v = transform.localScale;
        v.y = y;
        transform.localScale = v;
    }

  }
