// Stand-in for the Firebase Remote Config plug-in: defaults, plus server values read from the key=value file named by REMOTE_CONFIG_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }
    public enum FetchFailureReason { Error, Throttled }

    public class ConfigValue
    {
        public string StringValue;
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason;
        public DateTime ThrottledEndTime;
    }

    public static class FirebaseRemoteConfig
    {
        /// <summary>The environment variable naming the server's key=value file.</summary>
        public const string FileVariable = "REMOTE_CONFIG_FILE";

        // Replaced whole, never changed in place, so reads on another thread see one table or the other.
        static Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> fetched = new Dictionary<string, string>();
        static Dictionary<string, string> active = new Dictionary<string, string>();

        public static ConfigInfo Info { get; private set; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            var d = new Dictionary<string, string>();
            foreach (var kv in values) d[kv.Key] = Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
            defaults = d;
        }

        public static ConfigValue GetValue(string key)
        {
            string v;
            if (!active.TryGetValue(key, out v) && !defaults.TryGetValue(key, out v)) v = "";
            return new ConfigValue { StringValue = v };
        }

        /// <summary>Reads the server file now and returns a finished task; the outcome is in Info.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            string path = Environment.GetEnvironmentVariable(FileVariable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Failure, LastFetchFailureReason = FetchFailureReason.Error };
                return Task.CompletedTask;
            }
            var values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            fetched = values;
            Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Success };
            return Task.CompletedTask;
        }

        /// <summary>Makes the last fetched values the active ones; false when nothing was fetched.</summary>
        public static bool ActivateFetched()
        {
            if (fetched.Count == 0) return false;
            active = new Dictionary<string, string>(fetched);
            return true;
        }
    }
}
