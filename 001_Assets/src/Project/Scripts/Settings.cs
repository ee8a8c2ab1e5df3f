/*
 * Keeps the client's cached game state (client state, bundles, config, cars, profiles, a pricelist
 * and purchase products) and stores it in an encrypted file under Unity's persistent data path.
 * Load tries the main file, then its backup, and otherwise builds defaults; it also hooks Persist
 * to the app's last suspend event. Persist writes the layout produced by GetBinaryData, which the
 * BinaryReader constructor must read back field for field in the same order. Update merges a
 * SyncResponse, and the time it records lets CurrentServerTime estimate the server clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;
using EVTELIX.Extensions;


namespace EVTELIX {
	public class Settings : IBinarySerializable {
		/// <summary>
		/// Size of the random IV stored at the start of the file; those bytes are also the message
		/// that GetKey hashes into the RC4 key.
		/// </summary>
		private const int SettingsIvLength = 32;
		
		/// <summary>
		/// Written first on save; the reader reads ClientRevision only when the stored version is
		/// above 0 and PurchaseProducts only when it is above 1.
		/// </summary>
		private const byte SavedStateVersion = 2;
		
		private static string SettingsFile = string.Empty;
		
		public EVTELIX.Network.Client.State ClientState { get; private set; }

		private Profile activeProfile_;

		public Profile Profile {
			get { return activeProfile_; }
			// A non-null profile is also stored in Profiles under its username, replacing any
			// profile with that name; assigning null leaves Profiles unchanged.
			set {
				activeProfile_ = value; 	
				if (value != null) {
					Profiles[value.Username] = value;
				}
			}
		}
		
		public Dictionary<string, Profile> Profiles { get; private set; }
		
		/// <summary>
		/// Linear scan by Id that returns the first match, or null.
		/// </summary>
		public Profile GetProfile(long userId) {
			foreach (var p in Profiles.Values) {
				if (p.Id == userId) return p;
			}
			return null;
		}

		private Config config_;
		
		private Cars cars_;
		
		private Bundles bundles_;
		
		public int ClientRevision { get; set; }
		
		public int PricelistVersion { get; private set; }
		
		public string BundlesHash { get; set; } 

		/// <summary>
		/// Both are set together in Update, and the time calculations use them only when both are
		/// present.
		/// </summary>
		private int? timeOnServer_;
		private DateTime? timeOnClient_;
		
		public PurchaseProducts PurchaseProducts { get; private set; }
		
		protected readonly Dictionary<int, Price> pricelist_ = new Dictionary<int, Price>();

		internal Settings() {
			ClientState = new EVTELIX.Network.Client.State();
			config_ = new Config(); 
			cars_ = new Cars();
			bundles_ = new Bundles();
			Profiles = new Dictionary<string, Profile>();
			PurchaseProducts = new PurchaseProducts();
			
			DependencyInjector.Resolve<FlurryAnalytics>().LogEvent(FlurryEvents.Platform_Name, new []{"platform:GooglePlay"}, false);
		}

		/// <summary>
		/// Reads the exact field order that GetBinaryData writes. An empty bundles hash becomes
		/// null again, undoing the writer's null-to-empty mapping.
		/// </summary>
		public Settings(BinaryReader reader) {
			var savedVersion = reader.ReadByte();
			
			ClientState = new EVTELIX.Network.Client.State(reader);
			reader.ReadBinary(); // auth data;
			BundlesHash = reader.ReadString();
			if (BundlesHash.Length == 0) BundlesHash = null;
			
			bundles_ = new Bundles(reader);
			config_ = new Config(reader);
			cars_ = new Cars(reader);
			
			var profiles = Serialization.ReadList<Profile>(this, reader); 
			var activeProfileId = reader.ReadInt64();

			Profiles = new Dictionary<string, Profile>();
			profiles.ForEach(p => {
				Profiles[p.Username] = p;
				// The active profile is the one whose Id matches the stored id; a saved 0 with no
				// matching profile leaves Profile null.
				if (p.Id == activeProfileId) Profile = p;
			});

			PricelistVersion = reader.ReadInt32();
			// Count-prefixed entries; Add throws on a repeated id, and LoadFromFile catches that
			// and returns null.
			var i = reader.ReadInt32();
			for (var j = 0; j < i; j++) {
				var id = reader.ReadInt32();
				var item = reader.ReadThrift<Price>();
				pricelist_.Add(id, item);
			}

			// Example: a version-1 file reads ClientRevision but gets an empty PurchaseProducts.
			ClientRevision = savedVersion > 0 ? reader.ReadInt32() : 0;
			PurchaseProducts = savedVersion > 1 ? reader.ReadThrift<PurchaseProducts>() : new PurchaseProducts();
		}

		public void GetBinaryData(BinaryWriter writer) {
			writer.Write(SavedStateVersion);
			
			ClientState.GetBinaryData(writer);
			// A one-byte placeholder fills the auth data slot, which the constructor reads and
			// discards.
			writer.WriteBinary(new byte[1]); // auth data
			writer.Write(BundlesHash ?? "");
			
			bundles_.GetBinaryData(writer);
			config_.GetBinaryData(writer);
			cars_.GetBinaryData(writer);
			
			writer.WriteCollection(Profiles.Values.ToList());
			writer.Write(Profile != null ? Profile.Id : 0);

			writer.Write(PricelistVersion);
			writer.Write(pricelist_.Count);
			foreach (var p in pricelist_) {
				writer.Write(p.Key);
				writer.WriteThrift(p.Value);
			}
			
			writer.Write(ClientRevision);
			writer.WriteThrift(PurchaseProducts);
		}

		public Config Config {
			get { return config_; }
			set { config_ = value; }
		}

		public Cars Cars {
			get { return cars_; }
			set { cars_ = value; }
		}

		public Bundles Bundles {
			get { return bundles_; }
			set { bundles_ = value; }
		}

		public virtual Price GetPrice(int id) {
			// Returns a clone so callers such as GetPurchasePrice can change it without altering
			// the cached entry; an unknown id gives null.
			return pricelist_.ContainsKey(id) ? pricelist_[id].Clone() : null;
		}
		
		public Price GetPurchasePrice(Cars.Car car) {
			var price = GetPrice(car.Id);
			// no one can pay by consumables when purchasing a car
			price.Consumables = null;
			// The isset flag is cleared along with the value on the copy only.
			price.__isset.consumables = false;
			return price;
		}

		public Price GetTransitionPrice(Cars.Car car) {
			return GetPrice(car.Id);
		}

		public virtual DateTime CurrentServerTime {
			get {
				// Server timestamp plus the seconds elapsed on the client since that sync; for
				// example, server time 1000 and 30 s elapsed gives 1030. Before any sync the
				// result is timestamp 0.
				var time = (timeOnServer_ != null && timeOnClient_ != null ? (timeOnServer_.Value + GetClientTimeDiff(DateTime.Now)) : 0);
				return DateUtils.FromUnixTimestamp(time);
			}
		}
		
		public int GetClientTimeDiff(DateTime dateTime) {
			if (timeOnServer_ != null && timeOnClient_ != null) {
				var now = DateUtils.ToUnixTimestamp(dateTime);
				var clientTime = DateUtils.ToUnixTimestamp((DateTime) timeOnClient_);
				return now - clientTime;
			}
			return 0;
		}

		public void ClearPricelist() {
			pricelist_.Clear();
		}

		/// <summary>
		/// Loads settings from the file if it exist or constructs default.
		/// </summary>
		internal static Settings Load() {
			Debug.Log("Settings.Load()");
			if (string.IsNullOrEmpty(SettingsFile)) SettingsFile = UnityEngine.Application.persistentDataPath + "/settings";
			
			// Any exception while reading or decrypting makes LoadFromFile return null, so the
			// backup that Persist keeps is tried next.
			var settings = LoadFromFile(SettingsFile) ?? LoadFromFile(SettingsFile + ".backup");
			if (settings == null) {
				Debug.Log("Using default Settings");
				settings = new Settings();
			}
			
			DependencyInjector.Resolve<ApplicationEventDispatcher>().OnSuspendLast += settings.Persist;
			
			return settings;
		}
		
		private static Settings LoadFromFile(string filename) {
			if (File.Exists(filename)) {
				Debug.Log("Loading settings from: {0}", filename);
				try {
					using (var stream = File.Open(filename, FileMode.Open)) {
						using (var memory = new MemoryStream()) {
							stream.CopyTo(memory);
							var data = memory.ToArray();
							// The file layout is a 32-byte IV followed by RC4 ciphertext, keyed
							// from that IV.
							var decrypted = Crypto.RC4(GetKey(data, 0, SettingsIvLength), data, SettingsIvLength, data.Length - SettingsIvLength);
							using (var reader = new MemoryStream(decrypted)) {
								return Serialization.Read<Settings>(reader);
							}
						}
					}
				} catch(Exception exception) {
					Debug.Log(exception);
				}
			} else {
				Debug.Log("No settings file exists: {0}", filename);
			}
			return null;
		}
		
		internal virtual void Persist() {
			Debug.Log("Settings.Persist()");
			if (string.IsNullOrEmpty(SettingsFile)) SettingsFile = UnityEngine.Application.persistentDataPath + "/settings";
			var tempFile = SettingsFile + ".temp";
			// The new data goes to a temp file first and is rotated in only after it is fully
			// written: the old main file becomes the backup and the temp file becomes the main
			// file.
			if (File.Exists(tempFile)) File.Delete(tempFile);
			using (var stream = File.Create(tempFile)) {
				using (var memory = new MemoryStream()) {
					using (var writer = new BinaryWriter(memory)) {
						GetBinaryData(writer);
						writer.Flush();
						var data = memory.ToArray();
						var iv = new byte[SettingsIvLength];
						// A fresh IV on every save gives each save a different key.
						Crypto.GetRandomBytes(iv);
						var encrypted = Crypto.RC4(GetKey(iv, 0, iv.Length), data, 0, data.Length);
						stream.Write(iv, 0, iv.Length);
						stream.Write(encrypted, 0, encrypted.Length);
						stream.Flush();
					}
				}
			}
			var backup = SettingsFile + ".backup";
			if (File.Exists(backup)) File.Delete(backup);
			if (File.Exists(SettingsFile)) File.Move(SettingsFile, backup);
			File.Move(tempFile, SettingsFile);
			Debug.Log("Settings persisted to {0}", SettingsFile);
		}

		/// <summary>
		/// HMAC-SHA1 over the IV bytes, keyed with the device's unique identifier, so the same file
		/// decrypts under a different key on another device.
		/// </summary>
		static byte[] GetKey(byte[] iv, int offset, int length) {
			return Crypto.HMACSHA1(
				Encoding.UTF8.GetBytes(UnityEngine.SystemInfo.deviceUniqueIdentifier),
				iv,
				offset,
				length);
		}

		public void Update(SyncResponse response) {
			if (response.__isset.time) {
				timeOnServer_ = response.Time;
				timeOnClient_ = DateTime.Now;
			}
			
			if (response.__isset.config) config_.Update(response.Config);
			if (response.__isset.cars) cars_.Update(response.Cars);
			if (response.__isset.bundles) bundles_.Update(response.Bundles);
			
			if (response.__isset.pricelist) {
				// Items are added or replaced first, and a null map counts as empty; removals run
				// afterwards, so an id listed in both ends up removed.
				foreach (var pair in response.Pricelist.Items ?? new Dictionary<int, Price>()) {
					pricelist_[pair.Key] = pair.Value;
				}
				if (response.Pricelist.__isset.removedItems) {
					foreach (var id in response.Pricelist.RemovedItems) {
						if (pricelist_.ContainsKey(id)) {
							pricelist_.Remove(id);
						}
					}
				}
				PricelistVersion = response.Pricelist.Version;
			}
			
			if (response.__isset.purchaseProducts) {
				// Replaced as a whole rather than merged.
				PurchaseProducts = response.PurchaseProducts;
			}
		}
	}
}
