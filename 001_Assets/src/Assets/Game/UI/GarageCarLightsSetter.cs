/*
 * Attaches a garage flare prefab under each car child whose name contains "flare", choosing the
 * prefab by a name built from that child's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GarageCarLightsSetter : CarLightsSetter {

    [SerializeField]
    private List<GameObject> flarePrefabs;

    public override void SetLights(GameObject car) {
        CreateFlares(car);
    }

    protected List<GameObject> CreateFlares(GameObject car) {
        var flares = new List<GameObject>();

        car.GetAllChildrenByNamePart("flare").ForEach(f => {
            // Name parts are case-sensitive substrings, so a child named "flare_rear_fog" maps to
            // "Flare_rearfog_garage". A child with no prefab of that name gets nothing.
            var effectName = String.Format("Flare{0}{1}{2}_garage", f.name.Contains("rear") ? "_rear" : f.name.Contains("front") ? "_front" : string.Empty, f.name.Contains("fog") ? "fog" : f.name.Contains("diod") || f.name.Contains("_side") ? "diod" : string.Empty, f.name.Contains("small") ? "small" : string.Empty);
            var flarePrefab = flarePrefabs.FirstOrDefault(p => p.name == effectName);
            if(flarePrefab != null) {
                flares.Add(ObjectExtensions.Instantiate(flarePrefab, f.transform));
            }
        });

        return flares;
    }
}
