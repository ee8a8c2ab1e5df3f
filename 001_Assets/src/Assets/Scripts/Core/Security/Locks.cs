/*
 * Works out which gated content a player has unlocked and, from that, which asset bundles the
 * client should hold. The unlock set comes from a bit-packed byte array or a ready-made set.
 * Single checks test that set, crew checks map a speciality to its unlock, and car checks go
 * through a cached set of tier-and-class names taken from the CAR_CLASS_ unlocks. UnlockedBundles
 * combines the settings bundle list with per-car, per-GPU texture and per-resolution thumbnail
 * selection, then gates decal bundles, and UnlockedBundleUpdates narrows that to bundles not yet
 * at their latest download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bundle = EVTELIX.Bundles.Bundle;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using EVTELIX;
using EVTELIX.Extensions;

public class Locks
{
    private const string UnlockableContentCarClassPrefix = "CAR_CLASS_";
    public Settings settings;

    /// <summary>
    /// Read by every check here; SupportedCarClasses caches a view of it on first use, so later
    /// changes to this set are not seen by the car-class checks.
    /// </summary>
    public HashSet<UnlockableContent> UnlockedContent = new HashSet<UnlockableContent>();

    public Locks(byte[] unlockedContent, Settings settings)
    {
        this.settings = settings;
        if (unlockedContent != null)
        {
            // The .NET BitArray reads each byte from its least significant bit up, so bit i stands
            // for the UnlockableContent with numeric value i; e.g. a first byte of 0x05 unlocks
            // values 0 and 2.
            var unlockedContentBits = new BitArray(unlockedContent);
            var unlockableContentIndex = 0;
            foreach (bool bit in unlockedContentBits)
            {
                if (bit)
                {
                    UnlockedContent.Add((UnlockableContent) unlockableContentIndex);
                }
                unlockableContentIndex++;
            }
        }
    }

    public Locks(HashSet<UnlockableContent> unlockedContent)
    {
        this.UnlockedContent = unlockedContent;
    }

    public bool IsUnlocked(UnlockableContent unlockableContent)
    {
        return UnlockedContent.Contains(unlockableContent);
    }

    /// <summary>
    /// Null members and specialities other than the four listed are treated as locked.
    /// </summary>
    public bool IsCrewMemberUnlocked(CrewMember member)
    {
        if (member == null)
        {
            return false;
        }
        if (member.Speciality == CrewSpeciality.MANAGER)
        {
            return IsUnlocked(UnlockableContent.CREW_MANAGER);
        }
        if (member.Speciality == CrewSpeciality.MECHANIC)
        {
            return IsUnlocked(UnlockableContent.CREW_MECHANIC);
        }
        if (member.Speciality == CrewSpeciality.PROMOTER)
        {
            return IsUnlocked(UnlockableContent.CREW_PROMOTER);
        }
        if (member.Speciality == CrewSpeciality.RACER)
        {
            return IsUnlocked(UnlockableContent.CREW_RACER);
        }
        return false;
    }


    HashSet<string> cacheSupportedCarClasses_ = null;

    /// <summary>
    /// Built once, lazily: an unlock named CAR_CLASS_R_X adds "R_X", the form IsUnlocked(Tier,
    /// CarClass) builds. The prefix test ignores case, but the set lookup uses the default
    /// case-sensitive comparer.
    /// </summary>
    HashSet<string> SupportedCarClasses
    {
        get {
            if (cacheSupportedCarClasses_ == null) {
                cacheSupportedCarClasses_ = new HashSet<string>();
                
                foreach (var unlockableContent in UnlockedContent) {
                    if (unlockableContent.ToString().StartsWith(UnlockableContentCarClassPrefix, StringComparison.OrdinalIgnoreCase)) {
                        cacheSupportedCarClasses_.Add(unlockableContent.ToString().Substring(UnlockableContentCarClassPrefix.Length));
                    }
                }
            }

            return cacheSupportedCarClasses_;
        }
    }
  
    /// <summary>
    /// Any tier other than STREET, RACE or PRO throws ApplicationException.
    /// </summary>
    static string GetTierPrefix(Tier tier) {
      

        switch(tier) {
            case Tier.STREET:
                return "S";
            case Tier.RACE:
                return "R";
            case Tier.PRO:
                return "P";
            default:
                throw new System.ApplicationException();
        }
    }


    /// <summary>
    /// E.g. Tier.RACE with a class whose name is X is looked up as "R_X".
    /// </summary>
    public bool IsUnlocked(Tier tier, CarClass carClass)
    {
        return SupportedCarClasses.Contains(GetTierPrefix(tier) + "_" + carClass);
    }

    public bool IsUnlocked(Car car)
    {
        return IsUnlocked(car.Tier, car.Class);
    }

    protected virtual IEnumerable<Bundle> GetBundles()
    {
        return settings.Bundles;
    }

    public IEnumerable<Bundle> UnlockedBundles
    {
        get
        {
            // Plain bundles pass through, while car, texture and thumbnail bundles are replaced by
            // their own selected subsets before the decal gate. The car and texture subsets are
            // built when the property is read; the other filters run each time the result is
            // enumerated.
            var bundles = GetBundles();
            return bundles
                .Where(b => !IsCarBundle(b) && !IsTextureBundle(b) && !IsCarThumbnails(b))
                .Concat(GetTextureBundles(bundles))
                .Concat(GetCarBundles(bundles))
                .Concat(GetCarThumbnailBundles(bundles))
                .Where(IsBundleUnlocked);
        }
    }

    /// <summary>
    /// For each active car that is unlocked, collects its car bundles (named after its asset plus a
    /// dash) and its shared bundle; the HashSet keeps a bundle reached from several cars only once.
    /// </summary>
    private List<Bundle> GetCarBundles(IEnumerable<Bundle> bundles)
    {
        var carBundles = new HashSet<Bundle>();
        var unlockedCars = settings.Cars
            .Active
            .Where(IsUnlocked);

        unlockedCars.ToList().ForEach(
            c =>
            {
                var sharedName = CarAssetManager.SharedBundleName(c.AssetName);
                carBundles.UnionWith(
                    bundles.Where(
                        b =>
                        (b.Name.StartsWith(c.AssetName + "-") && IsCarBundle(b))
                        || b.Name == sharedName
                        )
                    );
            }
        );
        return carBundles.ToList();
    }

    private List<Bundle> GetTextureBundles(IEnumerable<Bundle> bundles)
    {
        var bundleList = new List<Bundle>();
        
        // Group 1 is the base name, followed by a two-letter resolution and a GPU family, with an
        // optional lock number in group 3; e.g. "Tex-Foo-hi-generic-lock5" gives base "Tex-Foo"
        // and lock 5.
        var nameRegex = new System.Text.RegularExpressions.Regex("(Tex-.*)-[a-z]{2}-[a-z]+(-lock([0-9]+))?");
        var textureBundles = bundles
            .Where(IsTextureBundle)
            .ToLookup(
                b => nameRegex.Match(b.Name).Groups[1].Value
            );

        foreach (var bundleGroup in textureBundles)
        {
            // Per base name, prefers the variant for this device's GPU family at the current
            // resolution, else the generic one; First throws if neither exists.
            var bundle = bundleGroup.FirstOrDefault(
                b => b.Name.Contains(GetHardwareSuffix(GpuInfo.instance.family))
                ) ?? bundleGroup.First(
                    b => b.Name.Contains(GetHardwareSuffix(GpuFamily.GENERIC))
                    );

            var lockNumberGroup = nameRegex.Match(bundle.Name).Groups[3];
            // Kept when it has no lock suffix, or when its lock number, taken as an
            // UnlockableContent value, is unlocked.
            if (!lockNumberGroup.Success || IsUnlocked((UnlockableContent)int.Parse(lockNumberGroup.Value))) {
                bundleList.Add(bundle);
            }
        }
        return bundleList;
    }

    private IEnumerable<Bundle> GetCarThumbnailBundles(IEnumerable<Bundle> bundles) {
        return bundles.Where(
            b => IsCarThumbnails(b) && b.Name.EndsWith(GetResolutionSuffix())
        );
    }

    public IEnumerable<Bundle> UnlockedBundleUpdates
    {
        get {
            return UnlockedBundles.Where(b => !b.IsDownloadedLatest);
        }
    }

    /// <summary>
    /// Only bundles whose names start with Decals_ are gated, by the decals unlock.
    /// </summary>
    private bool IsBundleUnlocked(Bundle bundle)
    {
        var bundleName = bundle.Name;

        if (bundleName.StartsWith("Decals_"))
        {
            return IsUnlocked(UnlockableContent.CUSTOMIZATION_DECALS);
        }
        return true;
    }

    private bool IsTextureBundle(Bundle bundle) {
        var bundleName = bundle.Name;
        return bundleName.StartsWith("Tex-");
    }

    /// <summary>
    /// Rim bundles share the race, garage and shared suffixes but are excluded.
    /// </summary>
    private bool IsCarBundle(Bundle bundle) {
        var bundleName = bundle.Name;
        return (bundleName.EndsWith("-race") || bundleName.EndsWith("-garage") || bundleName.EndsWith("-shared")) && !bundleName.StartsWith("CarRims-");
    }

    private bool IsCarThumbnails(Bundle bundle) {
        var bundleName = bundle.Name;
        return bundleName.StartsWith("CarThumbnails-");
    }

    /// <summary>
    /// E.g. "lo-generic" for the generic family with half-resolution textures.
    /// </summary>
    private string GetHardwareSuffix(GpuFamily family) {
      return GetResolutionSuffix() + "-" + family.ToString().ToLower();
    }

    private static string GetResolutionSuffix() {
      return QualityManager.useHalfResolutionTextures ? "lo" : "hi";
    }
    
}
