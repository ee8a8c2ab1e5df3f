/*
 * Builds a second mesh that adds a thin border, texelOffset wide in UV space, around every UV
 * island of one submesh, so that sampling near island edges stays inside painted texels. Each
 * triangle yields three directed UV edges (ribs). Ribs not shared with any other triangle count as
 * border edges. These are chained end to start into rows. Each rib is then extruded outward along
 * its dominant UV axis, with extra triangles at corners. The geometry keeps the source positions
 * and normals, so only the UVs extend past the island. Identical vertices are merged within a
 * 32-vertex window before the mesh is assembled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShellBuilder {
  /// <summary>
  /// One output corner; isEqual compares position, normal and uv exactly, with no tolerance, for
  /// the merge pass at the end.
  /// </summary>
  class Vertex {
    public Vector3 position;
    public Vector3 normal;
    public Vector2 uv;
    
    public Vertex(Vector2 uv, Vector3 position, Vector3 normal) {
      this.uv = uv;
      this.position = position;
      this.normal = normal;
    }
    
    public static bool isEqual(Vertex lhs, Vertex rhs) {
      return lhs.position == rhs.position && lhs.normal == rhs.normal && lhs.uv == rhs.uv;
    }
  }
  
  /// <summary>
  /// Orders ribs by tc1.x only, so ribs with equal x stay adjacent; checkEdge's binary search
  /// depends on that.
  /// </summary>
  class RibComparer : IComparer {
    int IComparer.Compare(System.Object lhs, System.Object rhs) {
      Rib rlhs = lhs as Rib;
      Rib rrhs = rhs as Rib;
      if (rlhs.tc1.x < rrhs.tc1.x) {
        return -1;
      } else if (rlhs.tc1.x > rrhs.tc1.x) {
        return 1;
      } else {
        return 0;
      }
    }
  }
  
  /// <summary>
  /// A directed triangle edge from tc1/pos1/normal1 to tc2/pos2/normal2, plus the UV direction
  /// pointing away from its triangle.
  /// </summary>
  class Rib {
    public Vector2 tc1;
    public Vector2 tc2;
    public Vector2 tc_normal;
    public Vector2 tc_primaryAxis;
    
    public Vector3 pos1;
    public Vector3 pos2;
    
    public Vector3 normal1;
    public Vector3 normal2;
    
    public Rib(Vector2 uv0, Vector2 uv1, Vector2 uv2, Vector3 p1, Vector3 p2, Vector3 n1, Vector3 n2) {
      tc1 = uv0;
      tc2 = uv1;
      pos1 = p1;
      pos2 = p2;
      normal1 = n1;
      normal2 = n2;
      
      // Example: uv0=(0,0), uv1=(1,0), uv2=(0,1) gives diff=(1,0) and ortho=(0,1). The dot with
      // (0,1) is 1, so ortho flips to (0,-1), away from the third corner.
      var diff = uv1 - uv0;
      var ortho = new Vector2(-diff.y, diff.x); // CCW
      if (Vector2.Dot(ortho, uv2 - uv0) > 0) {
        ortho = -ortho;
      }
      tc_normal = ortho.normalized;
      // Keeps only the larger component, so the extrusion runs along U or V. A diagonal normal
      // with equal components falls to the V branch.
      if (Mathf.Abs(tc_normal.x) > Mathf.Abs(tc_normal.y)) {
        tc_primaryAxis = new Vector2(tc_normal.x, 0);
      } else {
        tc_primaryAxis = new Vector2(0, tc_normal.y);
      }
      tc_primaryAxis.Normalize();
    }
    
    /// <summary>
    /// Reverses the edge direction but leaves tc_normal and tc_primaryAxis unchanged, so the
    /// outward side stays the same.
    /// </summary>
    public void Swap() {
      var t2 = tc1;
      tc1 = tc2;
      tc2 = t2;
      
      var p = pos1;
      pos1 = pos2;
      pos2 = p;
      
      var n = normal1;
      normal1 = normal2;
      normal2 = n;
    }
  }
  
  public static Mesh generateForMeshAndMaterialIndex(Mesh mesh, int materialIndex, float texelOffset) {
    var indices = mesh.GetTriangles(materialIndex);
    
    // Returns null when the mesh has no UVs, since the border exists only in UV space.
    if (mesh.uv.Length == 0) {
      return null;
    }
    
    var ribsArray = new Rib[indices.Length];
    
    var uvs = mesh.uv;
    var positions = mesh.vertices;
    var normals = mesh.normals;
    for (int i = 0; i < indices.Length; i+= 3) {
      var i1 = indices[i];
      var i2 = indices[i+1];
      var i3 = indices[i+2];
      
      // Each triangle gives edges i1→i2, i3→i1 and i2→i3. The third UV of each call is the
      // opposite corner, used only to orient tc_normal.
      ribsArray[i] = new Rib(uvs[i1], uvs[i2], uvs[i3], positions[i1], positions[i2], normals[i1], normals[i2]);
      ribsArray[i+1] = new Rib(uvs[i3], uvs[i1], uvs[i2], positions[i3], positions[i1], normals[i3], normals[i1]);
      ribsArray[i+2] = new Rib(uvs[i2], uvs[i3], uvs[i1], positions[i2], positions[i3], normals[i2], normals[i3]);
    }
    
    // Must come before checkEdge, which binary-searches this order.
    Array.Sort(ribsArray, new RibComparer());
    
    var ribs = new List<Rib>();
    for (int i = 0; i < ribsArray.Length; i++) {
      var rib = ribsArray[i];
      var isRib = true;
      
      // A rib is a border edge only if no other rib has the same endpoints in either direction; a
      // shared interior edge shows up reversed in its neighbour.
      isRib &= checkEdge(rib.tc1, rib.tc2, ribsArray, rib);
      isRib &= checkEdge(rib.tc2, rib.tc1, ribsArray, rib);
      
      if (isRib) {
        ribs.Add(rib);
      }
    }
    
    var vertices = new List<Vertex>();
    
    // Each pass starts a row from the first remaining rib and keeps appending a rib that begins
    // where the last one ends.
    while (ribs.Count > 0) {
      var ribsRow = new List<Rib>();
      
      var rib = ribs[0];
      ribsRow.Add(rib);
      ribs.Remove(rib);
      
      var hasNext = true;
      while (hasNext) {
        hasNext = false;
        foreach (var rib2 in ribs) {
          if (rib.tc2 == rib2.tc1) {
            hasNext = true;
          } else if (rib.tc2 == rib2.tc2) {
            hasNext = true;
            rib2.Swap();
          }
          if (hasNext) {
            ribsRow.Add(rib2);
            rib = rib2;
            break;
          }
        }
        // Removal waits until after the foreach, because changing the list during enumeration
        // would throw.
        if (hasNext) {
          ribs.Remove(rib);
        }
      }
      
      for (int i = 0; i < ribsRow.Count; i++) {
        var rib1 = ribsRow[i];
        // The modulo joins the last rib back to the first, treating every row as a closed loop.
        var rib2 = ribsRow[(i + 1) % ribsRow.Count];
        
        var v1 = new Vertex(rib1.tc1, rib1.pos1, rib1.normal1);
        var v2 = new Vertex(rib1.tc1+rib1.tc_primaryAxis * texelOffset, rib1.pos1, rib1.normal1);
        var v3 = new Vertex(rib1.tc2, rib1.pos2, rib1.normal2);
        var v4 = new Vertex(rib1.tc2+rib1.tc_primaryAxis * texelOffset, rib1.pos2, rib1.normal2);
        
        // Two triangles form the strip between the edge (v1, v3) and its copy shifted by
        // texelOffset (v2, v4).
        vertices.Add(v1);
        vertices.Add(v4);
        vertices.Add(v2);
        
        vertices.Add(v1);
        vertices.Add(v3);
        vertices.Add(v4);
        
        var avgNormal = (rib2.normal1 + rib1.normal2) * 0.5f;
        var avgPoint = (rib2.pos1 + rib1.pos2) * 0.5f;
        
        // When the two ribs' axes are roughly perpendicular (for example U then V), the gap at
        // their shared corner is filled with a diagonal corner vertex, v2_2.
        if (Mathf.Abs(Vector2.Dot(rib1.tc_primaryAxis, rib2.tc_primaryAxis)) < 0.5f) {
          var v2_1 = new Vertex(rib1.tc2, avgPoint, avgNormal);
          var v2_2 = new Vertex(rib1.tc2+(rib1.tc_primaryAxis+rib2.tc_primaryAxis) * texelOffset, 
                                avgPoint, avgNormal);
          var v2_3 = new Vertex(rib1.tc2+rib2.tc_primaryAxis * texelOffset, rib2.pos1, rib2.normal1);
          
          vertices.Add(v2_1);
          vertices.Add(v4);
          vertices.Add(v2_2);

          vertices.Add(v2_1);
          vertices.Add(v2_2);
          vertices.Add(v2_3);
        } else if (Vector2.Dot(rib1.tc_primaryAxis, rib2.tc_primaryAxis) < -0.5f) {
          var tc_primAxis11 = new Vector2(rib1.tc_primaryAxis.y, -rib1.tc_primaryAxis.x);
          // Flips the perpendicular direction so that it points outward along both ribs' UV
          // normals.
          if (Vector2.Dot(tc_primAxis11, rib1.tc_normal) < 0 || Vector2.Dot(tc_primAxis11, rib2.tc_normal) < 0) {
            tc_primAxis11 = -tc_primAxis11;
          }
          var v3_1 = new Vertex(rib1.tc2, avgPoint, avgNormal);
          var v3_2 = new Vertex(rib1.tc2+(rib1.tc_primaryAxis+tc_primAxis11) * texelOffset, 
                                avgPoint, avgNormal);
          var v3_3 = new Vertex(rib2.tc1+(rib2.tc_primaryAxis+tc_primAxis11) * texelOffset, 
                                avgPoint, avgNormal);
          var v3_4 = new Vertex(rib2.tc1+rib2.tc_primaryAxis * texelOffset, rib2.pos1, rib2.normal1);
          
          vertices.Add(v3_1);
          vertices.Add(v4);
          vertices.Add(v3_2);
          
          vertices.Add(v3_1);
          vertices.Add(v3_2);
          vertices.Add(v3_3);
          
          vertices.Add(v3_1);
          vertices.Add(v3_3);
          vertices.Add(v3_4);
        }
      }
    }
    
    int[] indices2 = new int[vertices.Count];
    
    var addedVertices = new List<Vertex>();
    var masterVertices = new List<Vertex>();
    
    // Merges each vertex only against the last 32 distinct vertices kept, not the whole list.
    for (int i = 0; i < vertices.Count; i++) {
      int index = masterVertices.Count;
      bool found = false;
      for (int j = 0; j < addedVertices.Count; j++) {
        if (Vertex.isEqual(vertices[i], addedVertices[j])) {
          // addedVertices mirrors the tail of masterVertices. With 40 kept and a full window, j=0
          // maps to 40-32+0=8.
          index = masterVertices.Count - addedVertices.Count + j;
          found = true;
          break;
        }
      }
      if (!found) {
        addedVertices.Add(vertices[i]);
        masterVertices.Add(vertices[i]);
        
        if (addedVertices.Count > 32) {
          addedVertices.RemoveAt(0);
        }
      }
      
      indices2[i] = index;
    }
    
    var mesh2 = new Mesh();
    Vector3[] mesh2_points = new Vector3[masterVertices.Count];
    Vector3[] mesh2_normals = new Vector3[masterVertices.Count];
    Vector2[] mesh2_uvs = new Vector2[masterVertices.Count];
    for (int i = 0; i < masterVertices.Count; i++) {
      mesh2_points[i] = masterVertices[i].position;
      mesh2_normals[i] = masterVertices[i].normal;
      mesh2_uvs[i] = masterVertices[i].uv;
    }
    mesh2.vertices = mesh2_points;
    mesh2.uv = mesh2_uvs;
    mesh2.normals = mesh2_normals;
    // Everything goes into submesh 0, whatever materialIndex was read.
    mesh2.SetTriangles(indices2, 0);
    mesh2.Optimize();
    
    return mesh2;
  }
  
  /// <summary>
  /// Returns false if a rib other than ribToIgnore has exactly tc1→tc2.
  /// </summary>
  private static bool checkEdge(Vector2 tc1, Vector2 tc2, Rib[] ribsArray, Rib ribToIgnore) {
    int index0 = 0;
    int index1 = ribsArray.Length - 1;
    while (true) {
        // Binary search on tc1.x. Once a match is found, the bounds widen to the whole run with
        // that x and are checked one by one.
        int testPos = (index0 + index1) / 2;
        if (tc1.x < ribsArray[testPos].tc1.x) {
          index1 = testPos - 1;
        } else if (tc1.x > ribsArray[testPos].tc1.x) {
          index0 = testPos + 1;
        } else {
          index0 = testPos;
          index1 = testPos;
          while (index0 >= 0 && ribsArray[index0].tc1.x == tc1.x) {
            index0--;
          }
          index0++;
          while (index1 < ribsArray.Length && ribsArray[index1].tc1.x == tc1.x) {
            index1++;
          }
          index1--;
          for (int i = index0; i <= index1; i++) {
            if (tc1 == ribsArray[i].tc1 && tc2 == ribsArray[i].tc2 &&
                ribsArray[i] != ribToIgnore) {
              return false;
            }
          }
          return true;
        }
    }
  }
  
}
