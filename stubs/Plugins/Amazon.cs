// Stands in for the AWS Mobile SDK for Unity parts the game uses: Cognito identity credentials and Cognito Sync datasets (the "remote" store lives in memory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Amazon.CognitoIdentity;
using Amazon.Runtime;

namespace Amazon
{
	public class RegionEndpoint
	{
		static readonly Dictionary<string, RegionEndpoint> s_regions = new Dictionary<string, RegionEndpoint>();

		RegionEndpoint(string systemName) { SystemName = systemName; }

		internal string SystemName { get; private set; }

		public static RegionEndpoint GetBySystemName(string systemName)
		{
			RegionEndpoint region;
			if (!s_regions.TryGetValue(systemName, out region))
				s_regions[systemName] = region = new RegionEndpoint(systemName);
			return region;
		}
	}

	public static class AWSConfigs
	{
		public enum HttpClientOption { UnityWebRequest }

		public static HttpClientOption HttpClient { get; set; }
	}

	/// The component the SDK needs in the scene; its callbacks here run at once, so it holds no state.
	public class UnityInitializer : MonoBehaviour { }
}

namespace Amazon.Runtime
{
	public class ImmutableCredentials
	{
		public ImmutableCredentials(string accessKey, string secretKey, string token)
		{
			AccessKey = accessKey;
			SecretKey = secretKey;
			Token = token;
		}

		public string AccessKey { get; private set; }
		public string SecretKey { get; private set; }
		public string Token { get; private set; }
	}
}

namespace Amazon.CognitoIdentity
{
	public class AmazonCognitoIdentityResult<T>
	{
		internal AmazonCognitoIdentityResult(T response) { Response = response; }

		public T Response { get; private set; }
	}

	/// Identity ids are cached per pool in a file under the data path; session credentials are made afresh.
	public class CognitoAWSCredentials
	{
		readonly string m_poolId;
		readonly RegionEndpoint m_region;
		readonly Dictionary<string, string> m_logins = new Dictionary<string, string>();
		ImmutableCredentials m_credentials;

		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
		{
			m_poolId = identityPoolId;
			m_region = region;
		}

		string CachePath { get { return Path.Combine(Application.persistentDataPath, "cognito_identity_" + m_poolId.Replace(':', '_') + ".txt"); } }

		public void AddLogin(string providerName, string token)
		{
			m_logins[providerName] = token;
			m_credentials = null;
		}

		public void RemoveLogin(string providerName)
		{
			m_logins.Remove(providerName);
			m_credentials = null;
		}

		public string GetCachedIdentityId()
		{
			string path = CachePath;
			return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
		}

		internal string GetIdentityId()
		{
			string identityId = GetCachedIdentityId();
			if (string.IsNullOrEmpty(identityId))
			{
				identityId = m_region.SystemName + ":" + Guid.NewGuid();
				File.WriteAllText(CachePath, identityId);
			}
			return identityId;
		}

		internal void Clear()
		{
			File.Delete(CachePath);
			m_credentials = null;
		}

		public void GetCredentialsAsync(Action<AmazonCognitoIdentityResult<ImmutableCredentials>> callback, object options)
		{
			GetIdentityId();
			if (m_credentials == null)
				m_credentials = new ImmutableCredentials("ASIA" + RandomString(16, "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567"),
					Convert.ToBase64String(RandomNumberGenerator.GetBytes(30)), Convert.ToBase64String(RandomNumberGenerator.GetBytes(96)));
			if (callback != null)
				callback(new AmazonCognitoIdentityResult<ImmutableCredentials>(m_credentials));
		}

		static string RandomString(int length, string alphabet)
		{
			return new string(Enumerable.Range(0, length).Select(i => alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)]).ToArray());
		}
	}
}

namespace Amazon.CognitoSync
{
	public class AmazonCognitoSyncConfig
	{
		public RegionEndpoint RegionEndpoint { get; set; }
	}
}

namespace Amazon.CognitoSync.SyncManager
{
	public class CognitoSyncManager
	{
		readonly CognitoAWSCredentials m_credentials;
		readonly Dictionary<string, Dataset> m_datasets = new Dictionary<string, Dataset>();

		public CognitoSyncManager(CognitoAWSCredentials credentials, AmazonCognitoSyncConfig config)
		{
			m_credentials = credentials;
		}

		public Dataset OpenOrCreateDataset(string datasetName)
		{
			Dataset dataset;
			if (!m_datasets.TryGetValue(datasetName, out dataset))
				m_datasets[datasetName] = dataset = new Dataset(datasetName, m_credentials);
			return dataset;
		}

		/// Wipes the local datasets, the cached identity id and the session credentials.
		public void WipeData()
		{
			foreach (Dataset dataset in m_datasets.Values)
				dataset.m_records.Clear();
			m_credentials.Clear();
		}
	}

	public class Record
	{
		internal readonly string m_key, m_value;
		internal readonly long m_syncCount;
		internal readonly bool m_modified;

		internal Record(string key, string value, long syncCount, bool modified)
		{
			m_key = key;
			m_value = value;
			m_syncCount = syncCount;
			m_modified = modified;
		}
	}

	public class SyncConflict
	{
		readonly Record m_remote;

		internal SyncConflict(Record remote) { m_remote = remote; }

		public string Key { get { return m_remote.m_key; } }

		public Record ResolveWithRemoteRecord() { return new Record(m_remote.m_key, m_remote.m_value, m_remote.m_syncCount, false); }
	}

	public class SyncSuccessEventArgs : EventArgs { }

	public class SyncFailureEventArgs : EventArgs
	{
		internal SyncFailureEventArgs(Exception exception) { Exception = exception; }

		public Exception Exception { get; private set; }
	}

	/// Local records, synchronised with a remote copy kept in memory per identity and dataset.
	public class Dataset
	{
		static readonly Dictionary<string, Dictionary<string, Record>> s_remote = new Dictionary<string, Dictionary<string, Record>>();
		readonly string m_name;
		readonly CognitoAWSCredentials m_credentials;
		internal readonly Dictionary<string, Record> m_records = new Dictionary<string, Record>();

		public event EventHandler<SyncSuccessEventArgs> OnSyncSuccess;
		public event EventHandler<SyncFailureEventArgs> OnSyncFailure;
		public Func<Dataset, List<SyncConflict>, bool> OnSyncConflict;
		public Func<Dataset, List<string>, bool> OnDatasetMerged;
		public Func<Dataset, bool> OnDatasetDeleted;

		internal Dataset(string name, CognitoAWSCredentials credentials)
		{
			m_name = name;
			m_credentials = credentials;
		}

		public void PutAll(IDictionary<string, string> values)
		{
			foreach (KeyValuePair<string, string> entry in values)
			{
				Record old;
				m_records.TryGetValue(entry.Key, out old);
				m_records[entry.Key] = new Record(entry.Key, entry.Value, old == null ? 0 : old.m_syncCount, true);
			}
		}

		public void Resolve(List<Record> remoteRecords)
		{
			foreach (Record record in remoteRecords)
				m_records[record.m_key] = record;
		}

		public void SynchronizeAsync(object options)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Fail("the network is unreachable");
				return;
			}
			string remoteKey = m_credentials.GetIdentityId() + "/" + m_name;
			Dictionary<string, Record> remote;
			if (!s_remote.TryGetValue(remoteKey, out remote))
				s_remote[remoteKey] = remote = new Dictionary<string, Record>();

			List<SyncConflict> conflicts = FindConflicts(remote);
			if (conflicts.Count > 0 && (OnSyncConflict == null || !OnSyncConflict(this, conflicts) || FindConflicts(remote).Count > 0))
			{
				Fail(conflicts.Count + " conflicting records were not resolved");
				return;
			}
			// Pull what changed remotely, then push the local changes.
			foreach (Record theirs in remote.Values)
			{
				Record mine;
				if (!m_records.TryGetValue(theirs.m_key, out mine) || (!mine.m_modified && mine.m_syncCount < theirs.m_syncCount))
					m_records[theirs.m_key] = theirs;
			}
			foreach (Record mine in m_records.Values.Where(r => r.m_modified).ToList())
			{
				Record theirs;
				remote.TryGetValue(mine.m_key, out theirs);
				Record pushed = new Record(mine.m_key, mine.m_value, (theirs == null ? 0 : theirs.m_syncCount) + 1, false);
				remote[mine.m_key] = pushed;
				m_records[mine.m_key] = pushed;
			}
			if (OnSyncSuccess != null)
				OnSyncSuccess(this, new SyncSuccessEventArgs());
		}

		List<SyncConflict> FindConflicts(Dictionary<string, Record> remote)
		{
			var conflicts = new List<SyncConflict>();
			foreach (Record mine in m_records.Values)
			{
				Record theirs;
				if (mine.m_modified && remote.TryGetValue(mine.m_key, out theirs) && theirs.m_syncCount > mine.m_syncCount)
					conflicts.Add(new SyncConflict(theirs));
			}
			return conflicts;
		}

		void Fail(string reason)
		{
			if (OnSyncFailure != null)
				OnSyncFailure(this, new SyncFailureEventArgs(new Exception("Dataset " + m_name + " was not synchronised: " + reason)));
		}
	}
}
