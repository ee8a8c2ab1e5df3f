/*
 * Keeps the catalog of known bundles by name, each wrapping its network model entry, and maps them
 * to files under the persistent data folder. Entries come from the server through Update or from
 * saved binary data. Both paths go through AddBundle, which keeps only the newest timestamp per
 * name. When it replaces an entry, it writes an empty .download file so the bundle reads as not
 * downloaded. Each Bundle works out its final path, .download path and remaining size from the
 * files on disk.
 */
using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;
using System;
using System.Collections.Generic;
using System.IO;

namespace EVTELIX
{
	// Bundle manager always maintains the latest bundles available
	public class Bundles : IEnumerable<Bundles.Bundle>, IBinarySerializable
	{
		public class Bundle : IBinarySerializable
		{
			private EVTELIX.Network.Thrift.Model.Bundle bundle_;

			internal Bundle(EVTELIX.Network.Thrift.Model.Bundle bundle) 
			{
				bundle_ = bundle;
			}

			internal Bundle(string name, int timestamp, int size)
			{
				bundle_ = new EVTELIX.Network.Thrift.Model.Bundle();
				bundle_.Name = name;
				bundle_.Timestamp = timestamp;
				bundle_.Size = size;
			}

			/// <summary>
			/// Skips the leading byte that GetBinaryData writes, then reads the Thrift entry.
			/// </summary>
			public Bundle(BinaryReader reader)
			{
				reader.ReadByte();
				bundle_ = Serialization.ReadThrift<EVTELIX.Network.Thrift.Model.Bundle>(reader); 
			}

			public void GetBinaryData(BinaryWriter writer)
			{
				writer.Write((byte)0);
				Serialization.WriteThrift(writer, bundle_);
			}

			public string Name
			{
				get { return bundle_.Name; }
			}

			public int Timestamp
			{
				get { return bundle_.Timestamp; }
			}

			public long TotalSize
			{
				get { return bundle_.Size; }
			}

			/// <summary>
			/// Bytes still to fetch: the full size minus any partial .download file. For example,
			/// TotalSize 1000 with a 400-byte partial gives 600. A partial file of 1000 bytes or
			/// more makes the difference zero or less, so the result falls back to 1000.
			/// </summary>
			public long DownloadSize
			{
				get 
				{ 
					long remainingDownloadSize = TotalSize;
					FileInfo downloadInfo = new FileInfo(DownloadPath);
					if (downloadInfo.Exists)
					{
						remainingDownloadSize -= downloadInfo.Length;
					}
					return remainingDownloadSize > 0 ? remainingDownloadSize : TotalSize;
				}
			}

			public string Path
			{
				get 
				{ 
					// Throws InvalidOperationException when the combined name resolves outside the
					// bundles folder, e.g. a name containing '../'. The separator added to the
					// base stops a sibling folder whose name starts with Bundles from passing. The
					// unresolved path is returned.
					string bundlePath = Bundles.Path + "/" + Name;
					string basePath = System.IO.Path.GetFullPath(Bundles.Path).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
					string fullPath = System.IO.Path.GetFullPath(bundlePath);
					if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
					{
						throw new InvalidOperationException("Bundle name '" + Name + "' resolves outside of the bundles folder");
					}
					return bundlePath;
				}
			}

			public string DownloadPath
			{
				get 
				{ 
					return Path + ".download";
				}
			}

			/// <summary>
			/// True only when the final file has the expected size and no .download file remains.
			/// The empty .download file written by AddBundle makes this false after a newer
			/// timestamp arrives.
			/// </summary>
			public bool IsDownloadedLatest
			{
				get 
				{ 
					FileInfo bundleInfo = new FileInfo(Path);
					return bundleInfo.Exists && bundleInfo.Length == TotalSize &&
						!File.Exists(DownloadPath);
				}
			}

			public override string ToString()
			{
				return "Bundle(Name=" + Name + ", Timestamp=" + Timestamp + ", TotalSize=" + TotalSize + ")";
			}
		}

		public static readonly string Path = UnityEngine.Application.persistentDataPath + "/Bundles";

		private readonly Dictionary<string, Bundle> bundles_ = new Dictionary<string, Bundle>();

		public Bundles()
		{
		}

		/// <summary>
		/// Reads one skipped byte, the Int32 version and then the bundle list, in the order
		/// GetBinaryData writes them.
		/// </summary>
		public Bundles(BinaryReader reader)
		{
			reader.ReadByte();
			Version = reader.ReadInt32();
			var bundles = Serialization.ReadList<Bundle>(reader);
			foreach (var bundle in bundles)
			{
				AddBundle(bundle);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public static void PrepareBundlesPathIfNotExists()
		{
			if (!Directory.Exists(Path))
			{
				Directory.CreateDirectory(Path);
			}
		}

		public IEnumerator<Bundle> GetEnumerator()
		{
			return bundles_.Values.GetEnumerator();
		}

		/// <summary>
		/// Deletes every bundle file on disk along with the catalog entries, and resets the version
		/// to zero.
		/// </summary>
		public void Clear()
		{
			if (Directory.Exists(Path))
			{
				Directory.Delete(Path, true);
			}
			bundles_.Clear();
			Version = 0;
		}

		public int Version { get; private set; }

		public void GetBinaryData(BinaryWriter writer)
		{
			writer.Write((byte)0);
			writer.Write(Version);
			Serialization.WriteCollection(writer, bundles_.Values);
		}

		/// <summary>
		/// An entry with the same or an older timestamp is ignored; only a strictly newer one
		/// replaces the stored entry.
		/// </summary>
		public void AddBundle(Bundle bundle)
		{
			if (ContainsBundle(bundle.Name))
			{
				Bundle existingBundle = bundles_[bundle.Name];
				if (bundle.Timestamp > existingBundle.Timestamp)
				{
					Debug.Log("Replacing bundle {0} with {1}", existingBundle, bundle);
					// Remove cached bundle to be reloaded again from downloaded bundle
					File.WriteAllBytes(bundle.DownloadPath, new byte[0]);
					// Replace with the latest
					bundles_[existingBundle.Name] = bundle;
				}
			}
			else
			{
				bundles_.Add(bundle.Name, bundle);
			}
		}
			
		/// <summary>
		/// Returns null for an unknown name instead of throwing.
		/// </summary>
		public Bundle this[string key] 
		{
			get { return ContainsBundle(key) ? bundles_[key] : null; }
		}

		/// <summary>
		/// Unknown names give 0.
		/// </summary>
		public int GetBundleTimestamp(string name)
		{
			if (ContainsBundle(name)) 
			{
				return bundles_[name].Timestamp;
			}
			return 0;
		}
			
		public bool ContainsBundle(string name)
		{
			return bundles_.ContainsKey(name);
		}

		public bool RemoveBundle(string name)
		{
			return bundles_.Remove(name);
		}
			
		/// <summary>
		/// Field checks run only when debug is enabled. Entries missing from the message are kept,
		/// and Version is updated even when Items is null.
		/// </summary>
		internal void Update(EVTELIX.Network.Thrift.Model.Bundles bundles)
		{
			Debug.Assert(bundles.__isset.version, "'version' field is missing in Bundles");
			if (bundles.Items != null)
			{
				if (Debug.Enabled)
				{
					foreach (var bundle in bundles.Items)
					{
						Debug.Assert(bundle.__isset.name, "'name' field is missing in Bundle entry");
						Debug.Assert(bundle.__isset.timestamp, "'timestamp' field is missing in Bundle entry");
						Debug.Assert(bundle.__isset.size, "'size' field is missing in Bundle entry");
					}
				}
				// Always ensure latest
				foreach (var bundle in bundles.Items)
				{
					AddBundle(new Bundle(bundle));
				}
			}

			Version = bundles.Version;
		}
	}
}
