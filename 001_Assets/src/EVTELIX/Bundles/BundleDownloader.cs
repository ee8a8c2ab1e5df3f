/*
 * Downloads bundle files in batches from configured endpoints, driven by the application's
 * per-frame update event. Download puts the bundles in a batch with a pool of workers. Each worker
 * takes one bundle at a time, fetches it into its .download file, checks the size and moves it
 * into place. On failure it retries the same endpoint, then other endpoints of the same priority,
 * then lower priorities. The batch polls its workers on each Update, reports progress and ends
 * with onCompletion or onFailure, after which the owner drops it. Only one batch is current:
 * starting a new one or a suspend event stops the previous one.
 */
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVTELIX
{
	public class BundleDownloader : InjectTarget
	{
		private class BatchDownloader 
		{ 
			private enum BatchDownloadStatus
			{
				Idle,
				Running,
				Stopped,
			}

			private class Downloader
			{
				/// <summary>
				/// The same client instance is given to every worker of a batch, and the batch's
				/// Stop acts on it.
				/// </summary>
				private readonly WebClient _client;
				private readonly ResourceDownloadConfig _config;
				/// <summary>
				/// Endpoint URLs given up on for the current bundle; they are left out of endpoint
				/// selection until Reset clears the set.
				/// </summary>
				private readonly HashSet<string> _failedEndpoints = new HashSet<string>();

				/// <summary>
				/// Highest endpoint priority still allowed. Reset sets it to int.MaxValue so the
				/// first pick considers every priority. Endpoint selection then lowers it to the
				/// chosen group's key, and failover lowers it further.
				/// </summary>
				private int _priority;
				private int _retryEndpoint;
				private int _retryFailover;
				private Bundles.Bundle _bundle;
				private Future<long> _future;
				private string _endpointUrl;

				public Downloader(ResourceDownloadConfig config, WebClient client)
				{
					_config = config;
					_client = client;
				}

				public bool DownloadError { get; private set; }

				public long DownloadedSize { get; private set; }

				/// <summary>
				/// Chooses how to retry after a failure and resubmits. With RetriesPerEndpoint 3,
				/// the same endpoint is tried at counter 0, 1 and 2. After that, while
				/// _retryFailover is below RetriesBeforeFailoverToLowPriorityEndpoints, the
				/// endpoint is marked failed and another of the same priority is picked. Once that
				/// runs out, the priority drops by one and both counters restart. Returns false,
				/// with DownloadError set, when no endpoint is left.
				/// </summary>
				private bool RetryDownload()
				{
					if (_retryEndpoint + 1 < _config.RetriesPerEndpoint)
					{
						_retryEndpoint++; // Retry per endpoint
					}
					else if (_retryFailover < _config.RetriesBeforeFailoverToLowPriorityEndpoints)
					{
						_retryEndpoint = 0;
						// Retry over different endpoints of the same priority
						++_retryFailover;
						_failedEndpoints.Add(_endpointUrl);
						_endpointUrl = null;
					}
					else
					{
						// Going below the current group's key makes the next pick take the highest
						// remaining priority group with endpoints not yet marked failed.
						--_priority; // Failover, cycle to next available endpoints
						_retryEndpoint = 0;
						_retryFailover = 0;
						_failedEndpoints.Add(_endpointUrl);
						_endpointUrl = null;
					}

					// Try to submit the same download again, if download failed, it will retry on Update
					if (!SubmitDownload())
					{
						DownloadError = true;
						Debug.Log("Unable to find endpoint to download bundle: {0}", _bundle);
						return false;
					}

					return true;
				}

				/// <summary>
				/// Polls this worker's future. Returns true once the bundle is finished: either it
				/// was checked and moved into place, or retries ran out and DownloadError is set.
				/// Returns false while idle, while still running, or after a retry was submitted.
				/// After a true result the caller must check DownloadError and then call Reset.
				/// </summary>
				public bool IsDownloadCompleted()
				{
					if (Downloading && _future.IsDone)
					{
						try
						{
							long downloadedSize = _future.Get();
							FileInfo downloadInfo = new FileInfo(_bundle.DownloadPath);
							// Both the byte count from the future and the file length on disk must
							// equal the expected size. Otherwise the file is deleted and the
							// download is retried.
							if (downloadInfo.Exists && downloadedSize == _bundle.TotalSize && 
								downloadInfo.Length == _bundle.TotalSize)
							{
								DownloadedSize = downloadedSize;
								// The old bundle file is deleted first because File.Move fails
								// when the destination already exists.
								File.Delete(_bundle.Path);
								File.Move(_bundle.DownloadPath, _bundle.Path);
								return true;
							}

							Debug.Log("Unexpected result size {0} for {1} [expected: {2}]", 
								downloadedSize, _bundle.DownloadPath, _bundle.TotalSize);
							if (downloadInfo.Exists) 
							{
								downloadInfo.Delete();
							}							
							return !RetryDownload();
						}
						catch (Exception e)
						{
							// Exceptions from Get count as a failed attempt, including the one
							// from the future that SubmitDownload sets when no endpoint was found.
							Debug.Log(e);
							// Last try failed, try another endpoint
							return !RetryDownload();
						}
					}
					return false;
				}

				public bool Downloading
				{
					get { return _future != null; }
				}

				public void Reset(Bundles.Bundle bundle = null)
				{
					_bundle = bundle;
					_future = null;
					_endpointUrl = null;
					_failedEndpoints.Clear();
					_priority = int.MaxValue;
					_retryEndpoint = 0;
					_retryFailover = 0;
					DownloadError = false;
					DownloadedSize = 0;
				}

				/// <summary>
				/// Starts a bundle on an idle worker. A leftover .download file longer than the
				/// bundle is deleted. One of exactly the bundle's size skips the transfer: its
				/// future just returns TotalSize, so it still passes through the size check and
				/// move. Otherwise a transfer is submitted, and if no endpoint exists, the throwing
				/// future reports the failure on the next poll.
				/// </summary>
				public void Download(Bundles.Bundle bundle)
				{
					Debug.Assert(!Downloading);
					Reset(bundle);
					FileInfo downloadInfo = new FileInfo(_bundle.DownloadPath);
					if (downloadInfo.Exists && downloadInfo.Length > _bundle.TotalSize)
					{
						downloadInfo.Delete();
					}

					if (downloadInfo.Exists && downloadInfo.Length == _bundle.TotalSize)
					{
						_future = new Future<long>(() => _bundle.TotalSize);
					}
					else
					{
						SubmitDownload();
					}
				}

				/// <summary>
				/// Keeps endpoints at or below the current priority that have not failed, groups
				/// them by priority and takes the highest group. It stores that group's key as the
				/// new _priority and returns a random member's URL, or null when nothing is left.
				/// </summary>
				private string GetRandomEndpointUrlBasedOnPriority()
				{
					var availableEndpoints = _config.Endpoints.Where(p => p.Priority <= _priority && !_failedEndpoints.Contains(p.Url))
						.GroupBy(p => p.Priority).OrderByDescending(p => p.Key);
					var availableEndpointsGroup = availableEndpoints.FirstOrDefault();
					if (availableEndpointsGroup == null)
					{
						return null;
					}
					System.Random random = new System.Random();

					_priority = availableEndpointsGroup.Key;
					// Use system random to ensure different result for each iterations for low priority endpoints
					var endpoint = availableEndpointsGroup.ElementAtOrDefault(random.Next(0, availableEndpointsGroup.Count()));
					return endpoint != null ? endpoint.Url : null;
				}

				private string GetDownloadFilename()
				{
					// Remote file name: bundle name, '-', timestamp, '-', bundles hash and
					// platform suffix, ending in .bytes.
					return _bundle.Name + "-" + _bundle.Timestamp + "-" + BundleManager.GetBundlesHash() + BundleManager.GetPlatformSuffix() + ".bytes";
				}

				/// <summary>
				/// Reuses the current endpoint when one is set, so per-endpoint retries hit the
				/// same URL; RetryDownload clears it to force a new pick. With no endpoint, it sets
				/// a future that throws, so the worker still reads as Downloading and the error
				/// comes out through IsDownloadCompleted.
				/// </summary>
				private bool SubmitDownload()
				{
					DownloadedSize = 0;
					if (_endpointUrl == null) 
					{
						_endpointUrl = GetRandomEndpointUrlBasedOnPriority();
					}

					if (_endpointUrl != null)
					{
						_future = new Future<long>(() =>
						{
							// Trailing slashes are trimmed from the endpoint so exactly one slash
							// joins it to the file name.
							return _client.DownloadFile(_endpointUrl.TrimEnd('/') + "/" + GetDownloadFilename(), _bundle.DownloadPath, (progress) => {
								// Records bytes received so far for the batch's progress report;
								// the barrier keeps this write from being reordered with later
								// memory operations.
								DownloadedSize = progress.DownloadedSize;
								System.Threading.Thread.MemoryBarrier();
							});
						});
						return true;
					}

					_future = new Future<long>(() => {
						throw new ApplicationException("Unable to find endpoint to download bundle: " + _bundle.Name);
					});

					return false;
				}
			}

			/// <summary>
			/// Seconds of summed frame time between progress callbacks.
			/// </summary>
			private const float DownloadProgressReportTimeInSeconds = 1;

			private readonly Action<Exception> _onFailure;
			private readonly Action _onCompletion;
			private readonly Action<float> _onProgress;
			private readonly WebClient _client;
			/// <summary>
			/// Sum of the full sizes of all bundles in the batch; the denominator for progress.
			/// </summary>
			private readonly long _totalSize;
			private readonly List<Downloader> _downloaders = new List<Downloader>();
			private readonly Queue<Bundles.Bundle> _downloadQueue = new Queue<Bundles.Bundle>();

			/// <summary>
			/// Bytes of bundles already finished; bytes in flight are added only when progress is
			/// reported.
			/// </summary>
			private long _downloadedSize;
			private float _progressReportTime;
			private BatchDownloadStatus _status;

			public BatchDownloader(ResourceDownloadConfig config, IEnumerable<Bundles.Bundle> bundles, Action<float> onProgress, Action onCompletion, Action<Exception> onFailure)
			{
				_totalSize = GetTotalSize(bundles);

				Debug.Assert(_totalSize > 0);

				_onProgress = onProgress;
				_onCompletion = onCompletion;
				_onFailure = onFailure;
				_status = BatchDownloadStatus.Idle;

				_client = new WebClient { 
					ConnectionTimeoutInMillis = config.ConnectionTimeoutInSeconds * 1000, 
					ReadWriteTimeoutInMillis = config.ReadWriteTimeoutInSeconds * 1000 
				};

				// One worker is always created, plus one per extra simultaneous download, so a
				// SimultaneousDownloads of zero or less still yields one worker.
				_downloaders.Add(new Downloader(config, _client));
				for (var i = 1; i < config.SimultaneousDownloads; ++i) 
				{
					_downloaders.Add(new Downloader(config, _client));
				}

				foreach (var bundle in bundles)
				{
					_downloadQueue.Enqueue(bundle);
				}
			}

			public bool IsRunning
			{
				get { return _status == BatchDownloadStatus.Running; }
			}

			/// <summary>
			/// Marks the batch stopped, so Update does nothing more and IsRunning turns false,
			/// which lets the owner drop it.
			/// </summary>
			public void Stop()
			{
				// Stop previous batch downloader
				_status = BatchDownloadStatus.Stopped;
				_client.Stop();
			}

			/// <summary>
			/// Acts only while Running. Progress example: 300 bytes finished, 150 in flight and a
			/// 1000-byte total give (300 + 150) / 1000 = 0.45, rounded to two decimals.
			/// </summary>
			public void Update(float dt)
			{
				switch (_status)
				{
					case BatchDownloadStatus.Running:
						{
							// Report download progress, approximately in 1 second interval
							_progressReportTime += dt;
							if (_progressReportTime >= DownloadProgressReportTimeInSeconds)
							{
								long downloadedSize = 0;
								foreach (var downloader in _downloaders)
								{
									if (downloader.Downloading)
									{
										downloadedSize += downloader.DownloadedSize;
									}
								}
								_onProgress((float)System.Math.Round((float)(_downloadedSize + downloadedSize) / _totalSize, 2));
								_progressReportTime = 0;
							}

							bool isDownloading = false;

							// For each worker in turn: take in a finished bundle, refill the
							// worker from the queue, then note whether it is busy. The first error
							// stops the whole batch and calls onFailure once, skipping the
							// remaining workers.
							foreach (var downloader in _downloaders)
							{
								if (downloader.IsDownloadCompleted())
								{
									if (downloader.DownloadError)
									{
										Stop(); // Stop downloading remaining bundle
										_onFailure(new BundleDownloadException());
										return;
									}

									_downloadedSize += downloader.DownloadedSize;

									// Clearing the future makes the worker read as idle, so it can
									// take the next bundle in the same pass.
									downloader.Reset();
								}

								if (!downloader.Downloading && _downloadQueue.Count > 0)
								{
									downloader.Download(_downloadQueue.Dequeue());
								}

								if (downloader.Downloading)
								{
									isDownloading = true;
								}
							}

							// Every bundle has been handed out and none is in flight, so the batch
							// stops and onCompletion runs once.
							if (_downloadQueue.Count == 0 && !isDownloading)
							{
								Stop();
								_onCompletion();
							}
						}
						break;
				}
			}

			/// <summary>
			/// Update ignores the batch until this is called.
			/// </summary>
			public void Start()
			{
				_status = BatchDownloadStatus.Running;
			}
		}

		public class BundleDownloadException : Exception
		{
			public BundleDownloadException() : base()           
			{ 
			}
		}

		[Inject]
		private ApplicationEventDispatcher _eventDispatcher;

		[Inject]
		private Settings _settings;

		// Current bundle batch that we are downloading
		private BatchDownloader _batchDownloader;
		/// <summary>
		/// Sums full sizes rather than remaining sizes, so bytes already in partial files count
		/// toward the progress total.
		/// </summary>
		private static long GetTotalSize(IEnumerable<Bundles.Bundle> bundles)
		{
			long totalDownloadSize = 0;
			foreach (var bundle in bundles)
			{
				totalDownloadSize += bundle.TotalSize;
			}
			return totalDownloadSize;
		}

		/// <summary>
		/// Hooks the frame update to drive the current batch, and the suspend event to drop it.
		/// </summary>
		public BundleDownloader()
		{
			_eventDispatcher.OnUpdate += Update;
			_eventDispatcher.OnSuspend += StopBatchDownloader;
		}

		public void StopBatchDownloader()
		{
			if (_batchDownloader != null)
			{
				_batchDownloader.Stop();
				_batchDownloader = null;
			}
		}

		/// <summary>
		/// Sums each bundle's remaining DownloadSize, which subtracts partial .download files.
		/// </summary>
		public static long GetDownloadSize(IEnumerable<Bundles.Bundle> bundles)
		{
			long totalDownloadSize = 0;
			foreach (var bundle in bundles)
			{
				totalDownloadSize += bundle.DownloadSize;
			}
			return totalDownloadSize;
		}

		/// <summary>
		/// An empty list completes at once without creating a batch. Otherwise any previous batch
		/// is stopped and released, so it gets no more updates, before the folder is prepared and
		/// the new batch starts.
		/// </summary>
		public virtual void Download(IEnumerable<Bundles.Bundle> updates, Action<float> onProgress, Action onCompletion, Action<Exception> onFailure)
		{
			if (updates.Any())
			{
				StopBatchDownloader();
				// Start new batch downloader
				Bundles.PrepareBundlesPathIfNotExists();
				_batchDownloader = new BatchDownloader(_settings.Config.ResourceDownload, updates, onProgress, onCompletion, onFailure);
				_batchDownloader.Start();
			}
			else
			{
				onCompletion();
			}
		}

		public void Update(float dt)
		{
			// Advance the current batch download and drop it once finished
			if (_batchDownloader != null)
			{
				_batchDownloader.Update(dt);
				if (!_batchDownloader.IsRunning)
				{
					_batchDownloader = null;
				}
			}
		}
	}
}
